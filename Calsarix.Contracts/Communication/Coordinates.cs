/*
 * Serializable data-contract record of a map element's position at a given time, which also
 * exposes the stored latitude and longitude as a Wgs84 value.
 */
using System;
using System.Runtime.Serialization;
using Calsarix.Library;
using Calsarix.Library.Navigation;

namespace Calsarix.Contracts.Communication
{
    [DataContract]
    public class Coordinates : ICoordinates
    {
        [DataMember]
        public virtual long Id { get; set; }
        
        [DataMember]
        public virtual float Latitude { get; set; }
        
        [DataMember]
        public virtual float Longitude { get; set; }

        [DataMember]
        public virtual DateTime Time { get; set; }

        [DataMember]
        public virtual MapElement Element { get; set; }

        /// <summary>
        /// This is not a data member, so it is never serialized. Each read builds a new Wgs84,
        /// passing Longitude first and Latitude second.
        /// </summary>
        public virtual Wgs84 Wgs84
        {
            get
            {
                return new Wgs84(Longitude, Latitude);
            }
        }
    }
}
