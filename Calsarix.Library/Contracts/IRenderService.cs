namespace Calsarix.Library.Contracts
{
    using System.Collections.Generic;
    using Calsarix.Library.Geometry;
    using Calsarix.Library.Style;

    /// <summary>
    /// Rendering service that mirrors IMapControl's map state and events and adds drawing calls.
    /// Per their summaries, RenderOpen begins a render pass and RenderClose ends it. The
    /// RenderObject overloads draw objects into the image tile, and RenderDynamicObject draws to
    /// the dynamic image layer.
    /// </summary>
    public interface IRenderService : IService
    {
        /// <summary>
        /// Raised when ProjectionArea changes. Handlers can re-read ProjectionArea at that point.
        /// </summary>
        event ProjectionAreaChangedEventHandler ProjectionAreaChanged;

        /// <summary>
        /// Press and release are separate events, for the left and the right button.
        /// </summary>
        event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown;

        event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp;

        event MapMouseButtonChangedEventHandler MapRightMouseButtonDown;

        event MapMouseButtonChangedEventHandler MapRightMouseButtonUp;
        
        /// <summary>
        /// Gets or sets zoom level.
        /// </summary>
        byte ZoomLevel { get; set; }

        /// <summary>
        /// Read-only here, so watch ProjectionAreaChanged for updates.
        /// </summary>
        Rect ProjectionArea { get; }

        /// <summary>
        /// Centre in WGS84 coordinates; setting it moves the view.
        /// </summary>
        Wgs84 MapCenter { get; set; }

        /// <summary>
        /// Position under the mouse pointer in WGS84, read-only.
        /// </summary>
        Wgs84 CurrentMapMousePosition { get; }

        /// <summary>
        /// Begin render process output as png image
        /// </summary>
        /// <param name="left">The left position of the region to zoom to.</param>
        /// <param name="top">The top position of the region to zoom to.</param>
        /// <param name="sizeX">The width dimesion to size the image with.</param>
        /// <param name="sizeY">The height dimesion to size the image with.</param>
        void RenderOpen(double left, double top, int sizeX, int sizeY);

        /// <summary>
        /// Begin render process output as png image
        /// </summary>
        /// <param name="left">The left position of the region to zoom to.</param>
        /// <param name="top">The top position of the region to zoom to.</param>
        /// <param name="sizeX">The width dimesion to size the image with.</param>
        /// <param name="sizeY">The height dimesion to size the image with.</param>
        /// <param name="tileKey">Tile key</param>
        void RenderOpen(double left, double top, int sizeX, int sizeY, long tileKey);

        /// <summary>
        /// End render process
        /// </summary>
        void RenderClose();

        /// <summary>
        /// Render object into image tile
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="nodes">Coordinate list in Wgs84</param>
        /// <param name="style">Style sheet</param>
        /// <param name="text">Object title text</param>
        void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style, string text);

        /// <summary>
        /// Render object into image tile
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="nodes">Coordinate list in Wgs84</param>
        /// <param name="style">Style sheet</param>
        void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style);

        /// <summary>
        /// Render point object
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="coordinates">Coordinates in Wgs84</param>
        /// <param name="style">Style sheet</param>
        void RenderObject(uint id, Wgs84 coordinates, StyleSheet style);

        /// <summary>
        /// Point overload that also takes title text, like the node-list overload with text.
        /// </summary>
        void RenderObject(uint id, Wgs84 coordinates, StyleSheet style, string text);

        /// <summary>
        /// Render object to dynamic image layer
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="coordinates"></param>
        /// <param name="style">Style sheet</param>
        /// <param name="text">Object title text</param>
        void RenderDynamicObject(uint id, Wgs84 coordinates, StyleSheet style, string text);

        /// <summary>
        /// Render object to dynamic image layer
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="style">Style sheet</param>
        /// <param name="text">Object title text</param>
        void RenderDynamicObject(uint id, StyleSheet style, string text);
    }
}
