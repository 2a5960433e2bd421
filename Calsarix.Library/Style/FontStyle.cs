/*
 * Font styles numbered 0 to 4 in sequence, so they cannot be combined as bit flags.
 */
namespace Calsarix.Library.Style
{
  public enum FontStyle
  {
    Regular,
    Bold,
    Italic,
    Underline,
    Strikeout
  }
}
