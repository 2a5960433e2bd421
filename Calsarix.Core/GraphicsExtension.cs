/*
 * Extension methods on Graphics fill or outline rectangles with rounded corners, using either one
 * radius for all corners or a separate radius for each corner. Each public method builds the
 * outline with createPath, passes it to FillPath or DrawPath, and disposes the path once drawing
 * returns.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Calsarix.Core
{
    public static class GraphicsExtension
    {
        public static void FillRoundedRectangle(this Graphics g, Brush brush, int x, int y, int width, int height, int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius)
        {
            using (GraphicsPath path = createPath(x, y, width, height, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius))
            {
                g.FillPath(brush, path);
            }
        }

        public static void FillRoundedRectangle(this Graphics g, Brush brush, int x, int y, int width, int height, int cornerRadius)
        {
            using (GraphicsPath path = createPath(x, y, width, height, cornerRadius, cornerRadius, cornerRadius, cornerRadius))
            {
                g.FillPath(brush, path);
            }
        }

        public static void DrawRoundedRectangle(this Graphics g, Pen pen, int x, int y, int width, int height, int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius)
        {
            using (GraphicsPath path = createPath(x, y, width, height, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius))
            {
                g.DrawPath(pen, path);
            }
        }

        public static void DrawRoundedRectangle(this Graphics g, Pen pen, int x, int y, int width, int height, int cornerRadius)
        {
            using (GraphicsPath path = createPath(x, y, width, height, cornerRadius, cornerRadius, cornerRadius, cornerRadius))
            {
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Builds a closed outline from four quarter arcs, going clockwise from the top-left
        /// corner. GraphicsPath joins each arc to the next with a straight line, and those joins
        /// form the top, right and bottom sides. The caller owns the returned path and must dispose
        /// it.
        /// </summary>
        private static GraphicsPath createPath(int x, int y, int width, int height, int topLeftRadius, int topRightRadius,
                               int bottomRightRadius, int bottomLeftRadius)
        {
            // AddArc takes the size of the ellipse's bounding box, so each radius is doubled into
            // a diameter: a radius of 5 gives a 10 by 10 box.
            topLeftRadius *= 2;
            topRightRadius *= 2;
            bottomRightRadius *= 2;
            bottomLeftRadius *= 2;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(x, y, topLeftRadius, topLeftRadius, 180, 90);
            path.AddArc(x + width - topRightRadius, y, topRightRadius, topRightRadius, 270, 90);
            path.AddArc(x + width - bottomRightRadius, y + height - bottomRightRadius, bottomRightRadius, bottomRightRadius, 0, 90);
            path.AddArc(x, y + height - bottomLeftRadius, bottomLeftRadius, bottomLeftRadius, 90, 90);
            // Draws the left side, from the end of the bottom-left arc back to the start of the
            // top-left arc.
            path.CloseFigure();
            return path;
        }

    }
}
