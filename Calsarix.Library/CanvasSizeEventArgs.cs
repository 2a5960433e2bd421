/*
 * Event data holding a size after and before a change; both values are fixed when the object is
 * built, because the setters are private.
 */
using System;

namespace Calsarix.Library
{
    public class CanvasSizeEventArgs : EventArgs
    {
        private Size currentSize;
        public Size CurrentSize
        {
            get { return this.currentSize; }
            private set { this.currentSize = value; }
        }

        private Size previousSize;
        public Size PreviousSize
        {
            get { return this.previousSize; }
            private set { this.previousSize = value; }
        }

        /// <summary>
        /// The current size comes first and the previous size second, and both arguments have the
        /// same type, so swapping them would still compile.
        /// </summary>
        public CanvasSizeEventArgs(Size currentSize, Size previousSize)
        {
            this.CurrentSize = currentSize;
            this.PreviousSize = previousSize;
        }
    }
}
