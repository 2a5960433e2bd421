namespace Calsarix.Osm
{
   using System.Collections.Generic;

   /// <summary>
   /// Common properties for all OSM primitives
   /// </summary>
   /// <remarks>
   /// Primitive elements are:
   /// Nodes - points in WGS84 coordinates
   /// Ways  - polylines, polygons
   /// Relationships - relation in one of bidirectional landmark&road network connections
   /// </remarks>
   public abstract class OsmPrimitive
   {
      /// <summary>
      /// Unique primitive element ID
      /// </summary>
      public uint Id { get; set; }

      /// <summary>
      /// OSM primitive attributes collection
      /// </summary>
      public List<Attribute> Attributes { get; set; }

      /// <summary>
      /// Version of OSM primitive (always 0 in binary file)
      /// </summary>
      public int Version { get; set; }

      /// <summary>
      /// Returns the smallest zoom from all the exsisting attributes
      /// </summary>
      public byte GetMinZoomLevel()
      {
         // Starts at MaxZoomLevel (18), so 18 is returned when there are no attributes or none
         // yields a positive zoom.
         byte minZoom = OsmExtension.MaxZoomLevel;
         foreach(Attribute attr in this.Attributes)
         {
            byte currentAttrMinZoom = MapFeatures.DetermineLevelOfZoom(attr.Key, attr.Value);
            // A zero from DetermineLevelOfZoom means no zoom information and is ignored. For
            // example, 0, 14 and 11 give 11.
            if (currentAttrMinZoom > 0 && currentAttrMinZoom < minZoom)
               minZoom = currentAttrMinZoom;
         }
         return minZoom;
      }
   }
}
