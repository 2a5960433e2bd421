using System;

namespace Calsarix.Osm
{
    /// <summary>
    /// File header metadata located at the beginning of an OSMBin (*.osmbin) file
    /// </summary>
    public class OsmbHeader
    {
        #region Constructors
        /// <summary>
        /// Leaves every property at its default of zero until set.
        /// </summary>
        public OsmbHeader() { }
        #endregion

        #region Properties

        /// <summary>
        /// Version of OSMBin file format
        /// </summary>
        public float OsmbVersion { get; set; }
        
        #region Map area

        /// <summary>
        /// Together the four bounds give the map area's opposite corners: minimum and maximum
        /// latitude and longitude.
        /// </summary>
        public float MinLatitude { get; set; }
            
        public float MinLongitude { get; set; }
        
        public float MaxLatitude { get; set; }
        
        public float MaxLongitude { get; set; }
        #endregion

        /// <summary>
        /// Number of each primitive kind in the file.
        /// </summary>
        public int NodeCount { get; set; }

        public int WayCount { get; set; }

        public int RelationCount { get; set; }
        #endregion
    }
}
