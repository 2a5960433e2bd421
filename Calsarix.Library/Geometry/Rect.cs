/*
 * An axis-aligned rectangle stored as left, top, width and height. Right and Bottom are worked out
 * from these, so changing Left, Top, Width or Height moves the matching far edge with it.
 */
namespace Calsarix.Library.Geometry
{
    public struct Rect
    {
        private double left;
        private double top;
        private double width;
        private double height;

        public Rect(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

        public double Left
        {
            get { return left; }
            set { left = value; }
        }
        public double Right
        {
            // Example: left 10 and width 5 give Right 15. Nothing keeps width non-negative, so a
            // negative width puts Right to the left of Left.
            get { return left + width; }
        }
        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        public double Bottom
        {
            get { return top + height; }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public Point TopLeft
        {
            get { return new Point(this.Left, this.Top); }
            // Only Left and Top change, so the rectangle moves without resizing, and Right and
            // Bottom shift by the same amount.
            set { this.Left = value.X; this.Top = value.Y; }
        }
        /// <summary>
        /// Check if point x, y is inside area
        /// </summary>
        public bool IsPointInside(double x, double y)
        {
            // Edges count as inside: with Left 0 and Width 10, x = 10 passes. If Width or Height
            // is negative, Right < Left or Bottom < Top, and no point can pass.
            return x >= this.Left && x <= this.Right && y >= this.Top && y <= this.Bottom;            
        }
    }
}
