/*
 * Mutable width and height pair of doubles. It has no validation, so zero or negative sizes are
 * stored as given.
 */
namespace Calsarix.Library
{
  public struct Size
  {
    private double width;
    private double height;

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

    public Size(double width, double height)
    {
      this.width = width;
      this.height = height;
    }
  }
}
