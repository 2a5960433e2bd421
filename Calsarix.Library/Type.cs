using System.Linq;

namespace Calsarix.Library
{
  /// <summary>
  /// When rendering, the elements are sorted by this type.
  /// </summary>
  public enum MapElementType
  {
    /// <summary>
    /// Places in the map that can move around probably represented by a symbol and [optionaly text].
    /// </summary>
    Moving = 1,

    /// <summary>
    /// Places that are certen, non movable.
    /// </summary>
    Static = 50
  }

  /// <summary>
  /// Describes the type of a menu.
  /// </summary>
  public enum MenuType
  {
    // Contains the menu entries typicaly found on the top of the window.
    ApplicationMenu,

    // Contains the menu entries found below the application or main menu. They can be switched to show different sets of menu entries.
    SubMenu,

    // Contains the menu entries found at the side of the map. This menu can be expandend and collapsed from the map itself.
    SideMenu
  }
}

namespace Calsarix.Library.Navigation
{
  /// <summary>
  /// Member names match the sentence identifiers, so a name parses straight to a member. Values run
  /// from 0 in declaration order.
  /// </summary>
  public enum NmeaSentence
  {
    GPRMC,
    GPGSV
  }
}
