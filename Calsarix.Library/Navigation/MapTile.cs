using System;

namespace Calsarix.Library.Navigation
{
  // A Tile is an element in the pyramid of image sets. 
  /// <summary>
  /// A element of the pyramid of image tiles.
  /// </summary>
  public struct MapTile : IComparable<MapTile>
  {
    /// <summary>
    /// Mutable fields in a struct mean a property set on a copy never reaches the stored tile.
    /// </summary>
    private int x, y;
    private byte levelOfDetail;

    public int X
    {
      get { return x; }
      set { x = value; }
    }

    public int Y
    {
      get { return y; }
      set { y = value; }
    }

    public byte LevelOfDetail
    {
      get { return levelOfDetail; }
      set { levelOfDetail = value; }
    }

    // Constructors

    public MapTile(int x, int y)
    {
      // Tiles built from coordinates alone get level of detail 0.
      this.levelOfDetail = 0;
      this.x = x;
      this.y = y;
    }

    public MapTile(int x, int y, byte levelOfDetail)
    {
      this.levelOfDetail = levelOfDetail;
      this.x = x;
      this.y = y;
    }

    public override string ToString()
    {
      return string.Format("Tile: {0}, {1}", X, Y);
    }

    /// <summary>
    /// Orders rows first (Y), then X within a row. Level of detail is ignored, so tiles from
    /// different levels at the same X and Y compare equal.
    /// </summary>
    public int CompareTo(MapTile other)
    {
      if (Y < other.Y) return -1;
      else if (Y > other.Y) return 1;
      else
      {
        if (X < other.X) return -1;
        else if (X > other.X) return 1;
        else return 0;
      }
    }
  }
}
