/*
 * Event data holding a zoom level after and before a change, both fixed at construction because
 * the setters are private.
 */
using System;

namespace Calsarix.Library
{
    public class ZoomLevelEventArgs : EventArgs
    {
        private byte currentZoomLevel;
        public byte CurrentZoomLevel
        {
            get { return currentZoomLevel; }
            private set { currentZoomLevel = value; }
        }

        private byte previousZoomLevel;
        public byte PreviousZoomLevel
        {
            get { return previousZoomLevel; }
            private set { previousZoomLevel = value; }
        }

        /// <summary>
        /// The current level comes first and the previous level second; both are bytes, so swapping
        /// them would still compile.
        /// </summary>
        public ZoomLevelEventArgs(byte currentZoomLevel, byte previousZoomLevel)
        {
            this.CurrentZoomLevel = currentZoomLevel;
            this.PreviousZoomLevel = previousZoomLevel;
        }
    }
}
