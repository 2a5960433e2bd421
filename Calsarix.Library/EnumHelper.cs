/*
 * Turns a string into a member of enum type T. It first matches member names without regard to
 * case (current culture), then reads the string as a number of the enum's underlying type that
 * must be a defined member. On failure it returns false and leaves result at default(T).
 */
using System;

namespace Calsarix.Library
{
  public static class EnumHelper
  {
    public static bool TryParse<T>(string value, out T result)
    {
      result = default(T);

      if (value == null)
        return false;

      var names = Enum.GetNames(typeof(T));

      // Check if value is names
      foreach (var name in names)
      {
        if (caseInsensitiveEquals(value, name))
        {
          result = (T)Enum.Parse(typeof(T), value, true);
          return true;
        }
      }

      // Check, if value might be the value of an enum
      object underlyingValue;
      try
      {
        // For SymbolType, "3" becomes int 3, which is defined, so the result is Diamond. "7"
        // converts but is not defined, and "x" throws FormatException, so both give false.
        underlyingValue = Convert.ChangeType(value, Enum.GetUnderlyingType(typeof(T)));
      }
      catch (FormatException)
      {
        return false;
      }
      catch (OverflowException)
      {
        return false;
      }

      if (Enum.IsDefined(typeof(T), underlyingValue))
      {
        result = (T)Enum.Parse(typeof(T), value.ToString());
        return true;
      }

      // Finaly return false, if nothing worked
      return false;
    }

    private static bool caseInsensitiveEquals(string input, string pattern)
    {
      return input.Equals(pattern, StringComparison.CurrentCultureIgnoreCase);
    }
  }
}
