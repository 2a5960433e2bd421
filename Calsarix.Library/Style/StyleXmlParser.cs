/*
 * Reads an XML style file into a dictionary that maps each top-level selector to its StyleSheet.
 * Each style element goes through createStyle, which hands the optional polyline, polygon, symbol,
 * text and children elements to separate builders; each builder returns null when its element is
 * missing. Child styles recurse through getChildren back into createStyle and live only in
 * Children, not in the dictionary. Attribute text is converted by StyleHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Calsarix.Library.Style
{
  /// <summary>
  /// Represents a .lishkastyle file, the XML equivalent of CSS.
  /// </summary>
  public class StyleXmlParser
  {
    /// <summary>
    /// Load and parse the .lishkastyle file.
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static Dictionary<string, StyleSheet> LoadStyle(string filePath)
    {
      // XDocument.Load throws if the file is missing or the XML is malformed, and the exception is
      // not caught here.
      var doc = XDocument.Load(filePath);

      // The root element must be styleDefinitions; any other root makes Element return null, and
      // calling Elements on that throws. The query is lazy, so createStyle only runs once
      // ToDictionary enumerates it.
      var styles = doc.Element("styleDefinitions").Elements("style")
        .Select(s => new { xml = s, Style = createStyle(s) })
        .Select(c => new {Target = (string)c.xml.Attribute("target"), Selector = (string)c.xml.Attribute("selector"), Style = c.Style});

      // A missing selector attribute gives a null key and throws ArgumentNullException; two styles
      // with the same selector throw ArgumentException.
      return styles.ToDictionary(d => d.Selector, d => d.Style);
    }

    private static StyleSheet createStyle(XElement style)
    {
      if (style == null)
        return null;

      // A missing or unrecognised target attribute yields MapElement.Way, because GetTarget
      // returns the default value when parsing fails.
      return new StyleSheet
        {
          Target = StyleHelper.GetTarget((string) style.Attribute("target")),
          Selector = (string) style.Attribute("selector") ,
          PolylineTemplate = createPolylineTemplate(style.Element("polyline")),
          PolygonTemplate = createPolygonTemplate(style.Element("polygon")),
          SymbolTemplate = createSymbolTemplate(style.Element("symbol")),
          TextTemplate = createTextTemplate(style.Element("text")),
          Children = getChildren(style.Element("children"))
        };
    }

    private static List<StyleSheet> getChildren(XElement children)
    {
      if (children == null)
        return null;

      // Each nested style is built by createStyle, so nesting may go to any depth.
      return children.Elements("style")
        .Select(c => createStyle(c))
        .ToList();
    }

    private static SymbolTemplate createSymbolTemplate(XElement symbol)
    {
      if (symbol == null)
        return null;

      // minZoom and size are required: a missing attribute makes the explicit cast throw, and
      // non-numeric text throws FormatException. In the default unchecked context the byte cast
      // wraps, so 300 becomes 44. Missing colours give null brushes, and a missing or out-of-range
      // zIndex gives 0. MaxZoom is not read, so it stays 0.
      return new SymbolTemplate
      {
        MinZoom = (byte)(int) symbol.Attribute("minZoom"),
        Color = StyleHelper.CreateBrush((string)symbol.Attribute("color")),
        Size = (float)symbol.Attribute("size"),
        Type = StyleHelper.GetSymbolType((string)symbol.Attribute("type")),
        BackgroundColor = StyleHelper.CreateBrush((string)symbol.Attribute("backgroundColor")),
        ZIndex = StyleHelper.ConvertToSByte((string)symbol.Attribute("zIndex"))
      };
    }

    private static TextTemplate createTextTemplate(XElement text)
    {
      if (text == null)
        return null;

      // minZoom, fontSize and outlineWidth are required integers. fontName and tagToUse may stay
      // null. BackgroundColor, FontStyle and TextMode are not read, so they keep null, Regular and
      // Node.
      return new TextTemplate
      {
        MinZoom = (byte)(int)text.Attribute("minZoom"),
        Color = StyleHelper.CreateBrush((string)text.Attribute("color")),
        TagToUse = (string)text.Attribute("tagToUse"),
        FontName = (string)text.Attribute("fontName"),
        FontSize = (byte)(int)text.Attribute("fontSize"),
        OutlineColor = StyleHelper.CreateBrush((string)text.Attribute("outlineColor")),
        OutlineWidth = (byte)(int)text.Attribute("outlineWidth"),
        ZIndex = StyleHelper.ConvertToSByte((string)text.Attribute("zIndex"))
      };
    }

    private static PolylineTemplate createPolylineTemplate(XElement polyline)
    {
      if (polyline == null)
        return null;

      // The casingColor attribute fills BorderColor. casing and width use the "level:value;" list
      // format from GetZoomFactor and are null when absent. dashes is a comma-separated list of
      // invariant-culture floats. priority is converted the same way as zIndex.
      return new PolylineTemplate
      {
        MinZoom = (byte)(int)polyline.Attribute("minZoom"),
        Color = StyleHelper.CreateBrush((string)polyline.Attribute("color")),
        BorderColor = StyleHelper.CreateBrush((string)polyline.Attribute("casingColor")),
        Casing = StyleHelper.GetZoomFactor((string)polyline.Attribute("casing")),
        Width = StyleHelper.GetZoomFactor((string)polyline.Attribute("width")),
        Dashes = StyleHelper.GetDashes((string) polyline.Attribute("dashes")),
        ZIndex = StyleHelper.ConvertToSByte((string)polyline.Attribute("zIndex")),
        Priority = StyleHelper.ConvertToSByte((string)polyline.Attribute("priority"))
      };
    }

    private static PolygonTemplate createPolygonTemplate(XElement polygon)
    {
      if (polygon == null)
        return null;

      // borderWidth is a zoom-level list and borderDashes a comma-separated float list. Each is
      // null when its attribute is absent.
      return new PolygonTemplate
      {
        MinZoom = (byte)(int)polygon.Attribute("minZoom"),
        Color = StyleHelper.CreateBrush((string)polygon.Attribute("color")),
        BorderColor = StyleHelper.CreateBrush((string)polygon.Attribute("borderColor")),
        BorderWidth = StyleHelper.GetZoomFactor((string)polygon.Attribute("borderWidth")),
        BorderDashes = StyleHelper.GetDashes((string)polygon.Attribute("borderDashes")),
        ZIndex = StyleHelper.ConvertToSByte((string)polygon.Attribute("zIndex"))
      };
    }

    private static PolylineTemplate createIconTemplate(XElement icon)
    {
      if (icon == null)
        return null;

      // Only Color and Width are set; every other PolylineTemplate member keeps its default.
      return new PolylineTemplate
        {
          Color = StyleHelper.CreateBrush((string) icon.Attribute("color")),
          Width = StyleHelper.GetZoomFactor((string) icon.Attribute("width"))
        };
    }

    /// <summary>
    /// An absent attribute gives 1, while a present but unparsable value gives 0. So a missing
    /// attribute yields 1, "abc" yields 0 and "-3" yields -3.
    /// </summary>
    private static sbyte getCasingZIndex(XAttribute xAttribute)
    {
      if (xAttribute == null)
        return 1;

      return StyleHelper.ConvertToSByte((string)xAttribute);
    }
  }
}
