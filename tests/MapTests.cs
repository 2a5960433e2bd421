/*
 * Tests that start the GUI through a composition container, open a converted OSM map, and check
 * what gets drawn. They check that the tile renderer's bitmap is drawn and is replaced on a zoom
 * change, and that each recent file's zoom and centre are stored and restored when it is reopened.
 * A second test loads style documents and checks which style sheet a set of attributes selects,
 * including nested children. The helpers read the renderer's buffer by reflection and count pixels
 * that differ from the map background.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calsarix.Contracts;
using Calsarix.Core.Controls;
using Calsarix.Core.Services;
using Calsarix.Library.Style;
using Calsarix.Osm;
using Calsarix.WinForm;
using Xunit;

namespace Calsarix.Tests
{
    public class MapTests
    {
        private static Bitmap buffer(CompositionContainer container)
        {
            // Reaches the renderer through its tileRenderer field and Buffer property by name, so
            // the test sees the bitmap actually drawn; if the property is renamed, GetProperty
            // returns null and this line throws.
            object tileRenderer = Hosts.Field<object>(container.GetExportedValue<IRenderService>(), "tileRenderer");
            return (Bitmap)tileRenderer.GetType().GetProperty("Buffer").GetValue(tileRenderer);
        }

        private static int drawnPixels(Bitmap bitmap)
        {
            // Pixels equal to this background colour count as undrawn.
            int background = StyleHelper.CreateColor("#efefda").ToArgb();
            int count = 0;
            // Samples every second column and row, so a 200×100 bitmap checks 100×50 = 5000
            // pixels, and the count is roughly a quarter of the drawn pixels.
            for (int x = 0; x < bitmap.Width; x += 2)
                for (int y = 0; y < bitmap.Height; y += 2)
                    if (bitmap.GetPixel(x, y).ToArgb() != background)
                        count++;
            return count;
        }

        [Fact]
        public void OpenedMapIsDrawnRedrawnOnZoomAndReopenedAtItsLastZoomAndCentre()
        {
            string map = ConverterTests.Convert(ConverterTests.DataFile("small.osm"));
            Hosts.Folder();
            MainForm mainWindow;
            CompositionContainer container;
            Hosts.StartGui(out mainWindow, out container);
            IMapControl mapControl = container.GetExportedValue<IMapControl>("MainMapControl");
            IFileService fileService = container.GetExportedValue<IFileService>();
            IDatabaseService databaseService = container.GetExportedValue<IDatabaseService>();

            fileService.OpenFile(map, "OSM binary format");
            // Drawing happens in the background, so the test polls until a buffer exists before
            // reading it.
            Assert.True(Hosts.WaitFor(() => buffer(container) != null));
            // A map with no recent-file entry opens at zoom 12.
            Assert.Equal(12, mapControl.ZoomLevel);
            Assert.True(drawnPixels(buffer(container)) > 100);

            Bitmap first = buffer(container);
            mapControl.ZoomLevel = 13;
            // A zoom change must produce a new bitmap instance, not redraw into the old one, which
            // NotSame checks by reference.
            Assert.NotSame(first, buffer(container));
            Assert.True(drawnPixels(buffer(container)) > 100);
            var centre = mapControl.MapCenter;

            fileService.CloseAll();
            // Moving away from 13 after closing proves that the reopen below takes the zoom saved
            // for the file, not the control's current value.
            mapControl.ZoomLevel = 5;
            // what a Recent Files item does
            fileService.OpenFile(map, "OSM binary format");
            Assert.Equal(13, mapControl.ZoomLevel);
            Assert.Equal(centre, mapControl.MapCenter);

            // The second argument is what comes back as Latitude after exit, compared to four
            // decimal places.
            mapControl.MapCenter = new Calsarix.Library.Navigation.Wgs84(14.43f, -33.9f);
            Hosts.ExitGui(mainWindow);
            Assert.True(mainWindow.IsDisposed);
            Assert.Equal(-33.9f, databaseService.GetRecentFile(map).LastCoordinates.Latitude, 4);
            // The file just used is listed first.
            Assert.Equal(map, databaseService.GetRecentFiles().First().FileName);

            // a start with the map in settings.db lists it under Recent Files; picking it closes the open map first, saving its zoom
            Hosts.Folder();
            // The row is written straight into settings.db before the GUI starts, with zoom 13, so
            // it is present at startup.
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Enlist=False"))
            {
                connection.Open();
                var command = new System.Data.SQLite.SQLiteCommand("INSERT INTO RecentFiles (LastOpen, FileName, Format, LastLatitude, LastLongtitude, LastZoomLevel) "
                    + "VALUES (DATETIME('NOW'), @fileName, 'OSM binary format', 50.085, 14.425, 13)", connection);
                command.Parameters.AddWithValue("@fileName", map);
                command.ExecuteNonQuery();
            }
            Hosts.StartGui(out mainWindow, out container);
            mapControl = container.GetExportedValue<IMapControl>("MainMapControl");
            container.GetExportedValue<IFileService>().OpenFile(map, "OSM binary format");
            Assert.True(Hosts.WaitFor(() => buffer(container) != null));
            // Zoom 14 differs from the stored 13, so the assertion below shows that picking the
            // entry saved the open map's zoom first.
            mapControl.ZoomLevel = 14;
            Bitmap drawn = buffer(container);
            Item(mainWindow, "Recent Files")[0].Command.Execute();
            // A new buffer shows that picking the entry reopened and redrew the map.
            Assert.True(Hosts.WaitFor(() => buffer(container) != drawn));
            Assert.Equal(14, container.GetExportedValue<IDatabaseService>().GetRecentFile(map).LastZoomLevel);
            Hosts.ExitGui(mainWindow);
        }

        internal static IMenuItem Item(MainForm mainWindow, string header)
        {
            ApplicationMenuControl menu = Hosts.Controls<ApplicationMenuControl>(mainWindow).Single();
            // Single throws unless exactly one menu item has this header.
            return Enumerable.Range(0, menu.Count).Select(i => menu[i]).Single(i => i.Command.Header == header);
        }

        internal static IMenuCommand MenuCommand(MainForm mainWindow, string header)
        {
            return Item(mainWindow, header).Command;
        }

        [Fact]
        public void StylePicksTheWayStyleAndTheNodeFallback()
        {
            var styles = new StyleDocument<Osm.Attribute>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Style", "touristStyle.xml"));

            StyleSheet road = styles.GetStyle(new[] { MapFeatures.ConvertToAttribute("name", "Main Road"), MapFeatures.ConvertToAttribute("highway", "primary") });
            Assert.Equal(MapElement.Way, road.Target);
            // At zoom 12, a primary highway's polyline width resolves to 4.
            Assert.Equal(4, StyleHelper.GetWidth(road.PolylineTemplate.Width, 12));
            Assert.Equal(MapElement.Area, styles.GetStyle(new[] { MapFeatures.ConvertToAttribute("landuse", "forest") }).Target);

            // A name tag alone matches no style, so GetStyle returns null.
            Assert.Null(styles.GetStyle(new[] { MapFeatures.ConvertToAttribute("name", "Old Oak") }));
            // An attribute built from raw numbers falls back to a node style whose text uses the
            // name tag.
            StyleSheet fallback = styles.GetStyle(new Osm.Attribute(43, (byte)12));
            Assert.Equal(MapElement.Node, fallback.Target);
            Assert.Equal("name", fallback.TextTemplate.TagToUse);

            // a child's own child is found from the parent's selector on, and only under that child
            string nested = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(nested, "<styleDefinitions><style target=\"way\" selector=\"highway=primary\"><children>"
                + "<style target=\"way\" selector=\"tunnel=yes\"/><style target=\"way\" selector=\"bridge=yes\"><children>"
                + "<style target=\"way\" selector=\"oneway=yes\"/></children></style></children></style></styleDefinitions>");
            var nestedStyles = new StyleDocument<string>(nested);
            // Only direct children are counted: tunnel and bridge, not the oneway style nested
            // under bridge.
            Assert.Equal(2, nestedStyles.GetStyle("highway=primary").Children.Count);
            // Following the selectors from the parent down through bridge reaches the nested
            // oneway style.
            Assert.Equal("oneway=yes", nestedStyles.GetStyle(new[] { "highway=primary", "bridge=yes", "oneway=yes" }).Selector);
            File.Delete(nested);
        }
    }
}
