/*
 * Mutable value type holding two double coordinates. It converts implicitly to and from a
 * two-element double array, and equality compares both coordinates exactly.
 */
namespace Calsarix.Library.Geometry
{
  /// <summary>
  /// Represents a single point with two coordinates.
  /// </summary>
  public struct Point
  {
    // Fields
    private double x;
    private double y;

    // Properties
    public double X
    {
      get { return x; }
      set { x = value; }
    }

    public double Y
    {
      get { return y; }
      set { y = value; }
    }

    public Point(double x, double y)
    {
      this.x = x;
      this.y = y;
    }
    
    public static implicit operator double[] (Point point)
    {
      return new[] { point.X, point.Y };
    }

    /// <summary>
    /// Reads only elements 0 and 1, so any further elements are ignored. An array shorter than two
    /// elements throws.
    /// </summary>
    public static implicit operator Point(double[] pointXY)
    {
      return new Point(pointXY[0], pointXY[1]);
    }

    // Methods
    public static bool operator == (Point p1, Point p2)
    {
      // Exact floating-point comparison, so NaN coordinates never compare equal.
      return p1.X == p2.X && p1.Y == p2.Y;
    }

    public static bool operator != (Point p1, Point p2)
    {
      return !(p1 == p2);
    }

    public override bool Equals(object o)
    {
      return o is Point && this == (Point)o;
    }

    public override int GetHashCode()
    {
      // The hash comes from the product of the coordinates, so swapped coordinates collide: (2,3)
      // and (3,2) both give 600000.
      return (int) (X * Y * 100000);
    }

    public override string ToString()
    {
      return string.Format("Point: {0:0.00}; {1:0.00}", X, Y);
    }
  }
}
