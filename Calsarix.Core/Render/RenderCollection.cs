/*
 * Collects geometry to draw, each entry tagged with a short layer key meant for draw ordering;
 * RenderCollectionComparer compares only these keys. Areas get keys from 1000, ways from 3000,
 * nodes 4000, and unstyled items 3000. Styled items whose target is none of way, node or area are
 * not added.
 */
namespace Calsarix.Core.Render
{
    using System.Collections.Generic;
    using Library.Navigation;
    using Library.Style;

    internal class RenderCollection : List<KeyValuePair<short, RenderPair>>
    {
        private const short BackgroundLayer = 1000;
        private const short AuxiliaryBackgroundLayer = 2000;
        private const short InfrastructureLayer = 3000;
        private const short LabelLayer = 4000;
        private const short ServiceLayer = 5000;

        public void Add(uint id, List<Wgs84> points)
        {
            Add(id, points, null);
        }

        public void Add(uint id, List<Wgs84> points, StyleSheet style)
        {
            Add(id, points, style, string.Empty);
        }

        public void Add(
            uint id, List<Wgs84> points, StyleSheet style, string text)
        {
            short layerId = 0;

            RenderPair renderPair = new RenderPair(points, style, false, text);
      
            if (style == null)
            {
                layerId = InfrastructureLayer;
                this.addToCollection(layerId, renderPair);
      
                return;
            }
      
            // Example way with ZIndex 0 and Priority 2: the casing entry is added at 3000 + 400 =
            // 3400 and the line at 3400 + 3 = 3403, so the casing sorts before its line. An area
            // with ZIndex −1 gets 1000 + 300 = 1300.
            switch (style.Target)
            {
                case MapElement.Way:
                    layerId = InfrastructureLayer;
                    layerId += this.getLevel(style.PolylineTemplate.ZIndex);
              
                    // A cased way yields two entries over the same points: a casing pass flagged
                    // true and the normal pass.
                    if (style.PolylineTemplate.Casing != null)
                    {
                        this.addToCollection(
                            layerId,
                            new RenderPair(points, style, true, text));
                    }

                    layerId += this.getPriority(style.PolylineTemplate.Priority);
                    this.addToCollection(layerId, renderPair);
                    break;
                case MapElement.Node:
                    layerId = LabelLayer;
                    this.addToCollection(layerId, renderPair);
                    break;
                case MapElement.Area:
                    layerId = BackgroundLayer;
                    layerId += this.getLevel(style.PolygonTemplate.ZIndex);
                    this.addToCollection(layerId, renderPair);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the List indexer so callers receive the RenderPair without its layer key.
        /// </summary>
        public new RenderPair this[int index]
        {
            get { return base[index].Value; }
        }

        /// <summary>
        /// Shifts by 4 so that ZIndex −4 maps to 0, 0 to 400 and 4 to 800, keeping levels 100
        /// apart.
        /// </summary>
        private short getLevel(sbyte zIndex)
        {
            return (short)((zIndex + 4) * 100);
        }

        private short getPriority(sbyte priority)
        {
            // Adds 1, so priority 0 still lifts the line one key above its casing.
            return (short)(priority + 1);
        }

        private void addToCollection(short layerId, RenderPair renderPair)
        {
            this.Add(new KeyValuePair<short, RenderPair>(layerId, renderPair));
        }
    }
}
