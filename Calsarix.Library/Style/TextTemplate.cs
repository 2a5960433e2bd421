/*
 * Mutable text label style: zoom range, fill, background and outline brushes, outline width,
 * z-index, font name, size and style, placement mode and a tag name. Setters accept any value
 * without validation.
 */
using System.Drawing;

namespace Calsarix.Library.Style
{
  public class TextTemplate : ITemplate
  {
    private byte min;
    private byte max;
    private SolidBrush color;
    private SolidBrush bgColor;
    private SolidBrush outlineColor;
    private byte outlineWidth;
    private sbyte zIndex;
    private string fontName;
    private byte fontSize;
    private FontStyle fontStyle;
    private TextMode textMode;
    private string tagForTextPlacement;

    public byte MinZoom
    {
      get { return min; }
      set { min = value; }
    }

    /// <summary>
    /// StyleXmlParser never reads a value for this, so it stays 0 for parsed styles.
    /// </summary>
    public byte MaxZoom
    {
      get { return max; }
      set { max = value; }
    }

    public SolidBrush Color
    {
      get { return color; }
      set { color = value; }
    }

    public SolidBrush BackgroundColor
    {
      get { return bgColor; }
      set { bgColor = value; }
    }

    public SolidBrush OutlineColor
    {
      get { return outlineColor; }
      set { outlineColor = value; }
    }

    public byte OutlineWidth
    {
      get { return outlineWidth; }
      set { outlineWidth = value; }
    }

    public sbyte ZIndex
    {
      get { return zIndex; }
      set { zIndex = value; }
    }

    public string FontName
    {
      get { return fontName; }
      set { fontName = value; }
    }

    public byte FontSize
    {
      get { return fontSize; }
      set { fontSize = value; }
    }

    /// <summary>
    /// Inside this namespace FontStyle resolves to the library's own enum, not
    /// System.Drawing.FontStyle.
    /// </summary>
    public FontStyle FontStyle
    {
      get { return fontStyle; }
      set { fontStyle = value; }
    }

    public TextMode TextMode
    {
      get { return textMode; }
      set { textMode = value; }
    }

    /// <summary>
    /// Filled from the tagToUse attribute and may be null.
    /// </summary>
    public string TagToUse
    {
      get { return tagForTextPlacement; }
      set { tagForTextPlacement = value; }
    }

    public TextTemplate()
    {
      // Zero matches the field default. Nothing else is initialised, so brushes and strings start
      // null, zoom bounds 0, FontStyle Regular and TextMode Node.
      ZIndex = 0;
    }

  }
}
