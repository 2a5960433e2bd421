/*
 * Draws a map scale bar onto a Graphics surface. Draw converts one segment's length in meters into
 * pixels using the ground resolution at the map center's latitude and zoom level. drawBar then
 * paints a dark background line with a white dashed line over it, and drawLabels writes the
 * distance at each segment start plus a unit at the end. Both helpers measure from the bottom of
 * the clip bounds, so the bar stays a fixed distance above the bottom edge however tall the
 * surface is.
 */
using System.Drawing;
using Calsarix.Library.Navigation;

namespace Calsarix.Core.Controls
{
    public static class MapResolutionBar
    {
        #region Constants

        // Bar draw constants
        private const int lineThickness = 2;
        /// <summary>
        /// Number of segments in the bar; it also sets how many numeric labels are drawn.
        /// </summary>
        private const int segmentCount = 4;
        /// <summary>
        /// Pixels between the bottom of the clip bounds and the bar's line.
        /// </summary>
        private const int bottomOffset = 20;
        /// <summary>
        /// Pixels from the left edge to the start of the bar.
        /// </summary>
        private const int leftOffset = 15;

        /* http://wiki.openstreetmap.org/wiki/Zoom_levels
         * Meters / pixel for different Zoom Levels
         * 
         * Zoom     Level Meters
         * 0        156,412
         * 1        78,206
         * 2        39,103
         * 3        19,551
         * 4        9,776
         * 5        4,888
         * 6        2,444
         * 7        1,222
         * 8        610.984
         * 9        305.492
         * 10       152.746
         * 11       76.373
         * 12       38.187
         * 13       19.093
         * 14       9.547
         * 15       4.773
         * 16       2.387
         * 17       1.193
         * 18       0.596
         */
        private static readonly int[] segmentSizesInMeters = new int[] {
            2000000, 1000000, 500000, 300000, 150000, 70000, 32000, 16000,
            8000, 4000, 2000, 1000, 600, 300, 150, 100, 50, 25, 10
        };

        #endregion

        #region Methods

        public static void Draw(Graphics graphics, float centerLatitude, byte zoomLevel)
        {
            // NOTE: Returns received is in meters/pixel while segment size is in meters
            double metersPerPixel = TileSystem.GetGroundResolution(centerLatitude, zoomLevel);
            // The table is indexed by zoomLevel - 1, so only zoom levels 1 through 19 have an
            // entry. For example, a 1000 m entry at 2 m/pixel gives a 500 pixel segment and a 2000
            // pixel bar.
            float segmentSize = segmentSizesInMeters[zoomLevel - 1] / (float)metersPerPixel;
            float totalLength = segmentSize * segmentCount;

            drawBar(graphics, totalLength, segmentSize);
            drawLabels(graphics, zoomLevel, segmentSize);
        }

        private static void drawBar(Graphics graphics, float scaleLineLength, float segmentSize)
        {
            // Y position of the bar, taken from the clip bounds height so that the bar follows the
            // bottom of the area being painted.
            float mapHeight = graphics.ClipBounds.Height - bottomOffset;

            using (SolidBrush backgroundBrush = new SolidBrush(Color.FromArgb(46, 46, 46)))
            using (Pen backgroundPen = new Pen(backgroundBrush))
            {
                // Draw background line
                backgroundPen.Width = lineThickness * 2;
                // The background pen is twice as thick and reaches 1 pixel past each end, so it
                // frames the white line and fills the gaps in its dashes.
                graphics.DrawLine(backgroundPen, leftOffset - 1, mapHeight,
                    leftOffset + scaleLineLength + 1, mapHeight);
            }

            using (Pen pen = new Pen(Brushes.White))
            {
                pen.Width = lineThickness;
                // GDI+ scales dash pattern lengths by the pen width. At width 2, segmentSize / 2
                // gives a dash and a gap that are each segmentSize pixels long, so white and dark
                // alternate once per segment.
                pen.DashPattern = new float[] { segmentSize / 2, segmentSize / 2 };
                // Draw scale line
                graphics.DrawLine(pen, leftOffset, mapHeight,
                    leftOffset + scaleLineLength, mapHeight);
            }
        }

        private static void drawLabels(Graphics graphics, byte zoomLevel, float segmentSize)
        {
            // Labels sit 14 pixels above the bar line.
            float labelMapHeight = graphics.ClipBounds.Height - bottomOffset - 14;

            using (Font font = new Font("Arial", 7))
            {
                for (int i = 0; i < segmentCount; i++)
                {
                    // Label i marks the start of segment i, shifted 2 pixels left.
                    float xOffset = leftOffset + (segmentSize * i) - 2;
                    // With a 1000 m segment the raw labels are 0, 1000, 2000 and 3000, which the
                    // next check turns into 0, 1, 2 and 3 km.
                    double numericLabel = i * segmentSizesInMeters[zoomLevel - 1];

                    if (segmentSizesInMeters[zoomLevel - 1] >= 1000)
                        numericLabel /= 1000;

                    graphics.DrawString(numericLabel.ToString(), font, Brushes.Black, 
                        xOffset, labelMapHeight);
                }

                string unitLabel = segmentSizesInMeters[zoomLevel - 1] >= 1000 ? "km" : "m";
                // The unit goes at the far end of the bar, 8 pixels to the left of it, in place of
                // a final number.
                float unitPosition = leftOffset + (segmentSize * segmentCount) - 8;
                graphics.DrawString(unitLabel, font, Brushes.Black, 
                    unitPosition, labelMapHeight); 
            }
        }
        
        #endregion
    }
}
