using System;

namespace Calsarix.Osm.Converter
{
    /// <summary>
    /// default(ConvertStatus) is ParsingXml, since it holds the zero value.
    /// </summary>
    public enum ConvertStatus
    {
        //The process of parsing file in the XML format
        ParsingXml,
        //The process of creation of the index for each object
        CreatingIndex,
        Saving
    }
}
