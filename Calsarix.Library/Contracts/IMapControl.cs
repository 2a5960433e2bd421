namespace Calsarix.Library.Contracts
{
    using System;
    using Calsarix.Library.Geometry;

    /// <summary>
    /// Map view contract. IRenderService exposes the same map state and events: centre, zoom,
    /// projection area and mouse buttons.
    /// </summary>
    public interface IMapControl
    {
        #region Properties

        /// <summary>
        /// Gets whether the control is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Map center as Wgs84 coordinate.
        /// </summary>
        Wgs84 MapCenter { get; set; }

        /// <summary>
        /// Coordinates of current mouse position.
        /// </summary>
        Wgs84 CurrentMousePosition { get; }

        #endregion
        #region Events

        /// <summary>
        /// Occurs when left mouse button is pressed in MapControl.
        /// </summary>
        event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown;

        /// <summary>
        /// Occurs when left mouse button is released in MapControl.
        /// </summary>
        event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp;

        /// <summary>
        /// Occurs when right mouse button is pressed in MapControl
        /// </summary>
        event MapMouseButtonChangedEventHandler MapRightMouseButtonDown;

        /// <summary>
        /// Occurs when right mouse button is released in MapControl
        /// </summary>
        event MapMouseButtonChangedEventHandler MapRightMouseButtonUp;

        #endregion
        #region Methods

        /// <summary>
        /// Read-only. Changes to it are reported through ProjectionAreaChanged, so subscribe rather
        /// than poll.
        /// </summary>
        Rect ProjectionArea { get; }

        /// <summary>
        /// Raised when ProjectionArea changes. Handlers can re-read ProjectionArea at that point.
        /// </summary>
        event ProjectionAreaChangedEventHandler ProjectionAreaChanged;

        /// <summary>
        /// Raises resize end event.
        /// </summary>
        void RaiseSizeChangedEnd(object sender, EventArgs e);

        /// <summary>
        /// Gets or sets zoom level.
        /// </summary>
        byte ZoomLevel { get; set; }

        #endregion
    }
}
