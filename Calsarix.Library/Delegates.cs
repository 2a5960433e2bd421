namespace Calsarix.Library
{
  /// <summary>
  /// Handler for events containing position information.
  /// </summary>
  public delegate void PositionEventHandler(object sender, PositionEventArgs e);

  /// <summary>
  /// Handler for ZoomLevelChanged events.
  /// </summary>
  public delegate void ZoomLevelEventHandler(object sender, ZoomLevelEventArgs e);

  /// <summary>
  /// Handler for ProjectionAreaChanged events.
  /// </summary>
  public delegate void ProjectionAreaChangedEventHandler(object sender, MapEventArgs e);

  /// <summary>
  /// Handler for MouseButtonChanged events
  /// </summary>
  public delegate void MapMouseButtonChangedEventHandler(object sender, MapMouseEventArgs e);

  /// <summary>
  /// Handler for CanvasSizeChanged events
  /// </summary>
  public delegate void CanvasSizeEventHandler(object sender, CanvasSizeEventArgs e);
}
