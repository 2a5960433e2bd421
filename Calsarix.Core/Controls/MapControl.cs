/*
 * Map viewport exported through MEF as the main map control. It keeps a geographic centre and a
 * zoom level, and from them derives ProjectionArea, the pixel rectangle of the global tile plane
 * that the control shows. Every recomputation raises ProjectionAreaChanged with the old and new
 * zoom and area. Dragging and wheel zooming first change only OffsetX, OffsetY and ScaleFactor and
 * repaint. The area itself is recomputed on left mouse-up for a pan, or when a 400 ms timer fires
 * after the last accepted wheel step for a zoom. Mouse moves also write the cursor's longitude and
 * latitude to a status-bar item, and button presses are re-raised as map events carrying that
 * position.
 */
namespace Calsarix.Core.Controls
{
    using System.ComponentModel.Composition;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Contracts;
    using Library;
    using Library.Geometry;
    using Library.Navigation;
    using Render;

    [Export("MainMapControl", typeof(IMapControl))]
    public class MapControl : PictureBox, IMapControl
    {
        /// <summary>
        /// Press location of the current drag; mouse-up measures the total pan from it, while
        /// currentDragingPoint holds the last move position for per-move offsets.
        /// </summary>
        private PointF startDragingPoint;
        private PointF currentDragingPoint;

        private byte currentZoomLevel;
        /// <summary>
        /// Zoom level before the latest ZoomLevel change; it is reported as the "old" level in
        /// every MapEventArgs.
        /// </summary>
        private byte oldZoomLevel = 0;
        /// <summary>
        /// Pending zoom target built up by wheel steps; 0 means no zoom is pending, since valid
        /// levels are 1 to 18.
        /// </summary>
        private byte newZoomLevel = 0;

        private Wgs84 mapCenter;
        private IStatusBarItem statusBarItem;
        private Timer zoomDelayTimer;
        /// <summary>
        /// DateTime ticks of the last accepted wheel step, used to drop steps that arrive within
        /// 250 ms of it.
        /// </summary>
        private long lastScrollTicks = 0;

        /// <summary>
        /// Backing delegates for the custom event accessors below.
        /// </summary>
        private ProjectionAreaChangedEventHandler projectionAreaChanged;
        private MapMouseButtonChangedEventHandler mapLeftMouseButtonDown;
        private MapMouseButtonChangedEventHandler mapLeftMouseButtonUp;
        private MapMouseButtonChangedEventHandler mapRightMouseButtonDown;
        private MapMouseButtonChangedEventHandler mapRightMouseButtonUp;

        #region Imports
        /// <summary>
        /// Filled by MEF composition; setCurrentPositionInfo dereferences it, so composition must
        /// finish before the first mouse move.
        /// </summary>
        [Import]
        private IStatusBarService statusBarService = null;
        #endregion

        public MapControl()
        {
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "mapPictureBox";
            this.Dock = DockStyle.Fill;
            this.BackColor = Color.White;

            // A Windows Forms timer, so Tick runs on the UI thread and can touch the control
            // directly.
            this.zoomDelayTimer = new Timer();
            this.zoomDelayTimer.Tick += this.timer_Tick;
            this.zoomDelayTimer.Interval = 400;
        }

        public event ProjectionAreaChangedEventHandler ProjectionAreaChanged
        {
            // Synchronized locks on this instance while the handler list is replaced.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.projectionAreaChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.projectionAreaChanged -= value; }
        }

        public event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mapLeftMouseButtonDown += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mapLeftMouseButtonDown -= value; }
        }

        public event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mapLeftMouseButtonUp += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mapLeftMouseButtonUp -= value; }
        }

        public event MapMouseButtonChangedEventHandler MapRightMouseButtonDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mapRightMouseButtonDown += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mapRightMouseButtonDown -= value; }
        }

        public event MapMouseButtonChangedEventHandler MapRightMouseButtonUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mapRightMouseButtonUp += value; }
      
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mapRightMouseButtonUp -= value; }
        }

        /// <summary>
        /// Returns a constant true, so every IsInitialized check in this class passes.
        /// </summary>
        public bool IsInitialized { get
            {
                return true;
            }
        }

        /// <summary>
        /// Pixel displacement of the drawn map relative to ProjectionArea, built up by dragging and
        /// by scaleMap; setProjectionArea(PointF) resets it to 0.
        /// </summary>
        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        /// <summary>
        /// Ratio 2^(pending zoom − current zoom) during a wheel zoom, and 1 after any
        /// projection-area recomputation.
        /// </summary>
        public float ScaleFactor { get; set; }

        /// <summary>
        /// Tracks whether the pointer is over the control, not keyboard focus.
        /// </summary>
        public bool IsFocused { get; private set; }

        public byte ZoomLevel
        {
            get { return this.currentZoomLevel; }

            set
            {
                // Only levels 1 to 18 that differ from the current one are accepted; 0, 19 or the
                // same level are ignored with no event.
                if (this.currentZoomLevel != value &&
                    value > 0 &&
                    value < 19)
                {
                    this.oldZoomLevel = this.currentZoomLevel;
                    this.currentZoomLevel = value;
                    this.setProjectionArea();
                }
            }
        }

        public Wgs84 CurrentMousePosition { get; private set; }

        public Rect ProjectionArea { get; private set; }

        public Wgs84 MapCenter
        {
            get { return this.mapCenter; }

            // Recomputes and raises the event on every assignment, even when the value is
            // unchanged.
            set
            {
                this.mapCenter = value;
                this.setProjectionArea();
            }
        }

        /// <summary>
        /// Recomputes the area so that it is again centred on MapCenter with the control's new
        /// Width and Height.
        /// </summary>
        public void RaiseSizeChangedEnd(object sender, System.EventArgs e)
        {
            if (this.IsInitialized)
            {
                this.setProjectionArea();
            }
        }

        /// <summary>
        /// Wheel steps within 250 ms of the last accepted one are dropped. Each accepted step
        /// restarts the 400 ms timer and moves newZoomLevel by one within 1..18, and scaleMap
        /// previews it around the cursor. Example: at zoom 10, two up-steps 300 ms apart give
        /// newZoomLevel 12 and ScaleFactor 4; 400 ms later the tick sets ZoomLevel to 12.
        /// </summary>
        public void ScaleByWheel(int locationX, int locationY, int delta)
        {
            if (this.IsInitialized &&
                System.TimeSpan.FromTicks(
                    System.DateTime.Now.Ticks - this.lastScrollTicks)
                .TotalMilliseconds > 250)
            {
                // Stop followed by Start restarts the countdown, so the zoom is committed only
                // after the wheel goes quiet.
                this.zoomDelayTimer.Stop();
                this.zoomDelayTimer.Start();
                this.lastScrollTicks = System.DateTime.Now.Ticks;

                // Seeds the pending level from the current one on the first step of a burst.
                if (this.newZoomLevel == 0)
                {
                    this.newZoomLevel = this.ZoomLevel;
                }

                if (delta > 0 && this.newZoomLevel < 18)
                {
                    this.newZoomLevel++;
                }
                else if (delta < 0 && this.newZoomLevel > 1)
                {
                    this.newZoomLevel--;
                }

                // Uses the wheel position as the fixed point of the preview scaling.
                this.scaleMap(locationX, locationY);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.IsInitialized)
            {
                // The position is refreshed on every move; only a move with the left button held
                // pans the map.
                this.setCurrentPositionInfo(e.Location);

                if (e.Button == MouseButtons.Left)
                {
                    this.moveMap(e.Location);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (this.IsInitialized)
            {
                this.Cursor = Cursors.SizeAll;
                // Both points start at the press location: the start point for the total pan on
                // release, the current point for incremental moves.
                this.startDragingPoint = currentDragingPoint = e.Location;
            }

            // The event carries the position stored by the last mouse move, not a fresh conversion
            // of e.Location.
            var mouseEventArgs = new MapMouseEventArgs(this.CurrentMousePosition);

            if (e.Button == MouseButtons.Left)
            {
                this.OnMapMouseButtonChanged(
                        MouseButtons.Left, true, mouseEventArgs);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.OnMapMouseButtonChanged(
                        MouseButtons.Right, true, mouseEventArgs);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.IsInitialized)
            {
                this.Cursor = Cursors.Arrow;

                if (e.Button == MouseButtons.Left)
                {
                    // A left release commits the pan, turning the drag distance into a new
                    // ProjectionArea and MapCenter.
                    this.setProjectionArea(e.Location);
                }
            }

            var mouseEventArgs = new MapMouseEventArgs(this.CurrentMousePosition);

            if (e.Button == MouseButtons.Left)
            {
                this.OnMapMouseButtonChanged(
                        MouseButtons.Left, false, mouseEventArgs);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.OnMapMouseButtonChanged(
                        MouseButtons.Right, false, mouseEventArgs);
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            this.IsFocused = true;
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            this.IsFocused = false;
        }

        protected virtual void OnProjectionAreaChange(MapEventArgs e)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            ProjectionAreaChangedEventHandler handler =
                this.projectionAreaChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnMapMouseButtonChanged(
            MouseButtons mouseButton, bool pressed, MapMouseEventArgs e)
        {
            // Stays null for buttons other than left and right, so for example a middle click
            // raises nothing.
            MapMouseButtonChangedEventHandler mouseButtonChanged = null;

            if (mouseButton == MouseButtons.Left)
            {
                if (pressed)
                {
                    mouseButtonChanged = this.mapLeftMouseButtonDown;
                }
                else
                {
                    mouseButtonChanged = this.mapLeftMouseButtonUp;
                }
            }
            else if (mouseButton == MouseButtons.Right)
            {
                if (pressed)
                {
                    mouseButtonChanged = this.mapRightMouseButtonDown;
                }
                else
                {
                    mouseButtonChanged = this.mapRightMouseButtonUp;
                }
            }

            if (mouseButtonChanged != null)
            {
                mouseButtonChanged(this, e);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // The resolution bar is skipped while the zoom is still 0, which is the default before
            // any level has been set.
            if (this.ZoomLevel > 0)
            {
                MapResolutionBar.Draw(
                    pe.Graphics, this.mapCenter.Latitude, this.ZoomLevel);
            }
        }

        /// <summary>
        /// Converts MapCenter to global pixels at the current zoom and centres a control-sized
        /// rectangle on it. Example: centre pixel (1000, 800) in a 400×300 control gives area (800,
        /// 650, 400, 300).
        /// </summary>
        private void setProjectionArea()
        {
            Library.Geometry.Point point = TileSystem.Wgs84ToScreenPoint(
                this.MapCenter, this.ZoomLevel);

            // The new area already matches the committed zoom, so no preview scaling remains.
            this.ScaleFactor = 1.0f;
            double newAreaLeft = point.X - (this.Width / 2);
            double newAreaTop = point.Y - (this.Height / 2);
      
            // The old area is kept for the event before the property is overwritten.
            Rect oldProjectionArea = this.ProjectionArea;
            this.ProjectionArea = new Rect(newAreaLeft, newAreaTop, this.Width, 
                                            this.Height);

            this.OnProjectionAreaChange(
                new MapEventArgs(
                    this.oldZoomLevel, this.ZoomLevel, oldProjectionArea, 
                    this.ProjectionArea));
        }

        /// <summary>
        /// Dragging right moves the view left: new left = old left + start.X − release.X. Example:
        /// left 800 with a drag from x 100 to x 160 gives 740. The new centre is converted back to
        /// WGS84 and written to the field rather than to MapCenter, so no second recomputation or
        /// event follows.
        /// </summary>
        private void setProjectionArea(PointF mousePositionAfterMove)
        {
            // The new area now contains the drag, so the drawing offset returns to 0.
            this.OffsetX = 0;
            this.OffsetY = 0;
            this.ScaleFactor = 1.0f;

            var newAreaLeft = this.ProjectionArea.Left + 
                this.startDragingPoint.X - mousePositionAfterMove.X;
            var newAreaTop = this.ProjectionArea.Top + 
                this.startDragingPoint.Y - mousePositionAfterMove.Y;
            var mapCenterX = newAreaLeft + this.ProjectionArea.Width / 2;
            var mapCenterY = newAreaTop + this.ProjectionArea.Height / 2;

            this.mapCenter = TileSystem.ScreenPointToWGS84(mapCenterX, 
                mapCenterY, this.ZoomLevel);
        
            Rect oldProjectionArea = this.ProjectionArea;
            this.ProjectionArea = new Rect(newAreaLeft, newAreaTop,
                                    this.ProjectionArea.Width,
                                    this.ProjectionArea.Height);

            this.OnProjectionAreaChange(
                new MapEventArgs(
                    this.oldZoomLevel, this.ZoomLevel, 
                    oldProjectionArea, this.ProjectionArea));
        }

        private void setCurrentPositionInfo(PointF mousePosition)
        {
            // The status-bar item is registered lazily on the first move and then reused.
            if (this.statusBarItem == null)
            {
                this.statusBarItem =
                    this.statusBarService.RegisterItem(
                    StatusBarItemType.Text, 0);
            }

            this.CurrentMousePosition = this.convertToWgs84(mousePosition);
            this.statusBarItem.Text =
                string.Format("Lon: {0:0.00000}; Lat: {1:0.00000}",
                this.CurrentMousePosition.Longitude,
                this.CurrentMousePosition.Latitude);
        }

        /// <summary>
        /// Adds only the movement since the previous move event to the offset, then repaints so the
        /// image is drawn shifted.
        /// </summary>
        private void moveMap(PointF mousePosition)
        {
            float deltaX = mousePosition.X - this.currentDragingPoint.X;
            float deltaY = mousePosition.Y - this.currentDragingPoint.Y;

            this.OffsetX += (int)deltaX;
            this.OffsetY += (int)deltaY;

            this.currentDragingPoint = mousePosition;
            this.Invalidate();
        }

        private void scaleMap()
        {
            float centerX = (float)this.ProjectionArea.Width / 2;
            float centerY = (float)this.ProjectionArea.Height / 2;

            this.scaleMap(centerX, centerY);
        }

        /// <summary>
        /// Keeps the point (centerX, centerY) fixed on screen. The vector from the drawn origin to
        /// that point is scaled by new/old factor, and the offset is moved to compensate. Example:
        /// factor 1 to 2, centre (200, 150) and offset (0, 0) give a vector of (400, 300), so the
        /// offset becomes (−200, −150).
        /// </summary>
        private void scaleMap(float centerX, float centerY)
        {
            float previousScaleFactor = this.ScaleFactor;
            // The exponent can be negative, so zooming out gives a fraction, for example pending 9
            // against current 10 gives 0.5.
            this.ScaleFactor = 
                (float)System.Math.Pow(2, this.newZoomLevel - this.ZoomLevel);

            float recenterX = centerX - this.OffsetX;
            float recenterY = centerY - this.OffsetY;

            float newRecenterX = recenterX * this.ScaleFactor / previousScaleFactor;
            float newRecenterY = recenterY * this.ScaleFactor / previousScaleFactor;

            this.OffsetX = (int)(centerX - newRecenterX);
            this.OffsetY = (int)(centerY - newRecenterY);

            this.Invalidate();
        }

        private void setMapCenterAfterZoom()
        {
            // Setting ZoomLevel recomputes the area around the unchanged MapCenter and raises the
            // event; clearing to 0 lets the next wheel burst reseed.
            this.ZoomLevel = this.newZoomLevel;
            this.newZoomLevel = 0;
        }

        private Wgs84 convertToWgs84(PointF mousePosition)
        {
            // Control coordinates plus the area origin give global pixel coordinates; OffsetX and
            // OffsetY are not included, so during a drag this refers to the undragged area.
            double screenPointX = this.ProjectionArea.Left + mousePosition.X;
            double screenPointY = this.ProjectionArea.Top + mousePosition.Y;

            return TileSystem.ScreenPointToWGS84(
                screenPointX, screenPointY, this.ZoomLevel);
        }

        private void setZoomSlider()
        {
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            // The pending zoom is committed once, then the timer stops until the next wheel step
            // restarts it.
            this.setMapCenterAfterZoom();
            this.zoomDelayTimer.Stop();
        }
    }
}
