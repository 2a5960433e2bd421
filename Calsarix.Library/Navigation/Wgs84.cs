using System;

namespace Calsarix.Library.Navigation
{
    /// <summary>
    /// Stored and constructed longitude first, while ToString prints latitude first.
    /// </summary>
    public struct Wgs84
    {
        private float longitude;
        public float Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        private float latitude;
        public float Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public Wgs84(float longitude, float latitude)
        {
            this.longitude = longitude;
            this.latitude = latitude;
        }

        public override string ToString()
        {
            return string.Format("Lat: {1:0.00000}; Lon: {0:0.00000}", this.longitude, this.latitude);
        }
        /// <summary>
        /// Both longitude and latitude
        /// </summary>
        public static bool operator == (Wgs84 x, Wgs84 y)
        {
            return x.Longitude == y.Longitude && x.Latitude == y.Latitude;
        }

        public static bool operator != (Wgs84 x, Wgs84 y)
        {
            return !(x == y);
        }

        public override bool Equals(object o)
        {
            return o is Wgs84 && this == (Wgs84)o;
        }

        /// <summary>
        /// Equal values always hash alike; any coordinate of 0 gives a hash of 0.
        /// </summary>
        public override int GetHashCode()
        {
            //Convert to Int to get rid of repeat integer parts, then multiple until integer part appear
            return (int)(Latitude * Longitude * 1000000);
        }
        /// <summary>
        /// At least longitude and latitude, when on location is greater than other y, it also means that outside of the bound of ohter y if ALL(!) parameters are greater than y
        /// </summary>
        public static bool operator > (Wgs84 x, Wgs84 y)
        {
            // True only when both coordinates are greater, so points like (1, 5) and (2, 3) are
            // neither greater, less nor equal.
            return x.Longitude > y.Longitude && x.Latitude > y.Latitude;
        }
        public static bool operator < (Wgs84 x, Wgs84 y)
        {
            return x.Longitude < y.Longitude && x.Latitude < y.Latitude;
        }

        public static bool operator <=(Wgs84 x, Wgs84 y)
        {
            // Not the negation of >: (1, 1) against (1, 2) is neither < nor ==, so <= is false.
            return x < y || x == y;
        }

        public static bool operator >= (Wgs84 x, Wgs84 y)
        {
            return x > y || x == y;
        }
    }
}
