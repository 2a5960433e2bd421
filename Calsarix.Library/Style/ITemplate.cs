/*
 * Members shared by style templates: zoom range, brush and z-index.
 */
using System.Drawing;

namespace Calsarix.Library.Style
{
  public interface ITemplate
  {
   byte MinZoom{get;set;}
   byte MaxZoom{get;set;}

   SolidBrush Color{get;set;}

    sbyte ZIndex { get; set; }
  }
}
