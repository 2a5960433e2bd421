/*
 * Holds a tracked object's recent positions and radio details, and draws it on the map. The
 * Position setter appends to LastPositions, keeps only the newest five, and stamps LastUpdate; the
 * getter returns the newest entry. Draw uses Status, the style's symbol template and a converter
 * supplied by the caller to paint the symbol, a labelled leader line and the trail. Style must be
 * assigned before Draw, because Size reads from it.
 */
using Calsarix.Contracts;
using Calsarix.Library;
using Calsarix.Library.Navigation;
using Calsarix.Library.Style;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Calsarix.Project
{
    public enum MapObjectStatus
    {
        Online,
        Offline,
        Disabled,
        Updated
    }

    public class DynamicMapObject : IDynamicMapObject, IMapElement
    {
        private const int lastPositionCount = 5;

        private MapObjectStatus status = MapObjectStatus.Online;

        public int Id { get; set; }
        public float Size { get { return Style.SymbolTemplate.Size; } }

        public StyleSheet Style { get; set; }
        public LinkedList<Wgs84> LastPositions { get; set; }
        public DateTime LastUpdate { get; set; }

        public MapElementType Type { get; set; }

        public string Info { get; set; }
        public string Callsign { get; set; }
        public string Frequency { get; set; }
        public string UnitCount { get; set; }
        public string Comment { get; set; }
        public MapObjectStatus Status
        {
            get
            {
                // An empty list forces Disabled whatever was stored, so Draw returns before the
                // Position getter, which needs at least one entry, is reached.
                if (LastPositions.Count == 0)
                    return MapObjectStatus.Disabled;

                return status;
            }
            set { status = value; }
        }
        public Wgs84 Position
        {
            // The list runs oldest to newest, so Last is the current position.
            get { return LastPositions.Last.Value; }
            set { setNewPosition(value); }
        }

        public DynamicMapObject()
        {
            LastPositions = new LinkedList<Wgs84>();
        }

        /// <summary>
        /// Style is left unset and the position list empty, so the object reports Disabled until
        /// its first position arrives.
        /// </summary>
        public DynamicMapObject(IMapElement mapObject)
        {
            LastPositions = new LinkedList<Wgs84>();

            this.Id = mapObject.Id;
            this.Comment = mapObject.Comment;
            setInfo(mapObject.Info);
        }

        public DynamicMapObject(int id, Wgs84 position, StyleSheet style)
        {
            this.Id = id;
            LastPositions = new LinkedList<Wgs84>();
            LastPositions.AddFirst(position);
            Style = style;
        }

        public void Draw(Graphics graphics, Func<Wgs84, PointF> convertToPoint)
        {
            if (Status == MapObjectStatus.Disabled)
                return;

            var type = Style.SymbolTemplate.Type;

            var center = convertToPoint(Position);

            var symbol = SymbolFactory.Create(type, center, Size);

            using (Pen pen = new Pen(Brushes.MediumBlue, 2))
            {
                // If the factory gives no polygon, a circle of diameter Size centred on the point
                // is drawn instead.
                if (symbol == null)
                    graphics.DrawEllipse(pen, center.X - Size / 2, center.Y - Size / 2, Size, Size);
                else graphics.DrawPolygon(pen, symbol);
            }

            drawText(graphics, center);
            drawPreviousPositions(graphics, convertToPoint);
        }

        void drawOnline()
        {
            
        }

        void drawLostOffline()
        {
 
        }

        /// <summary>
        /// Offsets are pixels from the symbol centre: a leader line runs from (+6,-6) to (+18,-18),
        /// callsign and frequency stack above it at y -46 and -34, and the unit count sits by its
        /// end at (+24,-21).
        /// </summary>
        void drawText(Graphics graphics, PointF center)
        {
            using (Pen linePen = new Pen(Brushes.MediumBlue, 1))
            using (Font font = new Font("Segoe UI", 8))
            {
                graphics.DrawLine(linePen, center.X + 6, center.Y - 6, center.X + 18, center.Y - 18);
                graphics.DrawString(Callsign, font, Brushes.MediumBlue, center.X + 5, center.Y - 46);
                graphics.DrawString(Frequency, font, Brushes.MediumBlue, center.X + 5, center.Y - 34);
                graphics.DrawString(UnitCount, font, Brushes.MediumBlue, center.X + 24, center.Y - 21);
            }
        }

        /// <summary>
        /// Walks the trail from oldest to newest. Every entry except the last gets a 2.5 pixel dot,
        /// and the last, which is the current position under the symbol, gets a 1.5 pixel dot. With
        /// five entries, indices 0 to 3 are large and index 4 is small.
        /// </summary>
        void drawPreviousPositions(Graphics graphics, Func<Wgs84, PointF> convertToPoint)
        {
            int i = 0;

            foreach (var position in LastPositions)
            {
                var point = convertToPoint(position);

                if(i < LastPositions.Count - 1)
                    graphics.FillEllipse(Brushes.MediumBlue, point.X - 1, point.Y - 1, 2.5f, 2.5f);
                else graphics.FillEllipse(Brushes.MediumBlue, point.X - 0.5f, point.Y - 0.5f, 1.5f, 1.5f);

                i++;
            }
        }

        /// <summary>
        /// Appends first and then trims, so a sixth position briefly makes six entries, the oldest
        /// is removed, and five remain.
        /// </summary>
        void setNewPosition(Wgs84 newPosition)
        {
            LastPositions.AddLast(newPosition);
            LastUpdate = DateTime.Now;
            if (LastPositions.Count > lastPositionCount)
                LastPositions.RemoveFirst();
        }

        /// <summary>
        /// Expects at least three semicolon-separated fields: callsign, frequency and unit count.
        /// Fewer throws IndexOutOfRangeException, and extra fields are ignored.
        /// </summary>
        void setInfo(string infoString)
        {
            var splitted = infoString.Split(new char[] {';'});
            Callsign = splitted[0];
            Frequency = splitted[1];
            UnitCount = splitted[2];

        }
    }
}
