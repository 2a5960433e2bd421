namespace Calsarix.Library.Style
{
  /// <summary>
  /// Node is the first member (0), so an unset TextMode means Node.
  /// </summary>
  public enum TextMode
  {
    /// <summary>
    /// The text will render centered over a node.
    /// </summary>
    Node,
    /// <summary>
    /// The text will be rotated to fit a way.
    /// </summary>
    AlongWay,
    /// <summary>
    /// The text will render centered in an area.
    /// </summary>
    AreaCenter
  }
}
