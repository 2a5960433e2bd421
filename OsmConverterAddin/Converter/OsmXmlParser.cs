using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calsarix.Library;
using Calsarix.Library.Navigation;
using System.Xml.Linq;

namespace Calsarix.Osm.Converter
{
    /// <summary>
    /// This class parses OSM to memory
    /// </summary>
    public class OsmXmlParser
    {
        /// <summary>
        /// Reads the whole OSM file into memory. The node dictionary is cached between calls, and
        /// GetWays releases it.
        /// </summary>
        private const string WayTag = "way";
        private const string NodeTag = "node";
        /// <summary>
        /// These tags are dropped even when MapFeatures maps them to an attribute.
        /// </summary>
        private readonly string[] bannedTags = new[] { "source", "source_ref", "created_by", "source:ref" };
        /// <summary>
        /// Null until readNodes runs; holds the highest version seen for each id.
        /// </summary>
        private Dictionary<UInt32, OsmNode> nodes;
        private string fileName;
        /// <summary>
        /// The bounds start at the opposite extremes so the first node sets all four. If no nodes
        /// are read, they stay at those extremes.
        /// </summary>
        private float minLon = float.MaxValue;
        private float minLat = float.MaxValue;
        private float maxLon = float.MinValue;
        private float maxLat = float.MinValue;

        public OsmXmlParser(string fileName)
        {
            // An empty name also throws ArgumentNullException.
            if(string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            this.fileName = fileName;
        }

        /// <summary>
        /// Return boundaires of map. If OSM has not bonds tag, they's calculate during reading nodes
        /// </summary>
        /// <param name="minLon">output left longitude</param>
        /// <param name="minLat">output bottom latitude</param>
        /// <param name="maxLon">output right longitude</param>
        /// <param name="maxLat">output top latitude</param>
        public void GetBoundary(out float minLon, out float minLat, out float maxLon, out float maxLat)
        {
            using (XmlReader reader = XmlReader.Create(this.fileName))
            {
                // Uses the first bounds element in document order. Casting a missing attribute to
                // float throws.
                if (reader.ReadToFollowing("bounds"))
                {
                    var boundNode = XNode.ReadFrom(reader) as XElement;

                    minLat = (float) boundNode.Attribute("minlat");
                    minLon = (float) boundNode.Attribute("minlon");
                    maxLat = (float) boundNode.Attribute("maxlat");
                    maxLon = (float) boundNode.Attribute("maxlon");
                }
                else
                {
                    // if file is not export from OSM, has not OSM tag, bounds will be calculeted from nodes.
                    // We should read nodes to calculate boundaires
                    if (nodes == null)
                        readNodes();

                    minLon = this.minLon;
                    minLat = this.minLat;
                    maxLon = this.maxLon;
                    maxLat = this.maxLat;
                }
            }
        }

        /// <summary>
        /// Return ways. Any way converting to map object. Magic: there no check ways. If way is closed - this is loop or is object
        /// </summary>
        public List<OsmWay> GetWays()
        {
            // Nodes are needed to resolve the coordinates of the way nodes.
            if (nodes == null)
                readNodes();

            // Node refs absent from the dictionary are dropped, so a way can end up with fewer
            // nodes, or none.
            Dictionary<UInt32, OsmWay> ways;

            using (XmlReader reader = XmlReader.Create(this.fileName))
            {
                ways = new Dictionary<UInt32, OsmWay>();

                foreach (var item in reader.StreamElements(WayTag))
                {
                    // A missing version counts as 0.
                    int version = item.Attribute("version") == null ? 0 : (int)item.Attribute("version");

                    var way = new OsmWay()
                              {
                                  Id = (UInt32)item.Attribute("id"),
                                  Version = version,
                                  Nodes = item.Descendants("nd").Select(n => (UInt32)n.Attribute("ref"))
                                  .Where(ni => nodes.ContainsKey(ni)) // an extract may lack nodes of its ways
                                  .Select(ni => nodes[ni].Coordinates).ToList(),
                                  Attributes = (from t in item.Descendants("tag")
                                                let k = (string)t.Attribute("k")
                                                select new {e = t, attributeKey = k})
                                      .Select(e => new {e, byteAttribute = MapFeatures.ConvertToAttribute(e.attributeKey, (string) e.e.Attribute("v"))})
                                      .Where(
                                          e =>
                                          e.byteAttribute.Key > 0 &&
                                          !bannedTags.Any(
                                              t => t == e.e.attributeKey))
                                      .Select(e => e.byteAttribute).ToList()
                              };

                    // if dictionary hasn't key - just add it, in other case compare versions and select from both the higher
                    if (!ways.ContainsKey(way.Id))
                        ways.Add(way.Id, way);
                    else
                    {
                        // For duplicate ids the higher version wins; on equal versions the first
                        // one read is kept.
                        if (way.Version > ways[way.Id].Version)
                            ways[way.Id] = way;
                    }
                }
            }

            // Later calls to GetNodes or GetBoundary will parse the file again.
            this.nodes = null;
            return ways.Values.ToList();
        }

        /// <summary>
        /// Return nodes. Any node converting to map object
        /// </summary>
        public List<OsmNode> GetNodes()
        {
            if (nodes == null)
                readNodes();
            // Only nodes with at least one kept attribute are returned. Untagged nodes served only
            // to give coordinates to ways.
            return nodes.Where(n => n.Value.Attributes.Any()).Select(n => n.Value).ToList();
        }

        /// <summary>
        /// memory may be not enough. Look at http://api.openstreetmap.org/api/0.6/map?bbox=-179.999999999,-89.999999999,179.999999999,89.999999999 -
        /// all map is 17 GB. Nodes will be filter later.
        /// 
        /// we cannot using XmlReaderExtension.StreamElements. We has not know node type, and we should read bouns, if file is not export from OSM.
        /// </summary>
        private void readNodes()
        {
            // Parses every node in the file and, as a side effect, computes the bounds, even when
            // the file has a bounds element.
            nodes = new Dictionary<UInt32, OsmNode>();

            using (XmlReader reader = XmlReader.Create(this.fileName))
            {
                XElement el = null;
                reader.MoveToContent();
                // ReadFrom leaves the reader on the node after the element, which may be the next node
                while ((reader.NodeType == XmlNodeType.Element && reader.Name == NodeTag) || reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == NodeTag)
                    {
                        el = XNode.ReadFrom(reader) as XElement;
                        var node = createNode(el);
                        
                        // Bounds take in every node read, including versions that are later
                        // replaced.
                        checkNodeForBounds(node);

                        if (!nodes.ContainsKey(node.Id))
                            nodes.Add(node.Id, node);
                        else
                        {
                            // may be there has different version, select higher
                            if (node.Version > nodes[node.Id].Version)
                                nodes[node.Id] = node;
                        }
                    }
                }
            }
        }

        private void checkNodeForBounds(OsmNode node)
        {
            if (node.Coordinates.Longitude > this.maxLon)
                maxLon = node.Coordinates.Longitude;
            if (node.Coordinates.Longitude < this.minLon)
                minLon = node.Coordinates.Longitude;

            if (node.Coordinates.Latitude > this.maxLat)
                maxLat = node.Coordinates.Latitude;
            if (node.Coordinates.Latitude < this.minLat)
                minLat = node.Coordinates.Latitude;
        }

        private OsmNode createNode(XElement element)
        {
            // lon, lat and id are required; casting a missing one throws.
            int version = element.Attribute("version") == null ? 0 : (int)element.Attribute("version");
            Wgs84 coordinates = new Wgs84((float)element.Attribute("lon"), (float)element.Attribute("lat"));
            UInt32 id = (UInt32)element.Attribute("id");

            var node = new OsmNode() {
                                    Id = id,
                                    Coordinates = coordinates,
                                    Attributes = (from t in element.Descendants("tag")
                                         let k = (string)t.Attribute("k")
                                         select new { e = t, attributeKey = k })
                              .Select(e => new { e, byteAttribute = MapFeatures.ConvertToAttribute(e.attributeKey, (string)e.e.Attribute("v")) })
                              .Where(e => !bannedTags.Any(t => t == e.e.attributeKey)
                                  && e.byteAttribute.Key > 0)
                              .Select(e => e.byteAttribute).ToList(),
                                    Version = version
                                };

            return node;
        }
    }
}
