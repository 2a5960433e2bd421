/*
 * A mutable pair linking one zoom level (a byte, 0 to 255) to a double value. The style templates
 * hold it in arrays.
 */
namespace Calsarix.Library.Style
{
    public struct ZoomFactor
    {
        private byte zoomLevel;
        public byte ZoomLevel
        {
            get { return this.zoomLevel; }
            set { this.zoomLevel = value; }
        }

        private double value;
        public double Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
