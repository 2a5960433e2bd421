/*
 * Holds the style settings for a polyline: a zoom range, fill and border brushes, a width and a
 * casing that each vary with zoom level, a dash pattern, a stacking order and a priority. The
 * constructor sets only ZIndex and Priority.
 */
using System;
using System.Drawing;

namespace Calsarix.Library.Style
{
    public class PolylineTemplate : ITemplate
    {
        private Byte minZoom;
        public Byte MinZoom
        {
            get { return minZoom; }
            set { this.minZoom = value; }
        }

        private Byte maxZoom;
        public Byte MaxZoom
        {
            get { return maxZoom; }
            set { this.maxZoom = value; }
        }

        private SolidBrush fillColor;
        public SolidBrush Color
        {
            get { return fillColor; }
            set { this.fillColor = value; }
        }

        private SolidBrush borderColor;
        public SolidBrush BorderColor
        {
            get { return borderColor; }
            set { this.borderColor = value; }
        }

        private ZoomFactor[] width;
        public ZoomFactor[] Width
        {
            get { return width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Casing uses the same per-zoom ZoomFactor form as Width, so both can change from one zoom
        /// level to the next.
        /// </summary>
        private ZoomFactor[] casing;
        public ZoomFactor[] Casing
        {
            get { return casing; }
            set { this.casing = value; }
        }


        private float[] dashes;
        public float[] Dashes
        {
            get { return dashes; }
            set { this.dashes = value; }
        }

        private sbyte zIndex;
        public sbyte ZIndex
        {
            get { return zIndex; }
            set { this.zIndex = value; }
        }

        private sbyte priority;
        public sbyte Priority
        {
            get { return priority; }
            set { this.priority = value; }
        }

        public PolylineTemplate()
            : base()
        {
            this.ZIndex = 0;
            // Priority starts at 1 while ZIndex starts at 0. Both are sbyte, so each can hold
            // values from -128 to 127.
            this.Priority = 1;
        }
    }
}
