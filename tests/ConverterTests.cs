using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Calsarix.Library.Navigation;
using Calsarix.Osm;
using Calsarix.Osm.Converter;
using Xunit;

namespace Calsarix.Tests
{
    public class ConverterTests
    {
        internal static string Convert(string source)
        {
            string destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osmb");
            var converter = new Converter();
            converter.Initialize(source, destination);
            bool? cancelled = null;
            var done = new ManualResetEvent(false);
            converter.ConvertToBinary(percent => { }, c => { cancelled = c; done.Set(); });
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
            Assert.False(cancelled);
            return destination;
        }

        internal static string DataFile(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(ConverterTests).Assembly.Location), "data", name);
        }

        [Fact]
        public void ConvertedMapReadsBackNodeForNodeAndWayForWay()
        {
            string map = Convert(DataFile("small.osm"));

            using (var file = new BinaryFile(map))
            {
                Assert.Equal(50.07f, file.Header.MinLatitude, 4);
                Assert.Equal(14.40f, file.Header.MinLongitude, 4);
                Assert.Equal(50.10f, file.Header.MaxLatitude, 4);
                Assert.Equal(14.45f, file.Header.MaxLongitude, 4);
                Assert.Equal(3, file.Header.NodeCount);
                Assert.Equal(2, file.Header.WayCount);

                Dictionary<long, uint> index = file.ReadIndex();
                var blocks = index.Values.Select(offset => file.ReadTile(offset)).ToList();
                Assert.Equal(new uint[] { 1, 2, 3 }, blocks.SelectMany(b => b.Nodes).Select(n => n.Id).Distinct().OrderBy(i => i));
                Assert.Equal(new uint[] { 100, 200 }, blocks.SelectMany(b => b.Ways).Select(w => w.Id).Distinct().OrderBy(i => i));

                long roadTile = TileSystem.ConvertToQuadKey(new Wgs84(14.4480f, 50.0980f), 14);
                TileBlock block = file.ReadTile(index[roadTile]);
                OsmWay road = block.Ways.Single(w => w.Id == 100);
                Assert.Equal(new[] { "highway=primary", "name=Main Road" }, road.Attributes.Select(a => a.ToString()));
                Assert.Equal(3, road.Nodes.Count);
                Assert.Equal(14.4250f, road.Nodes[1].Longtitude, 4);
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
        }

        [Fact]
        public void MissingSourceIsRefused()
        {
            Assert.Throws<FileNotFoundException>(() => new Converter().Initialize("missing.osm", "missing.osmb"));

            // a BinaryFile whose file could not be opened is finalized without an exception, which would end
            // a program; the test host ignores finalizer exceptions, so the finalizer is also called here
            Assert.Throws<FileNotFoundException>(() => new BinaryFile("missing.osmb"));
            GC.Collect();
            GC.WaitForPendingFinalizers();
            object halfMade = FormatterServices.GetUninitializedObject(typeof(BinaryFile));
            typeof(BinaryFile).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(halfMade, null);
        }
    }
}
