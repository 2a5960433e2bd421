/*
 * Declares three conversion stages: parsing XML, creating the index, saving.
 */
using System;

namespace Calsarix.Osm.Converter
{
    public enum ConvertStatus
    {
        ParsingXml,
        CreatingIndex,
        Saving
    }
}
