using System;

namespace Calsarix.Library.Geometry
{
    /// <summary>
    /// Mutable value type: copies are independent, so IsIntersected can alter its line2 parameter
    /// without touching the caller's line.
    /// </summary>
    public struct Line
    {
        private Point startPoint;
        private Point endPoint;

        /// <summary>
        /// Create line composed of point A (aX, aY) -> B (bX, bY)
        /// </summary>
        public Line(double aX, double aY, double bX, double bY)
        {
            this.startPoint = new Point(aX, aY);
            this.endPoint = new Point(bX, bY);
        }
        /// <summary>
        /// Create line composed of two point
        /// </summary>
        public Line(Point startPoint, Point endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        public Rect Bounds
        {
            get
            {
                double Left, Right;
                if(this.startPoint.X < this.endPoint.X)
                {
                    Left = this.startPoint.X;
                    Right = this.endPoint.X;
                }
                else
                {
                    Left = this.endPoint.X;
                    Right = this.startPoint.X;
                }

                double Top, Bottom;
                if (this.startPoint.Y < this.endPoint.Y)
                {
                    Top = this.startPoint.Y;
                    Bottom = this.endPoint.Y;
                }
                else
                {
                    Top = this.endPoint.Y;
                    Bottom = this.startPoint.Y;
                }

                // Width and height are never negative whatever the point order: (5,1)-(2,4) gives
                // Left 2, Top 1, width 3, height 3.
                return new Rect(Left, Top, Right - Left, Bottom - Top);

            }
        }

        /// <summary>
        /// Get or Set the first point of the line
        /// </summary>
        public Point StartPoint
        {
            get
            {
                return this.startPoint;
            }
            set
            {
                this.startPoint = value;
            }
        }

        /// <summary>
        /// Get or Set the second point of the line
        /// </summary>
        public Point EndPoint
        {
            get
            {
                return this.endPoint;
            }
            set
            {
                this.endPoint = value;
            }
        }

        /// <summary>
        /// Get or Set first point X whereas second point X is fix
        /// </summary>
        public double X1
        {
            get
            {
                return this.startPoint.X;
            }
            set
            {
                this.startPoint.X = value;
            }
        }
        /// <summary>
        /// Get or Set second point X whereas first point X is fix
        /// </summary>
        public double X2
        {
            get
            {
                return this.endPoint.X;
            }
            set
            {
                this.endPoint.X = value;
            }
        }
        /// <summary>
        /// Get or Set first point Y whereas second point Y is fix
        /// </summary>
        public double Y1
        {
            get
            {
                return this.startPoint.Y;
            }
            set
            {
                this.startPoint.Y = value;
            }
        }
        /// <summary>
        /// Get or Set second point Y whereas first point Y is fix
        /// </summary>
        public double Y2
        {
            get
            {
                return this.endPoint.Y;
            }
            set
            {
                this.endPoint.Y = value;
            }
        }

        /// <summary>
        /// Check if line intersects line2 or vice verca.
        /// </summary>
        public bool IsIntersected(Line line2)
        {
            Point p1 = this.startPoint;
            Point p2 = this.endPoint;

            //A point can never intersect at all
            if ((p1.X == p2.X && p1.Y == p2.Y) || (line2.X1 == line2.X2 && line2.Y1 == line2.Y2))
                return false;
            //Shortcut all line at vertical or horizontal parrlllel at all, it does not need to go further
            else if (doesStartOnHorizontalOrVertical(line2))
                return true;
            else if (p1.X == line2.X1 && p1.Y == line2.Y1 || p2.X == line2.X2 && p2.Y == line2.Y2 || p1.X == line2.X2 && p1.Y == line2.Y2 || p2.X == line2.X1 && p2.Y == line2.Y1)
                return true;

            // Translates both segments so this one starts at the origin; line2 is a copy, so the
            // caller's line stays unchanged.
            p2.X -= p1.X; p2.Y -= p1.Y;
            line2.X1 -= p1.X; line2.Y1 -= p1.Y;
            line2.X2 -= p1.X; line2.Y2 -= p1.Y;

            //Line red euclidean distance from start point to endpoint
            double L = Math.Sqrt(p2.X * p2.X + p2.Y * p2.Y);
            //Normalized x co-ordinate
            double x = p2.X / L;
            //Normalized y co-ordinates
            double y = p2.Y / L;
            //Phase linge red so that it goes along X axis
            double u = line2.X1 * x + line2.Y1 * y;
            // Rotates line2 so this segment lies along +X: X becomes the projection onto the
            // segment and Y the signed distance from it. For (0,0)-(0,2), the point (1,1) becomes
            // (1,-1). An endpoint with Y = 0 counts as the non-negative side, so collinear
            // segments reach this point only when no shared or touching endpoint was found
            // earlier, and then return false.
            line2.Y1 = line2.Y1 * x - line2.X1 * y;
            line2.X1 = u;
            u = line2.X2 * x + line2.Y2 * y;
            line2.Y2 = line2.Y2 * x - line2.X2 * y;
            line2.X2 = u;
            //line red along X axis, but there is one problem:
            //red line2's endpoints can be on both sides of red rotated line
            //or if they are on the same side - then intersection is 
            //outside red line line1. Check red if line red endpoints are on
            //the same side of X axis
            if ((line2.Y1 < 0 && line2.Y2 < 0) || (line2.Y1 >= 0 && line2.Y2 >= 0))
                return false;
            //Find the X coordinate of red point, where line red goes through X axis
            u = line2.X2 + (line2.X1 - line2.X2) * line2.Y2 / (line2.Y2 - line2.Y1);
            //Check if the point is outisde our red line
            if (u < 0 || u > L) return false;
            //Intersection


            return true;
        }

        /// <summary>
        /// Inclusive range test in either limit order: (3, 5, 1) and (3, 1, 5) both return true.
        /// </summary>
        private bool isWithinLimit(double value, double limit1, double limit2)
        {
            double min = limit1;
            double max = limit2;

            if (min > max)
            {
                min = max;
                max = limit1;
            }

            if (value >= min && value <= max)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when an endpoint of one segment lies on the other and that other segment is
        /// vertical or horizontal. A crossing away from the endpoints is left to the rotation test.
        /// </summary>
        private bool doesStartOnHorizontalOrVertical(Line line2)
        {
            Point p1 = this.StartPoint;
            Point p2 = this.EndPoint;

            // The else-if chain stops at the first axis-aligned segment: if this segment is
            // vertical or horizontal, line2's orientation is never examined.
            if (p1.X == p2.X)
            {
                if (p1.X == line2.X2 && this.isWithinLimit(line2.Y2, p1.Y, p2.Y) ||
                    p1.X == line2.X1 && this.isWithinLimit(line2.Y1, p1.Y, p2.Y))
                    return true;
            }
            else if (p1.Y == p2.Y)
            {
                if (p1.Y == line2.Y2 && this.isWithinLimit(line2.X2, p1.X, p2.X) ||
                    p1.Y == line2.Y1 && this.isWithinLimit(line2.X1, p1.X, p2.X))
                    return true;
            }
            else if (line2.X1 == line2.X2)
            {
                if (line2.X1 == p1.X && this.isWithinLimit(p1.Y, line2.Y1, line2.Y2) ||
                    line2.X1 == p2.X && this.isWithinLimit(p2.Y, line2.Y1, line2.Y2))
                    return true;
            }
            else if (line2.Y1 == line2.Y2)
            {
                if (line2.Y1 == p1.Y && this.isWithinLimit(p1.X, line2.X1, line2.X2) ||
                line2.Y1 == p2.Y && this.isWithinLimit(p2.X, line2.X1, line2.X2))
                    return true;
            }

            return false;
        }
    }
}
