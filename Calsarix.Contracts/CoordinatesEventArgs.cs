/*
 * Event data carrying a batch of coordinates, plus the matching handler delegate.
 */
using System;

namespace Calsarix.Contracts
{
    public class CoordinatesEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, which stores the array reference as passed.
        /// </summary>
        public ICoordinates[] Coordinates { get; private set; }

        public CoordinatesEventArgs(ICoordinates[] coordinates)
            : base()
        {
            Coordinates = coordinates;
        }
    }

    public delegate void CoordinatesEventHandler(object sender, CoordinatesEventArgs e);
}
