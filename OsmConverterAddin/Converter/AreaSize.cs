using System;

namespace Calsarix.Osm.Converter
{
    /// <summary>
    /// The only other size is Large; default(AreaSize) is Small, the zero value.
    /// </summary>
    public enum AreaSize
    {
        //The area is a small one: it size is less then 2 tiles
        Small,
        Large
    }
}
