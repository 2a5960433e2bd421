/*
 * Event data for a change of map view, giving the zoom level and the projection rectangle both
 * before and after the change; all four values are set once in the constructor, because every
 * setter is private.
 */
using Calsarix.Library.Geometry;
using System;

namespace Calsarix.Library
{
    public class MapEventArgs : EventArgs
    {
        /// <summary>
        /// Byte and byte name the same type, so these fields match their properties.
        /// </summary>
        private Byte oldZoomLevel;
        public byte OldZoomLevel
        {
            get { return this.oldZoomLevel; }
            private set { this.oldZoomLevel = value; }
        }

        private Rect oldProjectionArea;
        public Rect OldProjectionArea
        {
            get { return this.oldProjectionArea; }
            private set { this.oldProjectionArea = value; }
        }

        private Byte newZoomLevel;
        public byte NewZoomLevel
        {
            get { return this.newZoomLevel; }
            private set { this.newZoomLevel = value; }
        }

        private Rect newProjectionArea;
        public Rect NewProjectionArea
        {
            get { return this.newProjectionArea; }
            private set { this.newProjectionArea = value; }
        }

        /// <summary>
        /// The arguments list the two zoom levels first and then the two areas; each pair shares
        /// one type, so passing old and new in the wrong order would still compile.
        /// </summary>
        public MapEventArgs(Byte oldZoomLevel, Byte newZoomLevel, Rect oldProjectionArea, Rect newProjectionArea)
        {
            this.OldZoomLevel = oldZoomLevel;
            this.NewZoomLevel = newZoomLevel;

            this.OldProjectionArea = oldProjectionArea;
            this.NewProjectionArea = newProjectionArea;
        }
    }
}
