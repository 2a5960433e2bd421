/*
 * Stores a way as an ordered list of WGS84 points beside the inherited id and attributes.
 */
namespace Calsarix.Osm
{
   using System.Collections.Generic;
   using Calsarix.Library.Navigation;

   /// <remarks/>
   public class OsmWay : OsmPrimitive
   {
      /// <summary>
      /// Reference to osm nodes
      /// </summary>
      public List<Wgs84> Nodes
      {
         get { return this.nodes; }
         set { this.nodes = value; }
      }

      public uint NodeCount
      {
         get
         {
            // Throws NullReferenceException while Nodes is unset, because the list starts null.
            return (uint)this.Nodes.Count;
         }
      }

      private List<Wgs84> nodes;
   }
}
