/*
 * Turns an OSM XML file into a binary file of node and way records, preceded by a spatial index
 * that maps tile quad keys to record offsets. Initialize must run first. ConvertToBinary then runs
 * convertToBinary on a BackgroundWorker. The worker writes nodes and then ways to a temporary
 * file, recording for each zoom level the tiles every element touches. A way is indexed by the
 * tiles under its bounds when it spans at most two tiles; otherwise each segment is traced across
 * tiles, and large closed ways are also filled. Finally the header, the index and the temporary
 * data are merged into the target file.
 */
using Calsarix.Library.Geometry;
using Calsarix.Library.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
namespace Calsarix.Osm.Converter
{
    public class Converter
    {
        /// <summary>
        /// Added after a dot to the target path to name the temporary data file, e.g. out.bin
        /// becomes out.bin.temp.
        /// </summary>
        private const string TempSuffix = "temp";
        /// <summary>
        /// Version bytes written into the header of both the temporary and the final file.
        /// </summary>
        public const byte MajorVersion = 0x00;
        public const byte MinorVersion = 0x01;
        #region private attributes
        private string binaryFilePath;
        private string tempFilePath;
        private OsmXmlParser xmlParser;
        /// <summary>
        /// Maps each quad key to the offsets of every node and way record touching that tile, in
        /// write order; Initialize creates it and convertToBinary writes it whole into the final
        /// file.
        /// </summary>
        private Dictionary<long, List<uint>> index;
        /// <summary>
        /// Quad keys already indexed for the element being processed; it is cleared per node or
        /// way, so one element adds its offset to a key's list at most once.
        /// </summary>
        private HashSet<long> usedQuadKeys = new HashSet<long>();
        /// <summary>
        /// Tiles newly indexed while tracing a closed way at one zoom level; fillArea reads them as
        /// the outline to fill.
        /// </summary>
        private List<MapTile> borderTiles = new List<MapTile>();
        /// <summary>
        /// While true, insertToIndex also records each new tile in borderTiles.
        /// </summary>
        private bool isCurrentWayArea = false;
        #endregion

        #region private attributes - functiones for converting
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Running value passed to ReportProgress; each stage adds to it instead of computing a
        /// share.
        /// </summary>
        private int percentageConverted = 0;

        
        #endregion

        /// <summary>
        /// False before any conversion has been started.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                if (backgroundWorker == null)
                    return false;
                return backgroundWorker.IsBusy;
            }
        }

        /// <summary>
        /// Throws FileNotFoundException before any state changes if the source is missing; it must
        /// precede ConvertToBinary and also starts a fresh, empty index.
        /// </summary>
        public void Initialize(string osmFilePath, string binaryFilePath)
        {
            if (!File.Exists(osmFilePath))
                throw new FileNotFoundException(string.Format("Source file {0} not found", osmFilePath));
            this.binaryFilePath = binaryFilePath;
            this.tempFilePath = string.Format("{0}.{1}", binaryFilePath, TempSuffix);
            xmlParser = new OsmXmlParser(osmFilePath);
            index = new Dictionary<long, List<uint>>();
        }

        /// <summary>
        /// Drops the parser; a later conversion without a new Initialize throws inside the worker
        /// and is reported to reportCompleted as failed.
        /// </summary>
        public void Unload()
        {
            xmlParser = null;
        }
        /// <param name="reportCompleted">True if process was canceled or failed</param>
        public void ConvertToBinary(Action<double> reportProgress, Action<bool> reportCompleted)
        {
            // Each call creates a new worker and resets progress; both callbacks are raised
            // through the worker's events.
            percentageConverted = 0;
            backgroundWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            backgroundWorker.ProgressChanged += (object sender, ProgressChangedEventArgs e) => { reportProgress(e.ProgressPercentage); };
            backgroundWorker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => { reportCompleted(e.Cancelled || e.Error != null); };
            backgroundWorker.DoWork += convertToBinary;
            backgroundWorker.RunWorkerAsync();
        }

        public void CancelConversion()
        {
            // Only requests cancellation: the node and way loops stop at their next iteration, and
            // convertToBinary then deletes the temporary file and marks the run as cancelled.
            backgroundWorker.CancelAsync();
        }

        //Conver to binnary
        private void convertToBinary(object sender, DoWorkEventArgs e)
        {
            // Progress reaches 6 before nodes are read; then come 2, roughly 15 to 16 node steps,
            // 10, and roughly 55 to 56 way steps, or one step per element when there are fewer.
            backgroundWorker.ReportProgress(++percentageConverted);
            float minLon, minLat, maxLon, maxLat;
            minLon = minLat = maxLon = maxLat = 0.0f;
            xmlParser.GetBoundary(out minLon, out minLat, out maxLon, out maxLat);
            backgroundWorker.ReportProgress(percentageConverted+=5);
            // Nodes go first because convertNodes creates the temp file and its header, which
            // convertWays then reopens for read and write.
            int numberOfNodes = convertNodes();
            int numberOfWays = convertWays();
            // Assigning e.Cancel makes RunWorkerCompleted report Cancelled, so reportCompleted
            // gets true; cancellation is checked here only after both stages have ended.
            if (e.Cancel = backgroundWorker.CancellationPending)
            {
                File.Delete(tempFilePath);
                return;
            }
            //Merge files
            using (BinaryFile saveToFile = new BinaryFile(binaryFilePath, FileAccess.Write))
            {
                // The final header carries the real bounds and counts, unlike the zero-filled temp
                // header.
                saveToFile.WriteHeader(
                    MajorVersion, MinorVersion, minLat,
                    minLon, maxLat, maxLon, numberOfNodes,
                    numberOfWays, 0);
                // The index is written before the record data.
                saveToFile.Write(index);
                using (BinaryFile readFromFile = new BinaryFile(tempFilePath, FileAccess.Read))
                {
                    // Copying starts at FileBeginning.Data in the temp file, and a null block ends
                    // the loop.
                    readFromFile.SetPosition(FileBeginning.Data);
                    while (true)
                    {
                        byte[] buffer = readFromFile.ReadBigBlock();
                        if (buffer == null)
                            break;
                        saveToFile.Write(buffer);
                    }
                }
            }
            File.Delete(tempFilePath);
        }

        /// <summary>
        /// Returns the number of parsed nodes; each written node's offset is indexed at every zoom
        /// level from its minimum up to the maximum.
        /// </summary>
        private int convertNodes()
        {
            List<OsmNode> nodes = xmlParser.GetNodes();
            backgroundWorker.ReportProgress(percentageConverted += 2);
            using (BinaryFile saveToFile = new BinaryFile(tempFilePath, FileAccess.Write))
            {
                // Placeholder header with zero bounds and counts; only the final file's header
                // gets real values.
                saveToFile.WriteHeader(MajorVersion, MinorVersion, 0, 0, 0, 0, 0, 0, 0);
                saveToFile.SetPosition(FileBeginning.WayOffset);
                // One progress step every Count/15 nodes; Math.Max keeps the modulus above zero,
                // so with fewer than 15 nodes every node reports a step.
                int progress = Math.Max(1, nodes.Count / 15);
                for (int i = 0; i < nodes.Count && !backgroundWorker.CancellationPending; i++)
                {
                    uint offset = saveToFile.Write(nodes[i]);
                    insertToIndex(nodes[i], offset);
                    if(i % progress == 0)
                        backgroundWorker.ReportProgress(++percentageConverted);
                }
            }
            return nodes.Count;
        }

        private int convertWays()
        {
            List<OsmWay> ways = xmlParser.GetWays();
            backgroundWorker.ReportProgress(percentageConverted+=10);
            using (BinaryFile saveToFile = new BinaryFile(tempFilePath, FileAccess.ReadWrite))
            {
                // The temp file from convertNodes is reopened, and the way start offset is written
                // at FileBeginning.NumberOfWays before any way is written.
                saveToFile.SetPosition(FileBeginning.NumberOfWays);
                saveToFile.WriteWayStartOffset();
                // Same stepping as for nodes, but with about 55 steps.
                int progress = Math.Max(1, ways.Count / 55);
                for (int i = 0; i < ways.Count && !backgroundWorker.CancellationPending; i++)
                {
                    uint offset = saveToFile.Write(ways[i]);
                    insertToIndex(ways[i], offset);
                    // Drops the list's reference to each way once it is written and indexed;
                    // ways.Count stays the same for the return value.
                    ways[i] = null;
                    if (i % progress == 0)
                        backgroundWorker.ReportProgress(++percentageConverted);
                }
            }
            return ways.Count;
        }

        /// <summary>
        /// At each zoom level the way is reprojected to pixels. Ways within at most two tiles are
        /// indexed by determineAreaSize alone; other ways are indexed by tracing every segment.
        /// Closed ways whose outline yields more than 8 new tiles also get their interior filled.
        /// </summary>
        private void insertToIndex(OsmWay way, uint offset)
        {
            // Cleared once per way, not per zoom level.
            usedQuadKeys.Clear();
            for (byte zoomLevel = way.GetMinZoomLevel(); zoomLevel <= OsmExtension.MaxZoomLevel; ++zoomLevel)
            {
                // A way whose first and last node compare equal with == counts as closed; the flag
                // is set again at each level because it is cleared before fillArea runs.
                isCurrentWayArea = way.Nodes[0] == way.Nodes[way.Nodes.Count - 1];
                Polygon wayPolygon = new Polygon(way.Nodes.Select(n => wgs84ToPoint(n, zoomLevel)).ToArray());
                switch (determineAreaSize(wayPolygon, zoomLevel, offset))
                {
                    case AreaSize.Small:
                        continue;
                    case AreaSize.Large:
                        break;
                }
                borderTiles.Clear();
                Point prevPoint = wayPolygon[0];
                for (int i = 1; i < way.Nodes.Count; i++)
                {
                    Line segment = new Line(prevPoint, wayPolygon[i]);
                    prevPoint = wayPolygon[i];
                    determineWayIntersections(segment, zoomLevel, offset);
                }
                // Needs more than 8 outline tiles; a 3 by 3 ring has exactly 8, so its centre is
                // not filled.
                if (isCurrentWayArea && borderTiles.Count > 8)
                {
                    // Cleared before filling so that tiles added by fillArea do not join the
                    // outline.
                    isCurrentWayArea = false;
                    fillArea(zoomLevel, offset);
                }
            }
        }

        /// <summary>
        /// Nodes need no tracing: each zoom level from the node's minimum up to the maximum indexes
        /// the one tile holding its coordinates.
        /// </summary>
        private void insertToIndex(OsmNode node, uint offset)
        {
            usedQuadKeys.Clear();
            for (byte zoomLevel = node.GetMinZoomLevel(); zoomLevel <= OsmExtension.MaxZoomLevel; ++zoomLevel)
            {
                long quadKey = TileSystem.ConvertToQuadKey(node.Coordinates, zoomLevel);
                insertToIndex(quadKey, offset);
            }
        }

        /// <summary>
        /// Adds offset under quadKey only the first time this element reaches that key, and only
        /// for keys above 0; the first offset for a key creates its list.
        /// </summary>
        private void insertToIndex(long quadKey, uint offset)
        {
            if (usedQuadKeys.Add(quadKey) && quadKey > 0)
            {
                //In case of closed way with atleast small area, border is filled from all sides
                if (isCurrentWayArea)
                    borderTiles.Add(TileSystem.QuadKeyToTile(quadKey));
                if (index.ContainsKey(quadKey))
                    index[quadKey].Add(offset);
                else
                    index.Add(quadKey, new List<uint>() { offset });
            }
        }

        /// <summary>
        /// Check if area inside border is filled
        /// If not algorithm fills all empty tiles inside border
        /// </summary> 
        private void fillArea(byte zoomLevel, uint offset)
        {
            // Builds a grid over the outline's bounding box with the outline cells marked true;
            // e.g. tiles X 10..13 and Y 5..7 give a 4 by 3 grid.
            int minMapTileX = borderTiles.Select(s => s.X).Min();
            int minMapTileY = borderTiles.Select(s => s.Y).Min();
            int maxMapTileX = borderTiles.Select(s => s.X).Max();
            int maxMapTileY = borderTiles.Select(s => s.Y).Max();
            int tileMapRectWidth = maxMapTileX - minMapTileX + 1;
            int tileMapRectHeight = maxMapTileY - minMapTileY + 1;
            bool[,] tileMatrix = new bool[tileMapRectWidth, tileMapRectHeight];
            int i = 0;
            while (i < borderTiles.Count)
            {
                int indexX = borderTiles[i].X - minMapTileX;
                int indexY = borderTiles[i].Y - minMapTileY;
                tileMatrix[indexX, indexY] = true;
                i++;
            }
            // An unmarked cell off the grid edge is filled when scans left, up, right and down
            // along its row and column each meet a marked cell. For a 4 by 3 ring outline of 10
            // tiles, inner cells (1,1) and (2,1) pass all four scans and are indexed.
            for (int y = 0; y < tileMapRectHeight; y++)
            {
                for (int x = 0; x < tileMapRectWidth; x++)
                {
                    if (tileMatrix[x, y])
                        continue;

                    // Cells on the grid edge are never filled.
                    if (x - 1 < 0 || x + 1 >= tileMapRectWidth || y - 1 < 0 || y + 1 >= tileMapRectHeight)
                        continue;
                    bool isSurrounded = false;
                    for (int seekX = x; seekX >= 0; seekX--)
                    {
                        if (tileMatrix[seekX, y])
                        {
                            isSurrounded = true;
                            break;
                        }
                    }
                    if (!isSurrounded)
                        continue;
                    isSurrounded = false;
                    for (int seekY = y; seekY >= 0; seekY--)
                    {
                        if (tileMatrix[x, seekY])
                        {
                            isSurrounded = true;
                            break;
                        }
                    }
                    if (!isSurrounded)
                        continue;
                    isSurrounded = false;
                    for (int seekX = x; seekX < tileMapRectWidth; seekX++)
                    {
                        if (tileMatrix[seekX, y])
                        {
                            isSurrounded = true;
                            break;
                        }
                    }
                    if (!isSurrounded)
                        continue;
                    isSurrounded = false;
                    for (int seekY = y; seekY < tileMapRectHeight; seekY++)
                    {
                        if (tileMatrix[x, seekY])
                        {
                            isSurrounded = true;
                            break;
                        }
                    }
                    if (!isSurrounded)
                        continue;

                    isSurrounded = false;
                    // Marking in place lets later scans in the same pass stop at this filled cell.
                    tileMatrix[x, y] = true;
                    // Grid indexes are shifted back to tile coordinates at this zoom level.
                    long quadKey = TileSystem.ConvertToQuadKey(new MapTile(x + minMapTileX, y + minMapTileY, zoomLevel));
                    insertToIndex(quadKey, offset);
                }
            }
        }

        private AreaSize determineAreaSize(Polygon wayPolygon, byte zoomLevel, uint offset)
        {
            // Counts the tiles the pixel bounds span on each axis, starting from the tile that
            // holds the top-left corner.
            Rect areaBounds = wayPolygon.Bounds;
            MapTile boundsTile = TileSystem.ScreenPointToTile(areaBounds.Left, areaBounds.Top);
            // Takes the ceiling of size over the 256-pixel tile size, plus one when the span
            // starting at boundsTile ends before Left+Width. E.g. Left 500, Width 100 and
            // boundsTile.X 1 give 1 tile; 256+256-500 = 12 is below 100, so the count becomes 2.
            int numberOfTilesForX = (int)Math.Ceiling(areaBounds.Width / 256); 
            int numberOfTilesForY = (int)Math.Ceiling(areaBounds.Height / 256);
            if (boundsTile.X * 256 + numberOfTilesForX * 256 - areaBounds.Left < areaBounds.Width)
                numberOfTilesForX++;
            if (boundsTile.Y * 256 + numberOfTilesForY * 256 - areaBounds.Top < areaBounds.Height)
                numberOfTilesForY++;

            // Only 1x1, 1x2 and 2x1 spans are Small: all their tiles are indexed here and tracing
            // is skipped. A 2x2 span is Large.
            if (numberOfTilesForX == 1 && numberOfTilesForY == 1 ||
                numberOfTilesForX == 1 && numberOfTilesForY == 2 ||
                numberOfTilesForX == 2 && numberOfTilesForY == 1)
            {
                for (int x = 0; x < numberOfTilesForX; x++)
                {
                    for (int y = 0; y < numberOfTilesForY; y++)
                    {
                        MapTile tile = new MapTile(boundsTile.X + x, boundsTile.Y + y, zoomLevel);
                        long key = TileSystem.ConvertToQuadKey(tile);
                        insertToIndex(key, offset);
                    }
                }
                return AreaSize.Small;
            }
            return AreaSize.Large;
        }

        /// <summary>
        /// Walks from the tile of the segment's start to the tile of its end, indexing each tile
        /// passed.
        /// </summary>
        private void determineWayIntersections(Line segment, byte zoomLevel, uint offset)
        {
            byte moveX, moveY;
            getMoveDirection(segment, out moveX, out moveY);

            MapTile destinationTile = TileSystem.ScreenPointToTile(segment.X2, segment.Y2);
            // ScreenPointToTile takes only pixels, so the level is set here before quad keys are
            // built.
            destinationTile.LevelOfDetail = zoomLevel;
            MapTile tile = TileSystem.ScreenPointToTile(segment.X1, segment.Y1);
            tile.LevelOfDetail = zoomLevel;
            while (tile.X != destinationTile.X || tile.Y != destinationTile.Y)
            {
                // A negative tile stops the conversion; the worker then reports it as failed.
                if (tile.X < 0 || tile.Y < 0)
                    throw new IndexOutOfRangeException("Tile index is less then zero");
                insertToIndex(TileSystem.ConvertToQuadKey(tile), offset);
                // The vertical tile side in the direction of travel is the right edge when moveX
                // is 1 and the left edge when it is 0. If the segment crosses it, the walk moves
                // one tile in X; otherwise it moves one tile in Y, up when moveY is 0.
                double pageVerticalLine = tile.X * 256 + moveX * 256;
                Line side1 = new Line(pageVerticalLine, tile.Y * 256, pageVerticalLine, tile.Y * 256 + 256);
                if (segment.IsIntersected(side1))
                {
                    if (moveX == 0)
                        tile = new MapTile(tile.X - 1, tile.Y, zoomLevel);
                    else
                        tile = new MapTile(tile.X + 1, tile.Y, zoomLevel);
                    continue;
                }
                if (moveY == 0)
                    tile = new MapTile(tile.X, tile.Y - 1, zoomLevel);
                else
                    tile = new MapTile(tile.X, tile.Y + 1, zoomLevel);
            }
            // The end tile is indexed after the loop, which also covers a segment that starts and
            // ends in one tile.
            insertToIndex(TileSystem.ConvertToQuadKey(destinationTile), offset);
        }

        /// <summary>
        /// Gives 0 or 1 per axis: X1&lt;X2 with Y1&gt;=Y2 gives (1,0); X1&gt;X2 with Y1&lt;Y2 gives
        /// (0,1); X1&gt;=X2 with Y1&gt;=Y2 gives (0,0). Any other case, including X1==X2 with
        /// Y1&lt;Y2, keeps (1,1).
        /// </summary>
        private void getMoveDirection(Line segment, out byte moveX, out byte moveY)
        {
            moveX = 1;
            moveY = 1;
            if (segment.X1 < segment.X2 && segment.Y1 >= segment.Y2)
            {
                moveY = 0;
                return;
            }
            else if (segment.X1 > segment.X2 && segment.Y1 < segment.Y2)
            {
                moveX = 0;
                return;
            }
            else if (segment.X1 >= segment.X2 && segment.Y1 >= segment.Y2)
            {
                moveX = 0;
                moveY = 0;
            }
        }

        /// <summary>
        /// Pixel position of the coordinates at the given zoom level, used for the polygons and the
        /// tile walk.
        /// </summary>
        private Point wgs84ToPoint(Wgs84 coordinates, byte zoomLevel)
        {
            Point pixel = TileSystem.Wgs84ToScreenPoint(coordinates, zoomLevel);
            return new Point(pixel.X, pixel.Y);
        }
    }
}
