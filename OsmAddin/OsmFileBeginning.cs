using System;
using System.Linq;

namespace Calsarix.Osm
{
    /// <summary>
    /// Points to beginning of this file part in an OSMBin (*.osmbin) file (not an index number)
    /// </summary>
    /// <remarks>
    /// EndOfFile value is not informational, but padding, so always read the correct number of allowed bytes from file
    /// </remarks>
    public enum FileBeginning
    {
        /// <summary>
        /// Header is 0, so a default-initialized FileBeginning is Header.
        /// </summary>
        Header = 0,
        Index = 1,
        Data = 2,
        EndOfFile = 3
    }
}
