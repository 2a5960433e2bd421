/*
 * Rendering service for the map. It forwards projection-area and mouse-button events, exposes
 * zoom, center and mouse position, and draws objects. Static objects take a uint id with a style,
 * either a node list or one coordinate, and optional text. Dynamic objects take an int id or an
 * IDynamicMapObject that draws itself.
 */
using System.Collections.Generic;
using Calsarix.Library;
using Calsarix.Library.Geometry;
using Calsarix.Library.Navigation;
using Calsarix.Library.Style;

namespace Calsarix.Contracts
{
    public interface IRenderService : IService
    {
        event ProjectionAreaChangedEventHandler ProjectionAreaChanged;

        event MapMouseButtonChangedEventHandler MapLeftMouseButtonDown;
        event MapMouseButtonChangedEventHandler MapLeftMouseButtonUp;
        event MapMouseButtonChangedEventHandler MapRightMouseButtonDown;
        event MapMouseButtonChangedEventHandler MapRightMouseButtonUp;

        /// <summary>
        /// Specifies zoom of the map. 0 is the smallest zoom.
        /// </summary>
        byte ZoomLevel { get; set; }

        /// <summary>
        /// Returns coordinated area visible on the map. 
        /// </summary>
        Rect ProjectionArea { get; }

        Wgs84 MapCenter { get; set; }

        /// <summary>
        /// The mouse position expressed as a map coordinate.
        /// </summary>
        Wgs84 CurrentMapMousePosition { get; }

        void RenderOpen(double left, double top, int sizeX, int sizeY);

        void RenderOpen(double left, double top, int sizeX, int sizeY, long tileKey);

        void RenderClose();

        /// <summary>
        /// The node-list overloads take several points, while the Wgs84 overloads take a single
        /// point.
        /// </summary>
        void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style, string text);

        void RenderObject(uint id, List<Wgs84> nodes, StyleSheet style);

        void RenderObject(uint id, Wgs84 coordinates, StyleSheet style);

        void RenderObject(uint id, Wgs84 coordinates, StyleSheet style, string text);

        void RenderDynamicObject(int id, Wgs84 coordinates, StyleSheet style, string text);

        void RenderDynamicObject(IDynamicMapObject dynamicObject);
    }
}
