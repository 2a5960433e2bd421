using Calsarix.Library.Navigation;

namespace Calsarix.Osm
{
    /// <summary>
    /// An individual point in OpenStreetMap
    /// </summary>
    public class OsmNode : OsmPrimitive
    {
        #region Properties

        /// <summary>
        /// Position of this node in WGS 84 coordinates.
        /// </summary>
        public Wgs84 Coordinates { get; set; }
        #endregion
    }
}
