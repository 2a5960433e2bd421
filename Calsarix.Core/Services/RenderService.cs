/*
 * Gives the rest of the application access to the main map control. Zoom, center, projection area
 * and mouse events are passed straight through to it, and objects are drawn by two renderers built
 * over it. Static objects go to the TileRenderer between RenderOpen and RenderClose, while dynamic
 * objects are held by the DynamicRenderer, keyed by id. On each map Paint the tile buffer is drawn
 * with the map's offsets and scale factor, and dynamic objects are drawn over it. The map's
 * ProjectionAreaChanged event is raised again as this service's own event.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Calsarix.Library;
using Calsarix.Contracts;
using Calsarix.Library.Geometry;
using Calsarix.Library.Style;
using Calsarix.Library.Navigation;
using Calsarix.Core.Controls;
using Calsarix.Core.Render;

namespace Calsarix.Core.Services
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/dd560821(v=vs.110).aspx
    /// http://stackoverflow.com/questions/6616036/how-to-implement-thread-safe-event-publish
    /// </summary>
    [Export(typeof(IRenderService))]
    public class RenderService : IRenderService, IPartImportsSatisfiedNotification
    {
        #region Fields

        private bool isInitialized = false;
        private TileRenderer tileRenderer;
        private DynamicRenderer dynamicRenderer;

        #endregion

        #region Properties

        /// <summary>
        /// The import is declared as IMapControl but stored as MapControl, so the export named
        /// MainMapControl must be a MapControl.
        /// </summary>
        [Import("MainMapControl", typeof(IMapControl))]
        private MapControl map { get; set; }
        public event ProjectionAreaChangedEventHandler ProjectionAreaChanged;
        public event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown
        {
            // The mouse events add and remove handlers directly on the map's events, so the
            // handlers are stored on the map and get the sender the map passes.
            add { this.map.MapLeftMouseButtonDown += value; }
            remove { this.map.MapLeftMouseButtonDown -= value; }
        }
        public event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp
        {
            add { this.map.MapLeftMouseButtonUp += value; }
            remove { this.map.MapLeftMouseButtonUp -= value; }
        }
        public event MapMouseButtonChangedEventHandler MapRightMouseButtonDown
        {
            add { this.map.MapRightMouseButtonDown += value; }
            remove { this.map.MapRightMouseButtonDown -= value; }
        }
        public event MapMouseButtonChangedEventHandler MapRightMouseButtonUp
        {
            add { this.map.MapRightMouseButtonUp += value; }
            remove { this.map.MapRightMouseButtonUp -= value; }
        }
        public byte ZoomLevel
        {
            get { return this.map.ZoomLevel; }
            set { this.map.ZoomLevel = value; }
        }
        public Rect ProjectionArea { get { return this.map.ProjectionArea; } }
        public Wgs84 MapCenter
        {
            get { return this.map.MapCenter; }
            set { this.map.MapCenter = value; }
        }
        public Wgs84 CurrentMapMousePosition { get { return this.map.CurrentMousePosition; } }
        public bool IsInitialized { get { return this.isInitialized; } }

        #endregion

        #region Public Methods

        public void InitializeService()
        {
            // The renderers need the imported map, which is why they are built here, after
            // composition, and not in a constructor.
            tileRenderer = new TileRenderer(map);
            dynamicRenderer = new DynamicRenderer(map);

            this.map.Paint += new PaintEventHandler(mapControl_Paint);
            this.map.ProjectionAreaChanged += RenderService_ProjectionAreaChanged;

            this.isInitialized = true;
        }

        public void UnloadService()
        {
            // Removing a newly created delegate still detaches the handler, because delegates
            // compare equal when their target and method are the same.
            this.map.Paint -= new PaintEventHandler(mapControl_Paint);
            this.map.ProjectionAreaChanged -= RenderService_ProjectionAreaChanged;
        }

        public void RenderOpen(double left, double top, int sizeX, int sizeY)
        {
            RenderOpen(left, top, sizeX, sizeY, -1);
        }

        public void RenderOpen(double left, double top, int sizeX, int sizeY, long tileKey)
        {
            // left and top are truncated to int for the tile renderer.
            tileRenderer.RenderOpen((int)left, (int)top, sizeX, sizeY, ZoomLevel);
            // The offsets are the requested origin minus the projection area's origin; for
            // example, a left of 1024.7 with a projection left of 1000 gives an OffsetX of 24.
            // They are stored on the map for RenderClose and for painting.
            map.OffsetX = (int)(left - ProjectionArea.Left);
            map.OffsetY = (int)(top - ProjectionArea.Top);
        }

        public void RenderClose()
        {
            // Uses the offsets saved by the last RenderOpen, so RenderOpen must come before this
            // call.
            tileRenderer.RenderClose(map.OffsetX, map.OffsetY);
        }

        public void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style, string text)
        {
            tileRenderer.Render(id, nodes, style, text);
        }

        public void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style)
        {
            // Objects without text are passed to the renderer with an empty string.
            tileRenderer.Render(id, nodes, style, string.Empty);
        }

        public void RenderObject(uint id, Wgs84 coordinates, StyleSheet style)
        {
            tileRenderer.Render(id, coordinates, style, string.Empty);
        }

        public void RenderObject(uint id, Wgs84 coordinates, StyleSheet style, string text)
        {
            tileRenderer.Render(id, coordinates, style, text);
        }

        public void RenderDynamicObject(int id, Wgs84 coordinates, StyleSheet style, string text)
        {
            // The text is kept as the marker's comment, which DynamicObject draws next to the
            // symbol.
            DynamicObject dynamicObject = new DynamicObject(id, coordinates, style) { Comment = text };
            RenderDynamicObject(dynamicObject);
        }

        public void RenderDynamicObject(IDynamicMapObject dynamicObject)
        {
            // Upsert by Id: an object with an existing id replaces the stored one, and any other
            // object is added.
            if (dynamicRenderer.Items.ContainsKey(dynamicObject.Id))
                dynamicRenderer.UpdateObject(dynamicObject);
            else
                dynamicRenderer.AddObject(dynamicObject);
        }

        protected virtual void OnProjectionAreaChange(MapEventArgs e)
        {
            // Copying the event into a local first means a handler removed between the null check
            // and the call cannot turn the call into a null invocation.
            var handler = this.ProjectionAreaChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Service Event Handlers

        public void OnImportsSatisfied()
        {
            InitializeService();
        }

        #endregion

        #region Map Event Handlers

        private System.Drawing.PointF convertToPoint(Wgs84 coordinates)
        {
            Point realPoint = TileSystem.Wgs84ToScreenPoint(coordinates, (int)map.ZoomLevel);
            System.Drawing.PointF pt = new System.Drawing.PointF((float)(realPoint.X - map.ProjectionArea.Left), (float)(realPoint.Y - map.ProjectionArea.Top));

            return pt;
        }

        private void RenderService_ProjectionAreaChanged(object sender, MapEventArgs e)
        {
            // Raises the map's change again as this service's event, with the same arguments.
            OnProjectionAreaChange(e);
        }
        
        private void mapControl_Paint(object sender, PaintEventArgs e)
        {
            // The tile buffer is painted first, so dynamic objects appear on top of it.
            tileRenderer.RenderBuffer(e.Graphics, map.OffsetX, map.OffsetY, map.ScaleFactor);
            dynamicRenderer.Refresh(e.Graphics);
        }

        #endregion
    }
}
