/*
 * Holds the style settings for a symbol: a zoom range, fill and background brushes, a border width
 * per zoom level, a border dash pattern, a stacking order, a symbol type and a size. These are
 * plain settable properties, and the constructor sets only ZIndex.
 */
using System;
using System.Drawing;

namespace Calsarix.Library.Style
{
    public class SymbolTemplate : ITemplate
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

        private SolidBrush backgroundColor;
        public SolidBrush BackgroundColor
        {
            get { return backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Border width is an array of ZoomFactor entries, each pairing one zoom level with a
        /// value.
        /// </summary>
        private ZoomFactor[] borderWidth;
        public ZoomFactor[] BorderWidth
        {
            get { return borderWidth; }
            set { this.borderWidth = value; }
        }
        
        private float[] borderDashes;
        public float[] BorderDashes
        {
            get { return this.borderDashes; }
            set { this.borderDashes = value; }
        }

        private sbyte zIndex;
        public sbyte ZIndex
        {
            get { return zIndex; }
            set { this.zIndex = value; }
        }

        private SymbolType type;
        public SymbolType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Size is one float for every zoom level, unlike BorderWidth, which changes with zoom
        /// level through its ZoomFactor entries.
        /// </summary>
        private float size;
        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        public SymbolTemplate()
            :base()
        {
            // Size stays 0 and the brushes and arrays stay null until they are assigned.
            this.ZIndex = 0;
        }

    }
}
