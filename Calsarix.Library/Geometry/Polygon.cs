using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calsarix.Library.Geometry
{
  /// <summary>
  /// Represents a closed area defined by its vertices.
  /// </summary>
  public struct Polygon : IEnumerable<Point>
  {
    /// <summary>
    /// A copy of the struct shares this array, so setting a point through one copy changes the
    /// others. In a default Polygon this is null.
    /// </summary>
    private Point[] points;

    public Polygon(Point[] points)
    {
      this.points = points;
    }

    /// <summary>
    /// Convert from a list of coordinate pairs.
    /// </summary>
    /// <param name="points">Points to convert.</param>
    public Polygon(List<double[]> points)
    {
      this.points = new Point[points.Count];

      for (int i = 0; i < points.Count; i++)
      {
        this.points[i] =  points[i];
      }
    }

    /// <summary>
    /// Axis-aligned box around all vertices. For example, (1,2) and (4,6) give x 1, y 2, width 3,
    /// height 4. An empty array makes Min throw.
    /// </summary>
    public Rect Bounds
    {
      get
      {
        var minX = points.Min(p => p.X);
        var maxX = points.Max(p => p.X);
        var minY = points.Min(p => p.Y);
        var maxY = points.Max(p => p.Y);

        return new Rect(minX, minY, maxX - minX, maxY - minY);
      }
    }

    /// <summary>
    /// Conversion to a geometry format
    /// </summary>
    public Point[] Points
    {
      get { return points; }
    }

    /// <summary>
    /// Gets the number of points of the polygon.
    /// </summary>
    /// <returns>The number of points of the polygon</returns>
    public int Length
    {
      get
      {
        return points.Length;
      }
    }

    public Point this[int index]
    {
      get
      {
        return points[index];
      }

      set
      {
        points[index] = value;
      }
    }

    /// <summary>
    /// Both conversions pass the same array through, with no copy.
    /// </summary>
    public static implicit operator Point[] (Polygon polygon)
    {
      return polygon.points;
    }

    public static implicit operator Polygon (Point[] points)
    {
      return new Polygon(points);
    }

    IEnumerator<Point> IEnumerable<Point>.GetEnumerator()
    {
      return ((IEnumerable<Point>)points).GetEnumerator();
    }

    public IEnumerator GetEnumerator()
    {
      return points.GetEnumerator();
    }

  }
}
