/*
 * Holds an integer-valued tag keyed by a string, plus a minimal zoom level, all filled by the
 * constructor.
 */
namespace Calsarix.Osm
{
/// <remarks/>
class NumericalTag : Tag<int>
{
   public byte MinimalZoomLevel
   {
      get { return this.minimalZoomLevel; }
      set { this.minimalZoomLevel = value; }
   }

   private byte minimalZoomLevel;

   public NumericalTag(string key, int value, byte zoomLevel)
   {
      this.Key = key;
      this.Value = value;
      this.MinimalZoomLevel = zoomLevel;
   }
}
}
