namespace Calsarix.Library
{
    using System;
    using System.Text;
    using Calsarix.Library.Geometry;

    /// <summary>
    /// Trida s odpovidajicimi metodami pro provedeni operaci v závislosti na grafém rozsahu.
    /// </summary>
    public static class GeograficSystem
    {
        /// <summary>
        /// Radius of a sphere 
        /// </summary>
        private const double EarthRadius = 6378137;
        /// <summary>
        /// min. souřadnice pro šířku
        /// </summary>
        private const double MinLatitude = -85.05112878;
        /// <summary>
        /// max. souřadnice pro šířku
        /// </summary>
        private const double MaxLatitude = 85.05112878;
        /// <summary>
        /// min. souřadnice pro délku
        /// </summary>
        private const double MinLongitude = -180;
        /// <summary>
        /// max. souřadnice pro délku
        /// </summary>
        private const double MaxLongitude = 180;

        /// <summary>
        /// Clips a number to the specified minimum and maximum values.
        /// </summary>
        /// <param name="value">The number to clip.</param>
        /// <param name="minimum">Minimum allowable value.</param>
        /// <param name="maximum">Maximum allowable value.</param>
        /// <returns>The clipped value.</returns>
        private static double clip(double value, double minimum, double maximum)
        {
            // Returns minimum for values below it and maximum for values above it.
            return Math.Min(Math.Max(value, minimum), maximum);
        }

        /// <summary>
        /// Determines the map width and height (in pixels) at a specified level of detail.
        /// </summary>
        /// <param name="levelOfDetail">Level of detail.</param>
        /// <returns>Number of map width (the map is square).</returns>
        public static uint GetMapSize(int levelOfDetail)
        {
            // 256 pixels times 2^level: level 0 gives 256, level 3 gives 2048. The result fits in
            // uint only up to level 23 (2^31).
            return (uint)(256 * Math.Pow(2, levelOfDetail));
        }

        /// <summary>
        /// Calculates the size of a pixel (in meters) at a specified latitude and level of detail.
        /// </summary>
        /// <param name="latitude">The latitude coordinate.</param>
        /// <param name="levelOfDetail">Level of detail.</param>
        /// <returns>Pixel size</returns>
        public static double GetGroundResolution(double latitude, int levelOfDetail)
        {
            // Clipping to ±85.05112878 keeps the latitude inside the square map. At the equator,
            // level 0 gives 2π·6378137 / 256 ≈ 156543 m per pixel.
            latitude = clip(latitude, MinLatitude, MaxLatitude);
            return Math.Cos(latitude * Math.PI / 180) * 2 * Math.PI * EarthRadius / (GetMapSize(levelOfDetail));
        }

        /// <summary>
        /// Determines the map scale at a specified latitude, level of detail, and screen resolution.
        /// </summary>
        /// <param name="latitude">Latitude (in degrees) at which to measure the map scale.</param>
        /// <param name="levelOfDetail">Level of detail.</param>
        /// <param name="screenDpi">Resolution of the screen, in dots per inch.</param>
        /// <returns>Map scale</returns>
        public static double GetMapScale(double latitude, int levelOfDetail, int screenDpi)
        {
            // 0.0254 is metres per inch, so the result is the scale denominator: equator, level 0,
            // 96 dpi gives about 1 : 591,658,700.
            return GetGroundResolution(latitude, levelOfDetail) * screenDpi / 0.0254;
        }

        /// <summary>
        /// Converts a Wgs84 coordinate w/ specified level of detail into pixel coordinates.
        /// </summary>
        /// <param name="coordinates">Wgs84 coordinates</param>
        /// <param name="levelOfDetail">Level of detail, from 1</param>
        /// <returns>Point in screen coordinate system</returns>
        public static Point Wgs84ToScreenPoint(Wgs84 coordinates, int levelOfDetail)
        {
            // Clipping keeps the poles on the top and bottom edges instead of infinite y.
            double latitude = clip(coordinates.Latitude, MinLatitude, MaxLatitude);
            double longtitude = clip(coordinates.Longtitude, MinLongitude, MaxLongitude);

            double sinLatitude = Math.Sin(latitude * Math.PI / 180);

            // x runs from 0 at -180° to 1 at 180°; y from 0 at the north limit, through 0.5 at the
            // equator, to 1 at the south limit.
            double x = (longtitude + 180) / 360;
            double y = 1.0f / 2.0f - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);

            uint mapSize = GetMapSize(levelOfDetail);
            // Shifted by half a pixel and clipped to [0, mapSize - 1]. At level 1, lon 0 and lat 0
            // give (256.5, 256.5).
            return new Point(clip(x * mapSize + 0.5, 0, mapSize - 1), clip(y * mapSize + 0.5, 0, mapSize - 1));
        }

        /// <summary>
        /// Converts a point in screen coordinates to a Wgs84 coordinate.
        /// </summary>
        /// <param name="pixelX">X coordinate of the point in MapControl coordinate system.</param>
        /// <param name="pixelY">Y coordinate of the point in Mapcontrol coordinate system.</param>
        /// <param name="levelOfDetail">Level of detail.</param>
        /// <returns>Wgs84 coordinates</returns>
        public static Wgs84 ScreenPointToWGS84(double pixelX, double pixelY, byte levelOfDetail)
        {
            double mapSize = GetMapSize(levelOfDetail);
            // x and y are shifted so the map centre is 0, with y positive northward.
            double x = (clip(pixelX, 0, mapSize - 1)) / mapSize - 0.5f;
            double y = 0.5f - (clip(pixelY, 0, mapSize - 1)) / mapSize;

            float latitude = (float)(90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI);
            float longtitude = (float)(360 * x);

            // Wgs84 takes longitude first and latitude second here.
            return new Wgs84(longtitude, latitude);
        }

        /// <summary>
        /// Converts pixel coordinates to tile coordinates.
        /// </summary>
        /// <param name="point">The pixel's coordinates.</param>
        /// <returns>Tile coordinates as MapTile struct</returns>
        public static MapTile ScreenPointToTile(Point point)
        {
            return ScreenPointToTile(point.X, point.Y);
        }

        /// <summary>
        /// Converts pixel coordinates to tile coordinates.
        /// </summary>
        /// <param name="x">Pixel x coordinate.</param>
        /// <param name="y">Pixel y coordinate.</param>
        /// <returns>Tile coordinates as MapTile struct</returns>
        public static MapTile ScreenPointToTile(double x, double y)
        {
            // Floor keeps negative pixels in negative tiles: x = -1 gives tile -1 and x = 511
            // gives tile 1. LevelOfDetail is not set here; callers set it, as
            // ConvertToQuadKey(Wgs84, byte) does.
            int tileX = (int)Math.Floor(x / 256);
            int tileY = (int)Math.Floor(y / 256);

            return new MapTile(tileX, tileY);
        }

        public static long ConvertToQuadKey(MapTile tile)
        {
            // Number of tiles per side, 2^level.
            uint maxTileNumber = GeograficSystem.GetMapSize(tile.LevelOfDetail) / 256;

            if (tile.X > maxTileNumber || tile.Y > maxTileNumber)
            {
                throw new ArgumentOutOfRangeException("tile", "Tile is out of map.");
            }

            // The leading 1 preserves leading zero digits. Example, level 2, tile (3,1): digits 1
            // and 3, so 1 → 5 → 23. A long holds up to level 31.
            long quadKey = 1;
            // a tile is represented by an id with the same number of digits as the level of detail
            // each digit represents the quadrant of the map and is in [0..3] ; top left = 0
            // go down the tile coordinates by level of detail and build the id bit by bit, after a leading 1 in base 4
            for (int i = tile.LevelOfDetail; i > 0; i--)
            {
                // The digit equals the X bit plus twice the Y bit.
                char digit = '0';
                int mask = 1 << (i - 1);
                if ((tile.X & mask) != 0)
                {
                    digit++;
                }
                if ((tile.Y & mask) != 0)
                {
                    digit++;
                    digit++;
                }
                quadKey = quadKey * 4 + (digit - '0');
            }

            return quadKey;
        }

        public static long ConvertToQuadKey(Wgs84 coordinates, byte levelOfDetail)
        {
            Point point = GeograficSystem.Wgs84ToScreenPoint(coordinates, levelOfDetail);
            MapTile tile = GeograficSystem.ScreenPointToTile(point);
            // Set here because ScreenPointToTile leaves the level unset.
            tile.LevelOfDetail = levelOfDetail;
            return GeograficSystem.ConvertToQuadKey(tile);
        }

        public static MapTile QuadKeyToTile(long quadKey)
        {
            string key = string.Empty;
            // Peels base-4 digits until only the leading 1 remains, so the key length is the
            // level: 23 gives "13", i.e. level 2, tile (3,1). A value of 1 or less gives level 0,
            // tile (0,0).
            for (; quadKey > 1; quadKey /= 4)
                key = (char)('0' + quadKey % 4) + key;
            MapTile tile = new MapTile(0, 0, (byte)key.Length);
            for (int i = tile.LevelOfDetail; i > 0; i--)
            {
                int mask = 1 << (i - 1);
                // Digits are read most significant first, matching the highest bit mask.
                switch (key[(tile.LevelOfDetail - i)])
                {
                    case '0':
                        // do nothing
                        break;

                    case '1':
                        tile.X |= mask;
                        break;

                    case '2':
                        tile.Y |= mask;
                        break;

                    case '3':
                        tile.X |= mask;
                        tile.Y |= mask;
                        break;

                    default:
                        throw new ArgumentException("Invalid QuadKey digit sequence.");
                }
            }
            return tile;
        }
    }
}
