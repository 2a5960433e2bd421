namespace Calsarix.Core.Render
{
    #region Using
    using Calsarix.Contracts;
    using Calsarix.Core.Controls;
    using Calsarix.Library.Style;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Calsarix.Library.Geometry;
    using Calsarix.Library.Navigation;
    #endregion

    class DynamicRenderer
    {
        #region Properties
        /// <summary>
        /// Registraded dynamic map elements to render
        /// </summary>
        public Dictionary<int, IDynamicMapObject> Items { get; private set; } 
        #endregion

        #region Fields
        MapControl map;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="map">Parent control</param>
        public DynamicRenderer(MapControl map)
        {
            this.map = map;
            this.Items = new Dictionary<int, IDynamicMapObject>();
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Refresh and draw all dynamic objects
        /// </summary>
        /// <param name="graphics">Object which draw</param>
        public void Refresh(Graphics graphics)
        {
            // The caller's smoothing mode is restored afterwards so other drawing on this Graphics
            // is unaffected.
            SmoothingMode currentSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var item in Items)
                item.Value.Draw(graphics, convertToPoint);
            graphics.SmoothingMode = currentSmoothingMode;
        }
        /// <summary>
        /// Add item to item collection
        /// </summary>
        /// <param name="dynamicObject">Dynamic object</param>
        public void AddObject(IDynamicMapObject dynamicObject)
        {
            // A duplicate Id makes Dictionary.Add throw ArgumentException. The add and the repaint
            // run together through InvokeIfRequired.
            map.InvokeIfRequired(m => { Items.Add(dynamicObject.Id, dynamicObject); m.Invalidate(); });
        }
        /// <summary>
        /// Update object on map
        /// </summary>
        /// <param name="dynamicObject">Dynamic object to update</param>
        public void UpdateObject(IDynamicMapObject dynamicObject)
        {
            // Objects whose Id is not registered are ignored rather than added.
            if (Items.ContainsKey(dynamicObject.Id))
            {
                Items[dynamicObject.Id] = dynamicObject;
                map.InvokeIfRequired(m => { m.Invalidate(); });
            }
        }
        /// <summary>
        /// Remove item
        /// </summary>
        /// <param name="id">Id of object to remove</param>
        public void RemoveObject(int id)
        {
            // No invalidation happens here, so the removed object stays on screen until the next
            // repaint.
            Items.Remove(id);
        }
        private PointF convertToPoint(Wgs84 coordinates)
        {
            // The world pixel at the current zoom minus the projection area's origin gives
            // coordinates relative to the control.
            Calsarix.Library.Geometry.Point point = TileSystem.Wgs84ToScreenPoint(coordinates, (int)map.ZoomLevel);
            PointF result = new PointF((float)(point.X - map.ProjectionArea.Left), (float)(point.Y - map.ProjectionArea.Top));
            return result;
        } 
        #endregion
    }

}
