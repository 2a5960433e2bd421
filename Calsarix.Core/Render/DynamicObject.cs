/*
 * Map marker whose shape, color and size come from its style's symbol template. Draw turns the
 * WGS84 position into a screen point with the function the caller passes in, outlines the symbol
 * there with a 2 pixel pen, and writes the comment next to it.
 */
using System;
using System.Drawing;
using Calsarix.Contracts;
using Calsarix.Library;
using Calsarix.Library.Style;
using Calsarix.Library.Navigation;

namespace Calsarix.Core.Render
{
    class DynamicObject : IDynamicMapObject
    {
        #region IDynamicMapObject implementation

        public int Id { get; set; }
        public float Size { get; set; }
        public StyleSheet Style { get; set; }
        public Wgs84 Position { get; set; }
        public MapElementType Type { get; set; }
        public string Info { get; set; }
        public string Comment { get; set; }

        #endregion

        public DynamicObject(int id, Wgs84 position, StyleSheet style)
        {
            this.Id = id;
            this.Style = style;
            this.Position = position;
            // Size is read from the template only here, so later changes to the template's size do
            // not change this object; only the Size property sets the drawn size.
            this.Size = Style.SymbolTemplate.Size;
        }
        
        public void Draw(Graphics graphics, Func<Wgs84, PointF> convertToPoint)
        {
            SymbolType type = Style.SymbolTemplate.Type;
            PointF center = convertToPoint(Position);
            // If the factory returns null for a symbol type, a circle of diameter Size centered on
            // the point is drawn instead of a polygon.
            PointF[] points = Library.Style.SymbolFactory.Create(type, center, Size);

            using (Pen pen = new Pen(Style.SymbolTemplate.Color, 2))
            {
                if (points == null)
                    graphics.DrawEllipse(pen, center.X - (Size / 2), center.Y - (Size / 2), Size, Size);  
                else
                    graphics.DrawPolygon(pen, points);
            }

            using (Font font = new Font("Segoe UI", 8))
            {
                // The comment text starts 6 pixels right of and 6 pixels below the symbol's
                // center.
                graphics.DrawString(
                    Comment, font, Brushes.MediumBlue,
                    center.X + 6, center.Y + 6);
            }
        }
    }
}
