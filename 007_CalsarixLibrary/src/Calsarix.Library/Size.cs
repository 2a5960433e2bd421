namespace Calsarix.Library
{
  public struct Size
  {
    private double widht;
    private double height;

    public double Widht
    {
      get { return widht; }
      set { widht = value; }
    }
    
    public double Height
      {
      get { return height; }
      set { height = value; }
    }

    public Size(double widht, double height)
    {
      this.widht = widht;
      this.height = height;
    }
  }
}
