/*
 * Marker shapes with explicit numbers, so EnumHelper.TryParse also accepts "0" to "3".
 */
namespace Calsarix.Library.Style
{
  public enum SymbolType
  {
    Square = 0,
    Circle = 1,
    Triangle = 2,
    Diamond = 3
  }
}
