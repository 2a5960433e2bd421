namespace Calsarix.Library
{
    /// <summary>
    /// Structure for a Wgs84 coordinate.
    /// </summary>
    public struct Wgs84
    {
        /// <summary>
        /// Longtitude
        /// </summary>
        private float longtitude;

        public float Longtitude
        {
            get { return longtitude; }
            set { longtitude = value; }
        }

        /// <summary>
        /// Latitude
        /// </summary>
        private float latitude;

        public float Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        /// <summary>
        /// Initializes a new instance of the Wgs84 struct.
        /// </summary>
        /// <param name="longtitude">Longtitude in Wgs84 coordinate.</param>
        /// <param name="latitude">Latitude in Wgs84 coordinate.</param>
        public Wgs84(float longtitude, float latitude)
        {
            this.longtitude = longtitude;
            this.latitude = latitude;
        }

        /// <summary>
        /// Overrides method ToString.
        /// </summary>
        /// <returns>Coordinates</returns>
        public override string ToString()
        {
            // The arguments are passed longitude first, but the format indices print latitude
            // first, with five decimals.
            return string.Format("Lat: {1:0.00000}; Lon: {0:0.00000}", longtitude, latitude);
        }

        #region Equal operators

        /// <summary>
        /// Equality operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x and y are eqaul, otherwise False</returns>
        public static bool operator ==(Wgs84 x, Wgs84 y)
        {
            // This is an exact float comparison, so values that differ only in the last bit are
            // unequal.
            return (x.Longtitude == y.Longtitude && x.Latitude == y.Latitude);
        }

        /// <summary>
        /// Non equality operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x is not eqaul to y, otherwise</returns>
        public static bool operator !=(Wgs84 x, Wgs84 y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Override for method equal.
        /// </summary>
        /// <param name="o">Object o</param>
        /// <returns>x == object</returns>
        public override bool Equals(object o)
        {
            // Only a boxed Wgs84 can match; null or any other type gives false.
            return o is Wgs84 && this == (Wgs84)o;
        }

        /// <summary>
        /// Generate hash code.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // Equal coordinates give equal products, so this agrees with ==. Swapped pairs such as
            // (1,2) and (2,1) share a hash.
            return (int)(Latitude * Longtitude * 1000000);
        }

        #endregion

        #region Greater and less operators

        /// <summary>
        /// Greater operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x is greater then y, otherwise</returns>
        public static bool operator >(Wgs84 x, Wgs84 y)
        {
            // Both coordinates must be larger, so this is not a total order. For example (1,2) and
            // (2,1) are neither greater, less nor equal.
            return (x.Longtitude > y.Longtitude && x.Latitude > y.Latitude);
        }

        /// <summary>
        /// Less operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x is less then y, otherwise</returns>
        public static bool operator <(Wgs84 x, Wgs84 y)
        {
            // Like >, this holds only when both coordinates are smaller.
            return (x.Longtitude < y.Longtitude && x.Latitude < y.Latitude);
        }

        /// <summary>
        /// Less or equal operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x is less or equal to y, otherwise</returns>
        public static bool operator <=(Wgs84 x, Wgs84 y)
        {
            // Equal values give true here even though < alone gives false.
            return (x < y || x == y);
        }

        /// <summary>
        /// Greater or equal operator override.
        /// </summary>
        /// <param name="x">First coordinate</param>
        /// <param name="y">Second coordinate</param>
        /// <returns>True if x is greater or equal to y, otherwise</returns>
        public static bool operator >=(Wgs84 x, Wgs84 y)
        {
            return (x > y || x == y);
        }

        #endregion
    }
}
