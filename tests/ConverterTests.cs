/*
 * Converts OSM XML extracts to the binary map format with Converter and reads the results back
 * with BinaryFile. Convert runs one conversion into a new temporary file, waits for its completion
 * callback and checks whether that callback reported a cancel. The main test checks header bounds
 * and counts, the tile index, and which nodes, ways, tags and points come back. It does this for
 * three sources: a small extract, a roads-only extract and a rewritten small extract with edge
 * cases. The second test covers a missing source, a source that does not parse, a new read-write
 * file and the finalizer of a file that never opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using Calsarix.Library.Navigation;
using Calsarix.Osm;
using Calsarix.Osm.Converter;
using Xunit;

namespace Calsarix.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// The callback reports true for a cancelled conversion, so a run that must complete
        /// expects false and a failing one expects true.
        /// </summary>
        internal static string Convert(string source, bool completes = true)
        {
            // A GUID name keeps runs apart; callers delete the file.
            string destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osmb");
            var converter = new Converter();
            converter.Initialize(source, destination);
            // Null until the completion callback runs; that callback also sets done, which the
            // wait below blocks on.
            bool? cancelled = null;
            var done = new ManualResetEvent(false);
            // Progress is ignored; the completion callback fires whether or not the conversion
            // finished.
            converter.ConvertToBinary(percent => { }, c => { cancelled = c; done.Set(); });
            // Up to 60 seconds; a timeout fails the test instead of hanging it.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
            Assert.Equal(!completes, cancelled);
            return destination;
        }

        internal static string DataFile(string name)
        {
            // Data is found beside the test assembly, not in the current directory, which other
            // tests change.
            return Path.Combine(Path.GetDirectoryName(typeof(ConverterTests).Assembly.Location), "data", name);
        }

        [Fact]
        public void ConvertedMapReadsBackNodeForNodeAndWayForWay()
        {
            string map = Convert(DataFile("small.osm"));

            using (var file = new BinaryFile(map))
            {
                // Bounds are stored as floats, so they are compared to four decimal places.
                Assert.Equal(50.07f, file.Header.MinLatitude, 4);
                Assert.Equal(14.40f, file.Header.MinLongitude, 4);
                Assert.Equal(50.10f, file.Header.MaxLatitude, 4);
                Assert.Equal(14.45f, file.Header.MaxLongitude, 4);
                Assert.Equal(3, file.Header.NodeCount);
                Assert.Equal(2, file.Header.WayCount);

                // The index maps each tile's quad key to the offset of its block; reading every
                // block yields all written elements.
                Dictionary<long, uint> index = file.ReadIndex();
                var blocks = index.Values.Select(offset => file.ReadTile(offset)).ToList();
                // Distinct, since an element may appear in more than one tile.
                Assert.Equal(new uint[] { 1, 2, 3 }, blocks.SelectMany(b => b.Nodes).Select(n => n.Id).Distinct().OrderBy(i => i));
                Assert.Equal(new uint[] { 100, 200 }, blocks.SelectMany(b => b.Ways).Select(w => w.Id).Distinct().OrderBy(i => i));

                // The tile holding the road's last point at level 14 is found by its quad key, and
                // the road must be stored there.
                long roadTile = TileSystem.ConvertToQuadKey(new Wgs84(14.4480f, 50.0980f), 14);
                TileBlock block = file.ReadTile(index[roadTile]);
                OsmWay road = block.Ways.Single(w => w.Id == 100);
                // Tags keep the source order and print as key=value.
                Assert.Equal(new[] { "highway=primary", "name=Main Road" }, road.Attributes.Select(a => a.ToString()));
                // The way carries its own points with their coordinates, checked here for its
                // second and third point.
                Assert.Equal(3, road.Nodes.Count);
                Assert.Equal(14.4250f, road.Nodes[1].Longitude, 4);
                Assert.Equal(50.0980f, road.Nodes[2].Latitude, 4);

                OsmNode town = blocks.SelectMany(b => b.Nodes).First(n => n.Id == 1);
                Assert.Equal(new[] { "place=town", "name=Calsaring" }, town.Attributes.Select(a => a.ToString()));
                Assert.Equal(50.0850f, town.Coordinates.Latitude, 4);
                Assert.Equal(new[] { "place=village", "name=Lowfield" },
                    blocks.SelectMany(b => b.Nodes).First(n => n.Id == 2).Attributes.Select(a => a.ToString()));
            }
            File.Delete(map);

            // a roads extract: no node carries a tag, so no node is written before the ways
            map = Convert(DataFile("roads.osm"));
            using (var file = new BinaryFile(map))
            {
                // No tagged node, so the header counts 0 nodes and no tile lists one, while both
                // ways keep their tags and points.
                Assert.Equal(0, file.Header.NodeCount);
                var blocks = file.ReadIndex().Values.Select(offset => file.ReadTile(offset)).ToList();
                Assert.Empty(blocks.SelectMany(b => b.Nodes));
                var ways = blocks.SelectMany(b => b.Ways).Distinct().OrderBy(w => w.Id).ToList();
                Assert.Equal(new uint[] { 100, 300 }, ways.Select(w => w.Id));
                Assert.Equal(new[] { "highway=primary", "name=Main Road" }, ways[0].Attributes.Select(a => a.ToString()));
                Assert.Equal(new[] { "highway=residential" }, ways[1].Attributes.Select(a => a.ToString()));
                Assert.Equal(50.0900f, ways[1].Nodes[1].Latitude, 4);
            }
            File.Delete(map);

            // small.osm without whitespace between elements, a town name of 179 UTF-8 bytes, a road node missing from
            // the extract, and after a small closed way an open way around a square, which is no area to fill
            string longName = string.Concat(Enumerable.Repeat("Čáslav ", 20)).Trim();
            string compact = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osm");
            // The regex drops whitespace between tags; the replacements insert the long name, add
            // a reference to node 99 after node 12 in the road, and append new nodes and ways
            // before the closing tag.
            File.WriteAllText(compact, Regex.Replace(File.ReadAllText(DataFile("small.osm")), ">\\s+<", "><")
                .Replace("Calsaring", longName).Replace("<nd ref=\"12\"/>", "<nd ref=\"12\"/><nd ref=\"99\"/>")
                .Replace("</osm>", "<node id=\"30\" lat=\"50.0760\" lon=\"14.4100\"/><node id=\"31\" lat=\"50.0760\" lon=\"14.4101\"/>"
                    + "<node id=\"32\" lat=\"50.0761\" lon=\"14.4101\"/><node id=\"40\" lat=\"50.0890\" lon=\"14.4310\"/>"
                    + "<node id=\"41\" lat=\"50.0890\" lon=\"14.4410\"/><node id=\"42\" lat=\"50.0810\" lon=\"14.4410\"/>"
                    + "<node id=\"43\" lat=\"50.0810\" lon=\"14.4310\"/><node id=\"44\" lat=\"50.0889\" lon=\"14.4311\"/>"
                    + "<way id=\"250\"><nd ref=\"30\"/><nd ref=\"31\"/><nd ref=\"32\"/><nd ref=\"30\"/><tag k=\"landuse\" v=\"grass\"/></way>"
                    + "<way id=\"260\"><nd ref=\"40\"/><nd ref=\"41\"/><nd ref=\"42\"/><nd ref=\"43\"/><nd ref=\"44\"/>"
                    + "<tag k=\"highway\" v=\"residential\"/></way></osm>"), System.Text.Encoding.UTF8);
            map = Convert(compact);
            using (var file = new BinaryFile(map))
            {
                // Still 3 tagged nodes, while ways rise from 2 to 4 with ways 250 and 260.
                Assert.Equal(3, file.Header.NodeCount);
                Assert.Equal(4, file.Header.WayCount);
                Dictionary<long, uint> index = file.ReadIndex();
                var blocks = index.Values.Select(offset => file.ReadTile(offset)).ToList();
                // The 179-byte name comes back whole.
                Assert.Equal(new[] { "place=town", "name=" + longName }, blocks.SelectMany(b => b.Nodes).First(n => n.Id == 1).Attributes.Select(a => a.ToString()));
                // The road keeps three points: the reference to node 99, absent from the extract,
                // is dropped.
                Assert.Equal(3, blocks.SelectMany(b => b.Ways).First(w => w.Id == 100).Nodes.Count);
                // Way 260 runs around a square from 14.431 to 14.441 and from 50.081 to 50.089
                // without closing it, so a tile at its centre, well inside the edges, at zoom 17
                // or 18 must not hold it.
                foreach (byte zoomLevel in new byte[] { 17, 18 })
                {
                    long centre = TileSystem.ConvertToQuadKey(new Wgs84(14.436f, 50.085f), zoomLevel);
                    // The key may be absent from the index; if it is present, that tile must not
                    // list way 260.
                    Assert.False(index.ContainsKey(centre) && file.ReadTile(index[centre]).Ways.Any(w => w.Id == 260));
                }
            }
            File.Delete(map);
            File.Delete(compact);
        }

        [Fact]
        public void MissingSourceIsRefused()
        {
            // Initialize checks the source at once and throws before any conversion starts.
            Assert.Throws<FileNotFoundException>(() => new Converter().Initialize("missing.osm", "missing.osmb"));
            // a source that is no map: the conversion reports that it did not complete
            string broken = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osm");
            // A non-numeric latitude makes the conversion fail, which it reports through the
            // callback instead of throwing to the test.
            File.WriteAllText(broken, "<osm><node id=\"1\" lat=\"north\" lon=\"14.4\"/></osm>");
            Convert(broken, false);
            File.Delete(broken);
            // a map file opened for reading and writing before it exists starts empty
            string fresh = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osmb");
            // Opening read-write creates the file, and disposing it at once must succeed on the
            // empty file.
            using (new BinaryFile(fresh, FileAccess.ReadWrite))
            {
            }
            File.Delete(fresh);

            // a BinaryFile whose file could not be opened is finalized without an exception, which would end
            // a program; the test host ignores finalizer exceptions, so the finalizer is also called here
            Assert.Throws<FileNotFoundException>(() => new BinaryFile("missing.osmb"));
            // The failed constructor leaves an object for the finalizer; collecting and waiting
            // runs that finalizer now.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // An object made without any constructor has no field set; calling Finalize on it by
            // reflection must not throw, since an exception from Invoke fails this test.
            object halfMade = FormatterServices.GetUninitializedObject(typeof(BinaryFile));
            typeof(BinaryFile).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(halfMade, null);
        }
    }
}
