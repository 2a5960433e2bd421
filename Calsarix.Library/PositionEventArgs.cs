/*
 * Event data for one position fix: latitude and longitude as floats and a timestamp. All three are
 * set once in the constructor.
 */
using System;

namespace Calsarix.Library
{
  public class PositionEventArgs : EventArgs
  {
    public float Latitude { get; private set; }
    public float Longitude { get; private set; }
    public DateTime Time { get; private set; }

    public PositionEventArgs(float latitude, float longitude, DateTime time)
    {
      this.Latitude = latitude;
      this.Longitude = longitude;
      this.Time = time;
    }
  }
  
}
