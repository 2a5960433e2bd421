using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Calsarix.Library;
using Mono.Unix;
using Calsarix.Library.Geometry;

namespace Calsarix.Osm.Converter
{
    /// <summary>
    /// Writes nodes and then ways to a temp file while building the quad-key index in memory. The
    /// final file is the header, then the index, then the temp data copied from after its header.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// For example, "out.bin" gives "out.bin.temp".
        /// </summary>
        private const string TempSufix = "temp";

        //Version of binary file without visible information
        public const byte MajorVersion = 0x00;
        //The most significant differences
        public const byte MinorVersion = 0x01;

        //Absoulte path to the binary file which contains data in binary format
        private string binaryFilePath;

        //Absolute path to temp file to save changes
        private string tempFilePath;

        //Parser of the OSM XML-format
        private OsmXmlParser xmlParser;
        
        //Index of all ways and nodes. Keys are qad keys, values are references to offset of primitives in the file
        private Dictionary<long, List<uint>> index;

        //Background worker to convert file into split binary-format
        private BackgroundWorker backgroundWorker;

        public bool IsInProgress
        {
            get
            {
                // Stays false until ConvertToBinary has created a worker.
                return backgroundWorker == null ? false : backgroundWorker.IsBusy;
            }
        }

        //
        // Parameters:
        //   osmFilePath:
        //     Absolute path to the osm-file which have to be converted to binary format
        //
        //   binaryFilePath:
        //     Absolute path to the binary file which contains data in binary format
        public void Initialize(string osmFilePath, string binaryFilePath)
        {
            if (!File.Exists(osmFilePath))
                throw new FileNotFoundException(string.Format("Source file {0} not found", osmFilePath));
            this.binaryFilePath = binaryFilePath;
            tempFilePath = string.Format("{0}.{1}", binaryFilePath, TempSufix);

            xmlParser = new OsmXmlParser(osmFilePath);
            // The index is reset only here, so call Initialize before every conversion.
            index = new Dictionary<long, List<uint>>();
        }

        public void Unload()
        {
            // After this, Initialize must run again before converting.
            xmlParser = null;
        }

        //
        // Parameters:
        //   reportProgress:
        //     Action which is called when convert progress was changed. Parameter of the
        //     function is a value in percentage
        //
        //   reportCompilet:
        //     Action which is called when function is done, with true if it was canceled or failed.
        public void ConvertToBinary(Action<double> reportProgress, Action<bool> reportComplet)
        {
            //Function in which background worker is run
            backgroundWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            // These handlers run through the worker's events. reportComplet gets true when the
            // work was cancelled or threw.
            backgroundWorker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e)
            {
                reportProgress(e.ProgressPercentage);
            };
            backgroundWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                reportComplet(e.Cancelled || e.Error != null);
            };
            backgroundWorker.DoWork += convertToBinnary;
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Only sets the worker's CancellationPending flag, and the loops here never read it.
        /// backgroundWorker is null until ConvertToBinary has run.
        /// </summary>
        public void CancelConver()
        {
            backgroundWorker.CancelAsync();
        }

        private void convertToBinnary(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread.
            backgroundWorker.ReportProgress(++percentageConverted);

            //Read boundary from osm xml file in previous layer
            float minLat;
            float minLon;
            float maxLat;
            float maxLon;
            // Must come before convertNodes. Without a bounds element this parses the nodes into
            // the parser's cache, which GetNodes reuses.
            xmlParser.GetBoundary(out minLat, out minLon, out maxLat, out maxLon);

            backgroundWorker.ReportProgress(percentageConverted+=5);

            //Convert nessary information
            int nodesCount = convertNodes();
            int waysCount = convertWays();

            using (BinaryFile binaryFile = new BinaryFile(binaryFilePath, FileAccess.Write))
            {
                //Write file header
                binaryFile.WriteHeader(MajorVersion, MinorVersion, minLon, minLat, maxLon, maxLat, nodesCount, waysCount, 0);
                //Write information about indexation
                binaryFile.Write(index);
                //Write dat information
                using (BinaryFile tempFile = new BinaryFile(tempFilePath, FileAccess.Read))
                {
                    // Skips the placeholder header so that only record data follows the index.
                    tempFile.SetPosition(FileBeginning.AfterHeader);
                    while (true)
                    {
                        byte[] block = tempFile.ReadBigBlock();
                        if (block == null)
                            break;
                        binaryFile.Write(block);
                    }
                }
            }
            // Deleted only after both files have been closed.
            File.Delete(tempFilePath);
        }

        //
        // Description:
        //     Function convert information about nodes to the binary temp file and create an
        //     index for them
        //
        // Returns:
        //     Number of nodes was converted
        private int convertNodes()
        {
            //Read necessary information from xml file to the RAW
            List<OsmNode> nodes = xmlParser.GetNodes();
            
            // GetNodes returns only nodes that have kept attributes.
            backgroundWorker.ReportProgress(percentageConverted+=2);

            using (BinaryFile tempFile = new BinaryFile(tempFilePath, FileAccess.Write))
            {
                //Write temporary header
                tempFile.WriteHeader(MajorVersion, MinorVersion, 0, 0, 0, 0, 0, 0, 0);
                //Set position to free place above the header
                tempFile.SetPosition(FileBeginning.AfterHeader);

                // For example, 4500 nodes give a part of 300 and 15 increments. Max(1, …) keeps
                // the divisor nonzero below 15 nodes.
                int part = Math.Max(1, nodes.Count / 15);         // 15 - this number is count of part in which progressBar will be filled
                for (int i = 0;i < nodes.Count; ++i)
                {
                    //Write node to the file
                    uint offset = tempFile.Write(nodes[i]);
                    //Add coordinates to the index
                    insertToIndex(nodes[i], offset);

                    if (i % part == 0)
                        backgroundWorker.ReportProgress(++percentageConverted);
                }
            }

            return nodes.Count;
        }

        //
        // Description:
        //     Function convert information about ways to the binary temp file and create an
        //     index for them
        //
        // Returns:
        //     Number of ways was converted
        private int convertWays()
        {
            // GetWays drops the parser's node cache, so convertNodes has to run first.
            List<OsmWay> ways = xmlParser.GetWays();

            backgroundWorker.ReportProgress(percentageConverted+=10);

            // ReadWrite opens the existing temp file so the ways are appended after the nodes.
            using (BinaryFile tempFile = new BinaryFile(tempFilePath, FileAccess.ReadWrite))
            {
                //Set position after node offsets
                tempFile.SetPosition(FileBeginning.AfterNodeOffset);
                //Write offset to the blank place in file
                tempFile.WriteWayStartOffset();

                // For example, 11000 ways give a part of 200 and 55 increments.
                int part = Math.Max(1, ways.Count / 55);         // 55 - this number is count of part in which progressBar will be filled
                for (int i = 0; i < ways.Count; ++i)
                {
                    //Write way to the file
                    uint offset = tempFile.Write(ways[i]);
                    //Add coordinates to the index
                    insertToIndex(ways[i], offset);
                    //Clear way which was stored in the RAM to save some memory
                    ways[i] = null;

                    if (i % part == 0)
                        backgroundWorker.ReportProgress(++percentageConverted);
                }
            }

            return ways.Count;
        }

        //
        // Description:
        //     Function determines what to do with the way. If the way is small one we add tiles
        //     over it to the index otherwise we calculate between which tiles we have to place
        //     it and how to fill place between
        //
        // Parameters:
        //   way:
        //     Way which have to be added to the index
        //
        //   offset:
        //     Offset of the way into binary file
        private void insertToIndex(OsmWay way, uint offset)
        {
            // Cleared once per way, so a quad key is indexed once across all levels from the
            // minimum zoom to 18.
            usedQuadKeys.Clear();
            // We will calculate a number of different information for the way on all zoom levels. Sign of that the way
            // is small one will contain in AreaSize variable. If the way is area also will add information about border
            // tiles to the isCurrentWayArea and borderTiles. At the end we fill the place inside area.
            for (byte zoomLevel = way.GetMinZoomLevel(); zoomLevel <= 18; ++zoomLevel)
            {
                //Check is it way is area or not
                isCurrentWayArea = way.Nodes[0] == way.Nodes[way.Nodes.Count - 1];
                //Convert way to the tile index and on screen coordinates
                Polygon wayPolygon = new Polygon(way.Nodes.Select(n => Wgs84ToPoint(n, zoomLevel)).ToArray());

                //Check area size. If it is a small one than stop proceeding and try to find a new method for a large area
                AreaSize areaSize = determineAreaSize(wayPolygon, zoomLevel, offset);
                // A small way has already had its tiles indexed inside determineAreaSize.
                if (areaSize == AreaSize.Small) continue;

                //Place little lines over the way
                borderTiles.Clear();
                Point prevPoint = wayPolygon[0];
                // wayPolygon[0] requires at least one resolved node.
                for (int i = 1; i < way.Nodes.Count; ++i)
                {
                    Line segment = new Line(prevPoint, wayPolygon[i]);
                    prevPoint = wayPolygon[i];
                    //Find what tiles contain parts of it
                    determineWayIntersections(segment, zoomLevel, offset);
                }

                //If border of area was defiend we fill everything wich is inside it 
                if (isCurrentWayArea && borderTiles.Count > 8)
                {
                    // Cleared first, so the tiles added by fillArea are indexed but not appended
                    // to borderTiles.
                    isCurrentWayArea = false;
                    fillArea(zoomLevel, offset);
                }
            }
        }

        private void insertToIndex(OsmNode node, uint offset)
        {
            // Indexes a node once for every zoom level from its minimum level to 18.
            usedQuadKeys.Clear();
            for (byte zoomLevel = node.GetMinZoomLevel(); zoomLevel <= 18; ++zoomLevel)
            {
                long quadKey = GeograficSystem.ConvertToQuadKey(node.Coordinates, zoomLevel);
                insertToIndex(quadKey, offset);
            }
        }

        //
        // Description:
        //     Function inserts way to node quadkey to the index.
        //
        // Parameters:
        //   offset:
        //     Offset of way of node in the binary file.
        private void insertToIndex(long quadKey, uint offset)
        {
            //Check if it was added before
            if (usedQuadKeys.Add(quadKey) && quadKey > 0)
            {
                //If this way is area then save its border tiles to the tiles array
                if (isCurrentWayArea) borderTiles.Add(GeograficSystem.QuadKeyToTile(quadKey));
                //Check if it was added before
                if (index.ContainsKey(quadKey))
                    index[quadKey].Add(offset);
                else
                    index.Add(quadKey, new List<uint>() { offset });
            }
        }

        //
        // Description:
        //     Function fills place inside the way with value. We calculate a minimal squere which contain way.
        //     Then we add border tiles. All tiles which lie between them would be filled.
        //
        // Parameters:
        //   zoomLevel:
        //     A scale where the way exists
        //
        //   offset:
        //     Offset of the way into the binary file
        private void fillArea(byte zoomLevel, uint offset)
        {
            //Determine minimum and maximum values of the tile indexes which contain the way
            //At right we can see ASCII-art in which "X" means border tiles. Minimum value of X index is 2, maximum is  6
            //Minimum value of Y index is 1, maximum is 5.
            //X-->
            //      0 1 2 3 4 5 6
            //   0
            //   1      X X X
            //   2    X       X
            //Y  3    X     X
            //|  4            X X
            //v  5      X X
            //   6
            //   7
            //   8
            int startX = borderTiles.Select(s => s.X).Min();
            // With the art above, startX 2 and endX 6 give xLength 5.
            int startY = borderTiles.Select(s => s.Y).Min();
            int endX = borderTiles.Select(s => s.X).Max();
            int endY = borderTiles.Select(s => s.Y).Max();

            //Length of area in tiles
            int xLength = endX - startX + 1;
            int yLength = endY - startY + 1;
            //Matrix of the bool values. TRUE means the tile is inside area or is border one. FALSE value means that
            //the tile is empty, we do not know anything about this place
            bool[,] tilesMatrix = new bool[xLength, yLength];

            //Write value TRUE to all matrix cells which are border ones
            for (int i = 0; i < borderTiles.Count; ++i)
            {
                int x = borderTiles[i].X - startX;
                int y = borderTiles[i].Y - startY;

                tilesMatrix[x, y] = true;
            }

            //Define all tiles whose which are inside area
            for (int y = 0; y < yLength; ++y)
            {
                for (int x = 0; x < xLength; ++x)
                {
                    bool find = false;

                    // A cell on the edge of the box cannot be enclosed on its outer side, so it is
                    // never filled.
                    if (tilesMatrix[x, y] || x - 1 < 0 || x + 1 >= xLength || y - 1 < 0 || y + 1 >= yLength) continue;

                    //Search to left direction
                    for (int i = x; i >= 0; --i)
                        if (tilesMatrix[i, y]) find = true;
                    // Each scan includes cell x itself, which is false here, so the search in
                    // effect starts at the neighbour.
                    if (!find) continue;
                    //Search to up direction
                    find = false;
                    for (int j = y; j >= 0; --j)
                        if (tilesMatrix[x, j]) find = true;
                    if (!find) continue;
                    //Search to right direction
                    find = false;
                    for (int i = x; i < xLength; ++i)
                        if (tilesMatrix[i, y]) find = true;
                    if (!find) continue;
                    //Search to down direction
                    find = false;
                    for (int j = y; j < yLength; ++j)
                        if (tilesMatrix[x, j]) find = true;
                    if (!find) continue;

                    //Add quadkey index to index
                    find = false;
                    // Marking the cell lets later cells, scanning left or up, find it.
                    tilesMatrix[x, y] = true;
                    long quadKey = GeograficSystem.ConvertToQuadKey(new MapTile(x + startX, y + startY, zoomLevel));
                    insertToIndex(quadKey, offset);
                }
            }
        }

        //
        // Description:
        //     Function returns determines what size of the way is large or small based on that
        //     we understand witch way to use to find place between its bounds
        //
        // Parameters:
        //   wayPolygon:
        //     Way which is converted in a Polygon class
        //
        //   zoomLevel:
        //     A scale of convertation
        //
        //   offset:
        //     Offset of the way in the source file
        private AreaSize determineAreaSize(Polygon wayPolygon, byte zoomLevel, uint offset)
        {
            // Bounds are in pixels at this zoom level, with tiles 256 pixels wide.
            Rect wayBounds = wayPolygon.Bounds;
            //Left-top corner of a way
            MapTile tile = GeograficSystem.ScreenPointToTile(wayBounds.Left, wayBounds.Top);
            //Calculate length of a way in tiles
            int xLength = (int)Math.Ceiling(wayBounds.Width / 256d);
            int yLength = (int)Math.Ceiling(wayBounds.Height / 256d);
            // Adds a tile when the box crosses a tile edge. For example, Left 500 and Width 20
            // give tile X 1, then 256 + 256 − 500 = 12 < 20, so xLength becomes 2.
            if (tile.X * 256 + xLength * 256 - wayBounds.Left < wayBounds.Width) xLength++;
            if (tile.Y * 256 + yLength * 256 - wayBounds.Top < wayBounds.Height) yLength++;

            //If way is a small one we create a rectangle from it tiles and write all its tiles to the index
            if ((xLength == 1 && yLength == 1) || (xLength == 1 && yLength == 2) || (xLength == 2 && yLength == 1))
            {
                // Reached only for 1×1, 1×2 or 2×1 spans; every tile they cover is indexed.
                for (int x = 0; x < xLength; ++x)
                {
                    for (int y = 0; y < yLength; ++y)
                    {
                        MapTile currentTile = new MapTile(tile.X + x, tile.Y + y, zoomLevel);
                        insertToIndex(GeograficSystem.ConvertToQuadKey(currentTile), offset);
                    }
                }

                //Return small value--AreSize.Small, just to want to say that all way was already converted
                return AreaSize.Small;
            }
            else
                //Return large value--AreSize.Large to say that current way is a large one
                return AreaSize.Large;
        }

        //
        // Description:
        //     Function places little square tiles above the segment from the way. Function converts
        //     segment into tile indexes and places them to the index. The function also
        //     checks do these tiles one of border ones or not. The tiles are near the way are
        //     called border. 
        //
        // Parameters:
        //   segment:
        //     Line segment from some way which have to be converted
        //
        //   zoomLevel:
        //     A scale on which convartation is happening
        //
        //   offset:
        //     Offset of the line segment into the borinary file
        private void determineWayIntersections(Line segment, byte zoomLevel, uint offset)
        {
            //Determine to where the tile for segment must move:
            //  0--left
            //  1--right
            //  2--up
            //  3--down
            byte moveX;
            // moveX is 1 to step right and 0 to step left; moveY is 1 to step down and 0 to step
            // up.
            byte moveY;
            getMoveDirection(segment, out moveX, out moveY);

            //Convert endpoints of the segment to the tiles
            MapTile endTile = GeograficSystem.ScreenPointToTile(segment.X2, segment.Y2);
            endTile.LevelOfDetail = zoomLevel;
            MapTile tile = GeograficSystem.ScreenPointToTile(segment.X1, segment.Y1);
            tile.LevelOfDetail = zoomLevel;

            //Place the tiles along the line
            while (tile.X != endTile.X || tile.Y != endTile.Y)
            {
                // A negative tile index throws instead of being indexed.
                if (tile.X < 0 || tile.Y < 0)
                    throw new IndexOutOfRangeException("Tile index is less then zero");

                insertToIndex(GeograficSystem.ConvertToQuadKey(tile), offset);
                //Convert next tile and segment to the on-screen coordinates
                double tileLeft = tile.X * 256 + moveX * 256;
                // With moveX 1 the edge tested is (X+1)·256; with 0 it is X·256. For example, X 4
                // gives 1280 or 1024.
                Line next = new Line(tileLeft, tile.Y * 256, tileLeft, tile.Y * 256 + 256);
                //If the segment of the way intersects with the wertical line we move the tile to the right/left
                //othrwise we move the tile up/down
                if (segment.IsIntersected(next))
                {
                    if (moveX == 0) tile = new MapTile(tile.X - 1, tile.Y, zoomLevel);
                    else tile = new MapTile(tile.X + 1, tile.Y, zoomLevel);
                }
                else
                {
                    if (moveY == 0) tile = new MapTile(tile.X, tile.Y - 1, zoomLevel);
                    else tile = new MapTile(tile.X, tile.Y + 1, zoomLevel);
                }
            }

            //Insert index of the last tile
            insertToIndex(GeograficSystem.ConvertToQuadKey(endTile), offset);
        }

        //
        // Description:
        //     Function determines to where the segment goes and to what direction we have to move
        //     tile to place it along way
        //
        // Parameters:
        //   segment:
        //     Line segment from some way which have to be converted
        //
        //   moveX:
        //     To where the tile along X-direction have to be moved
        //
        //   moveY:
        //     To where the tile along Y-direction have to be moved
        private void getMoveDirection(Line segment, out byte moveX, out byte moveY)
        {
            //Determine to where the tile for segment must move:
            //  0--left
            //  1--right
            //  2--up
            //  3--down
            moveX = 1;
            // Any case not listed below, including a segment going straight down, keeps right and
            // down.
            moveY = 1;
            //We will calculate tiles as if we are going from left to right and top to down. Firstly only top-left corner
            //of a tile is converted, but if we go up we have to inverse destanations
            if (segment.X1 < segment.X2 && segment.Y1 >= segment.Y2) moveY = 0;
            else if (segment.X1 > segment.X2 && segment.Y1 < segment.Y2) moveX = 0;
            else if (segment.X1 >= segment.X2 && segment.Y1 >= segment.Y2)
            {
                moveX = 0;
                moveY = 0;
            }
        }

        //
        // Description:
        //     Function converts a wgs84 coordinates to on-screen point
        //
        // Parameters:
        //   coordinates:
        //     Wgs84 coordinates to convert
        //
        //   zoomLevel:
        //     A scale on which convertion is happening
        private Point Wgs84ToPoint(Wgs84 coordinates, byte zoomLevel)
        {
            // Pixel coordinates at the given zoom level.
            Point point = GeograficSystem.Wgs84ToScreenPoint(coordinates, zoomLevel);
            return new Point(point.X, point.Y);
        }

        //To avoid repeat of quadkeys we write it to the hash table
        private HashSet<long> usedQuadKeys = new HashSet<long>();

        //This list stores tiles of boundary way
        private List<MapTile> borderTiles = new List<MapTile>();

        //Indicate that current way is area or not. If yes we will try to fill its inside
        private bool isCurrentWayArea = false;

        //Value to increase in ProgressBar to show how much part of the operation have been done
        private int percentageConverted = 0;
    }
}
