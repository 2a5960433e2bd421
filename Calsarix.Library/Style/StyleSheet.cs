/*
 * One parsed style rule: its target element kind, a selector string, up to four drawing templates
 * and nested child rules. StyleXmlParser fills it, leaving a template null when its XML element is
 * absent.
 */
using System.Collections.Generic;

namespace Calsarix.Library.Style
{
  /// <summary>
  /// Represents a style with its target, selector, templates and child styles.
  /// </summary>
  public class StyleSheet
  {

    private MapElement target;
    private string selector;
    private PolylineTemplate polylineTemplate;
    private PolygonTemplate polygonTemplate;
    private SymbolTemplate symbolTemplate;
    private TextTemplate textTemplate;
    /// <summary>
    /// StyleXmlParser sets this to null rather than an empty list when the style has no children
    /// element.
    /// </summary>
    private List<StyleSheet> children;

    public MapElement Target
    {
      get { return target; }
      set { target = value; }
    }

    /// <summary>
    /// Top-level selectors become the keys of the dictionary returned by StyleXmlParser.LoadStyle,
    /// so they must be present and unique there.
    /// </summary>
    public string Selector
    {
      get { return selector; }
      set { selector = value; }
    }

    public PolylineTemplate PolylineTemplate
    {
      get { return polylineTemplate; }
      set { polylineTemplate = value; }
    }

    public PolygonTemplate PolygonTemplate
    {
      get { return polygonTemplate; }
      set { polygonTemplate = value; }
    }

    public SymbolTemplate SymbolTemplate
    {
      get { return symbolTemplate; }
      set { symbolTemplate = value; }
    }

    public TextTemplate TextTemplate
    {
      get { return textTemplate; }
      set { textTemplate = value; }
    }

    public List<StyleSheet> Children
    {
      get { return children; }
      set { children = value; }
    }
  }
}
