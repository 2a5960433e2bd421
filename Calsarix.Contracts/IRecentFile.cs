/*
 * Record of a recently opened file: its name, format, last open time, and last coordinates and
 * zoom level.
 */
using System;
using Calsarix.Library.Navigation;

namespace Calsarix.Contracts
{
    public interface IRecentFile
    {
        DateTime LastOpen { get; set; }

        String FileName { get; set; }

        String Format { get; set; }

        Wgs84 LastCoordinates { get; set; }

        byte LastZoomLevel { get; set; }
    }
}
