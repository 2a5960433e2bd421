/*
 * Event data carrying one Wgs84 position for a map mouse event, set only through the constructor.
 */
using Calsarix.Library.Navigation;
using System;

namespace Calsarix.Library
{
    public class MapMouseEventArgs : EventArgs
    {
        private Wgs84 position;
        public Wgs84 Position
        {
            get { return this.position; }
            private set { this.position = value; }
        }

        public MapMouseEventArgs(Wgs84 position)
        {
            this.Position = position;
        }
    }
}
