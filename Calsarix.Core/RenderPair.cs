/*
 * Groups a list of points, a style sheet, a casing flag and a label text for one drawable item.
 * The values are set only by the constructor, and the two-argument form uses no casing and an
 * empty text.
 */
using System.Collections.Generic;
using Calsarix.Library.Style;
using Calsarix.Library.Navigation;

namespace Calsarix.Core
{
    class RenderPair
    {
        #region Properties

        List<Wgs84> points;
        StyleSheet style;
        bool isCasing;
        string text;

        public List<Wgs84> Points { get { return this.points; } }
        public StyleSheet Style { get { return this.style; } }
        public bool IsCasing { get { return this.isCasing; } }
        public string Text { get { return this.text; } }

        #endregion

        public RenderPair(List<Wgs84> points, StyleSheet style)
            : this(points, style, false, string.Empty)
        {

        }

        public RenderPair(List<Wgs84> points, StyleSheet style, bool isCasing, string text)
        {
            // The list reference is stored as given, so the caller and this object share the same
            // list.
            this.points = points;
            this.style = style;
            this.isCasing = isCasing;
            this.text = text;
        }
    }
}
