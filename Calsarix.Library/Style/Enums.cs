using Calsarix.Library;

namespace Calsarix.Library.Style
{
  /// <summary>
  /// Is the target of the style.
  /// </summary>
  public enum MapElement
  {
    /// <summary>
    /// The style applies to ways.
    /// </summary>
    Way,
    /// <summary>
    /// The style applies to nodes.
    /// </summary>
    Node,
    /// <summary>
    /// The style applies to areas.
    /// </summary>
    Area,
    /// <summary>
    /// The style applies to tracked objects.
    /// </summary>
    Person
  }
}
