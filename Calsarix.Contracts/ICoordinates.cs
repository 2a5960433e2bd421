/*
 * Contract for a timestamped position tied to a map element, with a read-only Wgs84 form of the
 * same point.
 */
using System;
using Calsarix.Contracts.Communication;
using Calsarix.Library;
using Calsarix.Library.Navigation;

namespace Calsarix.Contracts
{
    public interface ICoordinates
    {
        long Id { get; set; }

        float Latitude { get; set; }

        float Longitude { get; set; }

        DateTime Time { get; set; }

        MapElement Element { get; set; }

        Wgs84 Wgs84 { get; }
    }
}
