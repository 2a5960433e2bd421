using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Calsarix.Library;

namespace Calsarix.Library.Style
{
  public static class StyleHelper
  {
    /// <summary>
    /// Create a color from an RGB hex string.
    /// </summary>
    /// <param name="colorHex">The color as a RGB hex value. The format is #RRGGBB with hexidecimal values for RR, GG and BB (like an HTML color).</param>
    public static Color CreateColor(string colorHex)
    {
      // Null or empty gives the default Color rather than throwing.
      if (string.IsNullOrEmpty(colorHex))
        return new Color();

      // Exactly six hex digits are read after an optional '#', and the result is always fully
      // opaque.
      colorHex = cutHex(colorHex);

      int r = int.Parse(colorHex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
      int g = int.Parse(colorHex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
      int b = int.Parse(colorHex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

      return Color.FromArgb(r, g, b);
    }

    public static SolidBrush CreateBrush(int color)
    {
      // 0xFF becomes "0000ff"; values above 0xFFFFFF produce more digits, of which only the first
      // six are read.
      var hex = string.Format("{0:x}", color).PadLeft(6,'0');

      return CreateBrush(hex);
    }

    /// <summary>
    /// Create a brush from an RGB hex string.
    /// </summary>
    /// <param name="colorHex">The color as a RGB hex value. The format is #RRGGBB with hexidecimal values for RR, GG and BB (like an HTML color).</param>
    public static SolidBrush CreateBrush(string colorHex)
    {
      if (string.IsNullOrEmpty(colorHex))
        return null;

      return new SolidBrush(CreateColor(colorHex));
    }

    private static string cutHex(string colorHex)
    {
      return colorHex[0] != '#' ? colorHex : colorHex.Substring(1, 6);
    }

    public static int ColorToInt(string color)
    {
      // Skips the first character, expecting a leading '#': "#FF0000" gives 16711680.
      return System.Convert.ToInt32(color.Substring(1), 16);
    }

    public static MapElement GetTarget(string target)
    {
      MapElement targetElement;
      EnumHelper.TryParse(target, out targetElement);
      return targetElement;
    }

    public static sbyte ConvertToSByte(string value)
    {
      sbyte result;
      // Null, non-numeric or out-of-range text (outside -128..127) gives 0.
      sbyte.TryParse(value, out result);
      return result;
    }

    public static SymbolType GetSymbolType(string type)
    {
      SymbolType result;
      EnumHelper.TryParse(type, out result);
      return result;
    }

    public static float[] GetDashes(string dashesString)
    {
      if (string.IsNullOrEmpty(dashesString))
        return null;

      var dashes = dashesString.Split(',');

      return dashes.Select(d => float.Parse(d, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>
    /// Entries must be non-empty and sorted by ZoomLevel. Below the first level gives 0, past the
    /// last gives its value, and between two entries the width is interpolated: {10:1, 14:5} at 12
    /// gives 3.
    /// </summary>
    static public double GetWidth(ZoomFactor[] zoomFactor, byte zoomLevel)
    {
      if (zoomFactor == null || zoomLevel < zoomFactor[0].ZoomLevel)
        return 0;

      int i = 0;
      int j = zoomFactor.Length - 1;

      for (int k = 1; k < zoomFactor.Length; k++)
      {
        if (zoomFactor[k].ZoomLevel <= zoomLevel)
          i = k;
        else if (zoomFactor[k].ZoomLevel > zoomLevel)
        {
          j = k;
          break;
        }
      }

      if (zoomFactor[j].ZoomLevel == zoomFactor[i].ZoomLevel)
        return zoomFactor[i].Value;

      double k1 = (zoomFactor[j].Value - zoomFactor[i].Value) / (zoomFactor[j].ZoomLevel - zoomFactor[i].ZoomLevel);
      return zoomFactor[i].Value + (zoomLevel - zoomFactor[i].ZoomLevel) * k1;
    }

    /// <summary>
    /// Parses the ZoomFactor string.
    /// </summary>
    /// <param name="zoomFactorString">The string to parse in the format n:w;[...], with n being the zoom level and w the width at this level.</param>
    static public ZoomFactor[] GetZoomFactor(string zoomFactorString)
    {
      if (string.IsNullOrEmpty(zoomFactorString))
        return null;

      // Parts alternate level and width: "10:1;14:5" gives two factors; a trailing ';' adds an odd
      // empty part that the halving drops.
      var zoomFactors = zoomFactorString.Split(':', ';');
      ZoomFactor[] result = new ZoomFactor[zoomFactors.Length / 2];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = new ZoomFactor
        {
          ZoomLevel = byte.Parse(zoomFactors[i * 2]),
          Value = double.Parse(zoomFactors[i * 2 + 1], System.Globalization.CultureInfo.InvariantCulture)
        };
      }
      return result;
    }


  }
}
