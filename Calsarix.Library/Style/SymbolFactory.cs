/*
 * Builds the vertex list for a symbol marker. It takes a unit shape, stored as flat x,y pairs
 * around the origin, scales it by size and shifts it to the given center. Shapes without a
 * definition produce null.
 */
using Calsarix.Library;

namespace Calsarix.Library.Style
{
  public static class SymbolFactory
  {
    const float DefaultSize = 8.0f;

    /// <summary>
    /// Coordinates are in units of size and span -0.5 to 0.5, so the square's side equals size.
    /// </summary>
    static readonly float[] squareDefinition = new[] { -0.5f, -0.5f,
                                                        0.5f, -0.5f,
                                                        0.5f,  0.5f,
                                                       -0.5f,  0.5f};
    /// <summary>
    /// Apex at negative y; the base spans the full size in width and 0.8 of it in height.
    /// </summary>
    static readonly float[] triangleDefinition = new[] { 0.0f, -0.4f,
                                                          0.5f,  0.4f,
                                                         -0.5f,  0.4f };
    /// <summary>
    /// The diamond is size tall but only 0.7 of size wide.
    /// </summary>
    static readonly float[] diamondDefinition = new[] {  0.0f, -0.5f,
                                                         0.35f,  0.0f,
                                                         0.0f,  0.5f,
                                                        -0.35f,  0.0f};


    public static System.Drawing.PointF[] Create(SymbolType type, System.Drawing.PointF center)
    {
      return Create(type, center, DefaultSize);
    }

    public static System.Drawing.PointF[] Create(SymbolType type, System.Drawing.PointF center, float size)
    {
      // Circle and any undefined value fall to default and return null, so callers must handle a
      // null result.
      switch (type)
      {
        case SymbolType.Square:
          return createGeometry(squareDefinition, center, size);
        case SymbolType.Triangle:
          return createGeometry(triangleDefinition, center, size);
        case SymbolType.Diamond:
          return createGeometry(diamondDefinition, center, size);
        default:
          return null;
      }
    }

    /// <summary>
    /// Definitions must have an even length. Example: the square at center (10,20) with size 8
    /// gives (6,16), (14,16), (14,24), (6,24).
    /// </summary>
    private static System.Drawing.PointF[] createGeometry(float[] definition, System.Drawing.PointF center, float size)
    {
      System.Drawing.PointF[] geometry = new System.Drawing.PointF[definition.Length / 2];

      for (int i = 0; i < definition.Length; i += 2)
      {
        float x = center.X + definition[i] * size;
        float y = center.Y + definition[i + 1] * size;
        geometry[i / 2] = new System.Drawing.PointF(x, y);
      }

      return geometry;
    }
  }
}
