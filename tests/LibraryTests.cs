/*
 * Tests pure library helpers: NMEA parsing and degree conversion, conversions between screen
 * points, WGS84, tiles and quad keys, width interpolation by zoom, and segment intersection. The
 * assembly attribute turns off parallel runs for every test in the assembly, which the tests that
 * change the current folder, rewrite Extensions/ and use fixed ports need.
 */
using System;
using Calsarix.Library;
using Calsarix.Library.Geometry;
using Calsarix.Library.Navigation;
using Calsarix.Library.Style;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calsarix.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void NmeaInterpreterReportsValidGprmcAndRefusesBadChecksum()
        {
            var interpreter = new NmeaInterpreter();
            PositionEventArgs received = null;
            interpreter.PositionReceived += (sender, e) => received = e;
            const string body = "$GPRMC,123519.00,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W";

            // The checksum comes from the interpreter itself and is appended after '*'; a valid
            // sentence makes Parse return true and raise PositionReceived.
            Assert.True(interpreter.Parse(body + "*" + interpreter.GetChecksum(body)));
            // NMEA gives degrees then minutes: 4807.038 is 48 + 7.038/60 ≈ 48.1173.
            Assert.Equal(48 + 7.038 / 60, received.Latitude, 4);
            Assert.Equal(11 + 31.0 / 60, received.Longitude, 4);
            // The fix time 123519.00 is 12:35:19, compared after conversion to UTC.
            Assert.Equal(new TimeSpan(12, 35, 19), received.Time.ToUniversalTime().TimeOfDay);

            const string southWest = "$GPRMC,225446,A,3351.234,S,07012.567,W,000.5,054.7,101226,020.3,E";
            Assert.True(interpreter.Parse(southWest + "*" + interpreter.GetChecksum(southWest)));
            // S and W hemispheres make the values negative.
            Assert.Equal(-(33 + 51.234 / 60), received.Latitude, 4);
            Assert.Equal(-(70 + 12.567 / 60), received.Longitude, 4);
            // 49°43'33" is 49 + 43/60 + 33/3600 ≈ 49.7258.
            Assert.Equal(49 + 43 / 60.0 + 33 / 3600.0, CoordinateConverter.ToDecimalDegrees("49°43'33\"N"), 4);

            received = null;
            // A wrong checksum returns false and raises no event.
            Assert.False(interpreter.Parse(body + "*00"));
            Assert.Null(received);
        }

        [Fact]
        public void TileSystemConvertsBetweenScreenPointsWgs84TilesAndQuadKeys()
        {
            var prague = new Wgs84(14.42f, 50.08f);
            Point point = TileSystem.Wgs84ToScreenPoint(prague, 12);
            Wgs84 back = TileSystem.ScreenPointToWGS84(point.X, point.Y, 12);
            // The round trip at level 12 must agree to two decimal places.
            Assert.Equal(prague.Longitude, back.Longitude, 2);
            Assert.Equal(prague.Latitude, back.Latitude, 2);

            var tile = new MapTile(3, 5, 3);
            long quadKey = TileSystem.ConvertToQuadKey(tile);
            Assert.Equal(103, quadKey);
            // QuadKeyToTile must restore the tile and its level from the key.
            MapTile decoded = TileSystem.QuadKeyToTile(quadKey);
            Assert.Equal(0, tile.CompareTo(decoded));
            Assert.Equal(3, decoded.LevelOfDetail);
            MapTile pragueTile = TileSystem.ScreenPointToTile(point);
            // The level is set to 12, the level of the screen point, before comparing with the key
            // computed from the coordinates.
            pragueTile.LevelOfDetail = 12;
            Assert.Equal(TileSystem.ConvertToQuadKey(pragueTile), TileSystem.ConvertToQuadKey(prague, 12));
            // a key whose first digits are zeros (the top-left quadrant), and one of the deepest level
            foreach (var deep in new[] { new MapTile(1, 0, 3), new MapTile(8388607, 8388607, 23) })
            {
                // Leading zero digits must survive the round trip, and so must level 23, where x
                // and y reach 2^23 − 1 = 8388607.
                MapTile deepBack = TileSystem.QuadKeyToTile(TileSystem.ConvertToQuadKey(deep));
                Assert.Equal(new[] { deep.X, deep.Y, deep.LevelOfDetail }, new[] { deepBack.X, deepBack.Y, deepBack.LevelOfDetail });
            }
            // Level 2 has 4 tiles per row, so x 9 is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => TileSystem.ConvertToQuadKey(new MapTile(9, 0, 2)));
        }

        [Fact]
        public void StyleHelperInterpolatesWidthBetweenZoomFactors()
        {
            // Pairs of zoom:width: 2 at zoom 10, 10 at 14, 12 at 18.
            ZoomFactor[] width = StyleHelper.GetZoomFactor("10:2;14:10;18:12");

            // Below the first zoom the width is 0.
            Assert.Equal(0, StyleHelper.GetWidth(width, 9));
            Assert.Equal(2, StyleHelper.GetWidth(width, 10));
            // Zoom 12 is halfway from 10 to 14, giving 2 + (10 − 2)/2 = 6; zoom 16 is halfway from
            // 14 to 18, giving 10 + 1 = 11.
            Assert.Equal(6, StyleHelper.GetWidth(width, 12));
            Assert.Equal(11, StyleHelper.GetWidth(width, 16));
            Assert.Equal(12, StyleHelper.GetWidth(width, 18));
            // No zoom factors give width 0.
            Assert.Equal(0, StyleHelper.GetWidth(null, 12));
        }

        [Fact]
        public void LineIntersectionCoversCrossingTouchingParallelAndDisjointLines()
        {
            var line = new Line(0, 0, 10, 10);

            Assert.True(line.IsIntersected(new Line(0, 10, 10, 0)));
            // Segments meeting only at an end point count as intersecting, and so does a T where
            // one ends on the other.
            Assert.True(line.IsIntersected(new Line(10, 10, 20, 0)));
            Assert.True(new Line(0, 5, 10, 5).IsIntersected(new Line(5, 5, 5, 20)));
            // Parallel segments that are not collinear do not intersect.
            Assert.False(line.IsIntersected(new Line(1, 0, 11, 10)));
            // (20,0)-(30,5) lies beyond the end of the first segment.
            Assert.False(line.IsIntersected(new Line(20, 0, 30, 5)));
            // A zero-length segment at (3,3) lies on the first segment yet counts as no
            // intersection.
            Assert.False(line.IsIntersected(new Line(3, 3, 3, 3)));
        }
    }
}
