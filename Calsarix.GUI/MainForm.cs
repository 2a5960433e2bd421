/*
 * The main window, exported through MEF as IMainWindow. It imports a side menu, a map control and
 * a status bar, and once the imports are set it places them into the split-container panels built
 * by the designer. It switches full screen on and off by changing the border style and window
 * state, and remembers the state to return to. Size changes reach the map control as one
 * notification at the end of a drag that grew the window, or when the window switches between
 * normal and maximized. The mouse wheel and the zoom buttons drive the map's zoom.
 */
namespace Calsarix.WinForm
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel.Composition;
    using Calsarix.Contracts;

    [Export(typeof(IMainWindow))]
    public partial class MainForm : Form, IMainWindow, IPartImportsSatisfiedNotification
    {
        private FormWindowState previousState = FormWindowState.Normal;
        // the state to return to from full screen; previousState follows every size change
        private FormWindowState stateBeforeFullScreen = FormWindowState.Normal;
        private bool isFullScreen = false;

        #region Field imports

        [Import(typeof(IStatusBar))]
        private IStatusBar statusBar = null;

        [Import("MainMapControl", typeof(IMapControl))]
        private IMapControl mapControl = null;

        [Import("SideMenu", typeof(IMenu))]
        private IMenu sideMenu = null;

        #endregion

        public MainForm()
        {
            InitializeComponent();
        }

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                isFullScreen = value;
                // Every assignment reapplies the mode, even when the value has not changed.
                if (isFullScreen)
                    TurnOnFullScreen();
                else
                    TurnOffFullScreen();
            }
        }

        public void TurnOffFullScreen()
        {
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.WindowState = stateBeforeFullScreen;
            this.TopMost = false;
        }

        public void TurnOnFullScreen()
        {
            // The state is captured before it is changed, so leaving full screen restores the
            // state the user had, such as Maximized.
            stateBeforeFullScreen = this.WindowState;
            // The window goes through Normal before losing its border, so that maximizing again
            // sizes it without a border.
            this.WindowState = FormWindowState.Normal;
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.TopMost = true;
        }

        private Size oldWindowSize;

        /// <summary>
        /// Wywoływane tuż przed uruchomieniem przeciągania brzegu okna
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            base.OnResizeBegin(e);
            oldWindowSize = this.Size;
        }

        /// <summary>
        ///  Wywoływane po zakończeniu przeciągania brzegu okna
        ///  (aby nie odświeżać mapy po każdej bezsensownej zmianie, wysyła jedynie jedno zdarzenie po zakończeniu przeciągania)
        /// </summary>
        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            // Only growth in either dimension notifies the map. For example, 800x600 to 700x650
            // notifies because the height grew, while a pure shrink does not.
            if (oldWindowSize.Width < this.Size.Width || oldWindowSize.Height < this.Size.Height)
                mapControl.RaiseSizeChangedEnd(this, e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only Normal-to-Maximized and Maximized-to-Normal notify. Because previousState also
            // records Minimized, going Maximized, then Minimized, then Maximized again sends
            // nothing.
            if (WindowState == FormWindowState.Normal && previousState == FormWindowState.Maximized)
            {
                mapControl.RaiseSizeChangedEnd(this, e);
            } else if (WindowState == FormWindowState.Maximized && previousState == FormWindowState.Normal)
            {
                mapControl.RaiseSizeChangedEnd(this, e);
            }
            previousState = WindowState;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (mapControl.IsFocused)
                mapControl.ScaleByWheel(e.X, e.Y, e.Delta);
        }

        public void OnImportsSatisfied()
        {
            // The imported fields stay null until the container fills them, and each one must be a
            // Control or the cast throws.
            this.upperLayoutSplitContainer.Panel1.Controls.Add((Control)sideMenu);
            this.upperLayoutSplitContainer.Panel2.Controls.Add((Control)mapControl);
            this.lowerLayoutSplitContainer.Panel2.Controls.Add((Control)statusBar);
        }


        private void button1_Click(object sender, EventArgs e)
        {
            IsFullScreen = !IsFullScreen;
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            long ticks = DateTime.Now.Ticks;
            mapControl.ZoomLevel += 1;

            // A tick is 100 ns, so 10,000 ticks give 1 ms. The label then reads, for example, "5:
            // 12" for level 5 reached in 12 ms.
            int elapsedMilliseconds = (int)TimeSpan.FromTicks(DateTime.Now.Ticks - ticks).TotalMilliseconds;
            zoomLevelLabel.Text = string.Format("{0}: {1}", mapControl.ZoomLevel, elapsedMilliseconds);
        }

        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            long ticks = DateTime.Now.Ticks;
            mapControl.ZoomLevel -= 1;

            int elapsedMilliseconds = (int)TimeSpan.FromTicks(DateTime.Now.Ticks - ticks).TotalMilliseconds;
            zoomLevelLabel.Text = string.Format("{0}: {1}", mapControl.ZoomLevel, elapsedMilliseconds);
        }


    }
}
