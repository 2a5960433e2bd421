using Calsarix.Library.Geometry;
using System;
using System.Linq;
using System.Text;

namespace Calsarix.Library.Navigation
{
    ///<summary>
    /// All coordinates measured here are screen coordiantes in pixels.
    ///</summary>
    public static class TileSystem
    {
        //Radius of the earth is 6378137 meters
        private const double EarthRadius = 6378137;

        //Range of the latitude for the Mercator projection (-85.05112878 to 85.05112878)
        private const double MinLatitude = -85.05112878;
        /// <summary>
        /// Mercator y is infinite at the poles; this bound is where the projected map becomes
        /// square.
        /// </summary>
        private const double MaxLatitude = 85.05112878;

        //Range of the longitude for the Mercator projection (-180 to 180)
        private const double MinLongitude = -180;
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
            return Math.Min(Math.Max(value, minimum), maximum);
        }

        /// <summary>
        /// Determines the map width and height (in pixels) at a specified level
        /// of detail.
        /// </summary>
        /// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
        /// to 23 (highest detail).</param>
        /// <returns>The map width and height in pixels.</returns>
        public static uint GetMapSize(int levelOfDetail)
        {
            // 256-pixel tiles, doubled per level: level 1 gives 512, level 3 gives 2048. Level 23
            // gives 2^31, still within uint.
            return (uint)(256 * Math.Pow(2, levelOfDetail));
        }

        /// <summary>
        /// Determines the ground resolution (in meters per pixel) at a specified
        /// latitude and level of detail.
        /// </summary>
        /// <param name="latitude">Latitude (in degrees) at which to measure the
        /// ground resolution.</param>
        /// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
        /// to 23 (highest detail).</param>
        /// <returns>The ground resolution, in meters per pixel.</returns>
        public static double GetGroundResolution(double latitude, int levelOfDetail)
        {
            latitude = clip(latitude, MinLatitude, MaxLatitude);
            // MaxLongitude serves as 180 in the degrees-to-radians step. At the equator, level 1:
            // 2π·6378137 / 512 ≈ 78271.52 m per pixel.
            return Math.Cos(latitude * Math.PI / MaxLongitude) * 2 * Math.PI * EarthRadius / GetMapSize(levelOfDetail);
        }

        ///<summary>
        ///Scale is equal to originalDimension / expectedDimension where the originalDimension is in pixels and expectedDimension is in meters.
        /// 1 inch = 0.0254 meter
        ///</summary>
        public static double GetMapScale(double latitude, int levelOfDetail, int screenDpi)
        {
            // Meters per pixel times pixels per inch over meters per inch gives the
            // ground-to-screen ratio: 78271.52 · 96 / 0.0254 ≈ 295,829,355.
            return (GetGroundResolution(latitude, levelOfDetail) * screenDpi) / 0.0254;
        }

        /// <summary>
        /// Converts a WGS84 coordinate to a screen point at the specified level
        /// of detail.
        /// </summary>
        /// <param name="coordinates">The WGS84 coordinate containing the
        /// latitude and longitude.</param>
        /// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
        /// to 23 (highest detail).</param>
        /// <returns>Screen point where the coordinate resides.</returns>
        public static Point Wgs84ToScreenPoint(Wgs84 coordinates, int levelOfDetail)
        {
            // Clipping keeps the sine below 1 so the logarithm below stays finite.
            double latitude = clip(coordinates.Latitude, MinLatitude, MaxLatitude);
            double longitude = clip(coordinates.Longitude, MinLongitude, MaxLongitude);

            // This y is the sine of the latitude, not a pixel value.
            double y = Math.Sin(latitude * Math.PI / MaxLongitude);
            double x = (longitude + MaxLongitude) / 360;
            // Normalized Mercator y is 0.5 at the equator and 0 at MaxLatitude, growing southward.
            // Both values are scaled by mapSize, shifted half a pixel and clipped, so longitude
            // 180 lands on pixel mapSize - 1.
            double lat = 0.5 - (Math.Log((1 + y) / (1 - y)) / (4 * Math.PI));
            //mapSize contains maximum pixels of the considered level of detail
            uint mapSize = GetMapSize(levelOfDetail);

            //X and Lat are values between 0 and 1
            return new Point(clip(x * mapSize + 0.5, 0, mapSize - 1), clip(lat * mapSize + 0.5, 0, mapSize - 1));
        }

        /// <summary>
        /// Converts a pixel point to a WGS84 coordinate at a specified level
        /// of detail.
        /// </summary>
        /// <param name="pixelX">X coordinate of the point, in pixels.</param>
        /// <param name="pixelY">Y coordinates of the point, in pixels.</param>
        /// <param name="levelOfDetail">Level of detail, from 1 (lowest detail)
        /// to 23 (highest detail).</param>
        /// <returns>WGS84 coordinate.</returns>
        public static Wgs84 ScreenPointToWGS84(double pixelX, double pixelY, byte levelOfDetail)
        {
            // Held as double so the divisions below are not integer divisions.
            double mapSize = GetMapSize(levelOfDetail);

            double x = (clip(pixelX, 0, mapSize - 1) / mapSize) - 0.5;
            double y = 0.5 - (clip(pixelY, 0, mapSize - 1) / mapSize);

            // Inverse Mercator: y = 0.5 (top edge) gives 90 - 360·atan(e^-π)/π ≈ 85.0511.
            double latitude = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
            double longitude = 360 * x;

            return new Wgs84((float)longitude, (float)latitude);
        }

        public static MapTile ScreenPointToTile(Point point)
        {
            return ScreenPointToTile(point.X, point.Y);
        }        

        /// <summary>
        /// Converts a pixel to a MapTile
        /// </summary>
        /// <param name="x">X coordinate of the screen point, in pixels.</param>
        /// <param name="y">Y coordinates of the screen point, in pixels.</param>
        /// <returns>Tile where the pixel resides. The X and Y properties of MapTile is the index of the tile</returns>
        public static MapTile ScreenPointToTile(double x, double y)
        {
            // Floor rather than truncation keeps negative pixels in negative tiles; pixel 700
            // falls in tile 2.
            int tileX = (int)Math.Floor(x / 256.0);
            int tileY = (int)Math.Floor(y / 256.0);

            return new MapTile(tileX, tileY);
        }

        /// <summary>
        /// Converts a MapTile to quadkey. Tile X, Y and levelOfDetail are packed inside the quadkey.
        /// </summary>
        /// <param name="tile">MapTile, the index of the tile where X and Y are indicies of the tile</param>
        /// <returns>The quadkey digits after a leading 1, as a base-4 number</returns>
        public static long ConvertToQuadKey(MapTile tile)
        {
            // Tiles per side: level 3 gives 2048 / 256 = 8.
            uint maxTile = GetMapSize(tile.LevelOfDetail) / 256;
            if(tile.X > maxTile || tile.Y > maxTile)
            {
                throw new ArgumentOutOfRangeException("tile", "Tile is out of map.");
            }
            
            // The leading 1 preserves leading zero digits and so encodes the level: tile (1, 2) at
            // level 2 gives digits "21", stored as 16 + 2·4 + 1 = 25. Level 23 needs 47 bits.
            long quadKey = 1;

            // Most significant bit first; X contributes 1 and Y contributes 2 to each base-4
            // digit.
            for (byte i = tile.LevelOfDetail; i > 0; i--)
            {
                char digit = '0';
                Int32 mask = 1 << (i - 1);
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

        /// <summary>
        /// Converts a WGS84 coordinate to a quadkey in the specified level of detail
        /// </summary>
        /// <param name="coordinates">Longitude and latitude</param>
        /// <param name="levelOfDetail">Level of detail of the map</param>
        public static long ConvertToQuadKey(Wgs84 coordinates, byte levelOfDetail)
        {
            Point point = Wgs84ToScreenPoint(coordinates, levelOfDetail);
            MapTile tile = ScreenPointToTile(point);
            // A tile derived from a pixel has no level; it must be set before encoding, which
            // loops over LevelOfDetail.
            tile.LevelOfDetail = levelOfDetail;
            return ConvertToQuadKey(tile);
        }

        /// <summary>
        /// Converts a quadKey into a MapTile instance. Unpacks X, Y and levelOfDetail from the quadkey
        /// </summary>
        /// <param name="quadKey">All digits of the quadkey</param>
        /// <returns>A Maptile that represents the map tile specified in the quadkey</returns>
        public static MapTile QuadKeyToTile(long quadKey)
        {
            string sQuadKey = string.Empty;
            // Peels base-4 digits from the low end and stops at the leading 1, so 25 gives "21". A
            // key of 1 or less yields level 0 and tile (0, 0).
            for (; quadKey > 1; quadKey /= 4)
                sQuadKey = (char)('0' + quadKey % 4) + sQuadKey;

            //Create tile with level of detail = length of quadkey
            MapTile tile = new MapTile(0, 0, (byte)sQuadKey.Length);
            for (byte i = tile.LevelOfDetail; i > 0; i--)
            {
                Int32 mask = 1 << (i - 1);
                // The leftmost digit sets the highest bit, mirroring the encoding order.
                switch (sQuadKey[tile.LevelOfDetail - i])
                {
                    case '0':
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
