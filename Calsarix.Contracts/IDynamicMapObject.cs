/*
 * Map element that draws itself onto a Graphics surface, using the supplied converter to turn
 * Wgs84 positions into drawing points.
 */
using System;
using System.Drawing;
using Calsarix.Library;
using Calsarix.Library.Navigation;
using Calsarix.Library.Style;

namespace Calsarix.Contracts
{
    public interface IDynamicMapObject : IMapElement
    {
        float Size { get; }

        StyleSheet Style { get; set; }

        void Draw(
            Graphics graphics,
            Func<Wgs84, PointF> converter
        );
    }
}
