/*
 * Map view contract covering pan offsets, scale factor, zoom level and center, and the mouse
 * position in Wgs84. It also raises left and right mouse button events and exposes the projected
 * area together with its change event.
 */
using System;
using Calsarix.Library;
using Calsarix.Library.Geometry;
using Calsarix.Library.Navigation;

namespace Calsarix.Contracts
{
    public interface IMapControl
    {
        bool IsInitialized { get; }

        bool IsFocused { get; }

        int OffsetX { get; set; }

        int OffsetY { get; set; }

        float ScaleFactor { get; set; }

        Wgs84 MapCenter { get; set; }

        Wgs84 CurrentMousePosition { get; }

        event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown;

        event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp;

        event MapMouseButtonChangedEventHandler MapRightMouseButtonDown;

        event MapMouseButtonChangedEventHandler MapRightMouseButtonUp;

        Rect ProjectionArea { get; }

        event ProjectionAreaChangedEventHandler ProjectionAreaChanged;

        void RaiseSizeChangedEnd(object sender, EventArgs e);

        /// <summary>
        /// Takes the wheel position and the rotation delta.
        /// </summary>
        void ScaleByWheel(int locationX, int locationY, int delta);

        byte ZoomLevel { get; set; }
    }
}
