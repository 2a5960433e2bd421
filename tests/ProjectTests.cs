using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;
using Calsarix.Library.Navigation;
using Calsarix.Project;
using Calsarix.WinForm;
using Xunit;

namespace Calsarix.Tests
{
    /// <summary>
    /// End-to-end test that runs a real back-end process and the GUI, and talks to the back end
    /// over its TCP duplex endpoint.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>
        /// Callbacks run without the captured synchronization context, so they never wait on the
        /// GUI thread this test shares.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        private class NoUpdates : IUpdateCallback
        {
            public void ReceiveMessages(Coordinates[] messages)
            {
            }
        }

        private static void send(float latitude, float longitude, params int[] elementIds)
        {
            var factory = new DuplexChannelFactory<IUpdateEventService>(new InstanceContext(new NoUpdates()), new NetTcpBinding(), "net.tcp://localhost:8001/CalsarixTcpDuplex");
            factory.CreateChannel().SendMessages(elementIds.Select(elementId => new Coordinates { Latitude = latitude, Longitude = longitude, Time = DateTime.Now, Element = BackEndTests.Element(elementId, string.Empty) }).ToArray());
            // Pause so the messages leave before Abort drops the channel without a graceful close.
            System.Threading.Thread.Sleep(300);
            factory.Abort();
        }

        [Fact]
        public void ProjectDrawsItsObjectsWhereTheBackEndPutsThemUntilItIsClosed()
        {
            string map = ConverterTests.Convert(ConverterTests.DataFile("small.osm"));
            Hosts.Folder();
            var backEnd = Hosts.StartBackEndProcess();
            BackEndTests.Simple(s => s.InsertMapObject(BackEndTests.Element(0, "ALPHA;145.500;3")));
            BackEndTests.Simple(s => s.InsertMapObject(BackEndTests.Element(0, "BRAVO;146.250;5")));
            string project = Path.GetFullPath("demo.lpr");
            // Only registered items 1 and 2 are tracked; the element name follows the file format
            // as spelled.
            File.WriteAllText(project, "<project><mapFile>" + map + "</mapFile><styleFile>touristStyle.xml</styleFile><registredItems>1,2</registredItems></project>");
            MainForm mainWindow;
            CompositionContainer gui;
            Hosts.StartGui(out mainWindow, out gui);
            try
            {
                IFileService fileService = gui.GetExportedValue<IFileService>();
                IMapControl mapControl = gui.GetExportedValue<IMapControl>("MainMapControl");
                fileService.OpenFile(project, "Calsarix Project");
                Assert.True(Hosts.WaitFor(() => mapControl.ZoomLevel == 12));

                // The field name is tied to the auto-property Items; renaming that property breaks
                // this lookup.
                var items = Hosts.Field<System.Collections.Generic.Dictionary<int, IDynamicMapObject>>(
                    Hosts.Field<object>(gui.GetExportedValue<IRenderService>(), "dynamicRenderer"), "<Items>k__BackingField");
                send(50.085f, 14.43f, 1);
                Assert.True(Hosts.WaitFor(() => items.ContainsKey(1), 5));
                var alpha = (DynamicMapObject)items[1];
                Assert.Equal("ALPHA", alpha.Callsign);
                Assert.Equal("145.500", alpha.Frequency);
                // Wgs84 takes longitude first, the reverse of send's argument order.
                Assert.Equal(new Wgs84(14.43f, 50.085f), alpha.Position);
                // element 3 is not in the project: passed over, element 1 still moves
                send(50.086f, 14.44f, 3, 1);
                Assert.True(Hosts.WaitFor(() => alpha.Position == new Wgs84(14.44f, 50.086f), 5));

                // the project's signal check marks an object that has not reported for three minutes offline
                object opened = Hosts.Field<object>(gui.GetExportedValues<IExtension>().OfType<ProjectExtension>().Single(), "project");
                Assert.Equal(MapObjectStatus.Online, alpha.Status);
                // Four minutes ago, past the three-minute limit.
                alpha.LastUpdate = DateTime.Now.AddMinutes(-4);
                // A short interval makes the check fire within the five-unit wait.
                Hosts.Field<System.Timers.Timer>(opened, "checkSignalTimer").Interval = 50;
                Assert.True(Hosts.WaitFor(() => alpha.Status == MapObjectStatus.Offline, 5));

                // an object not yet placed is not drawn; a dynamic object rendered with a text shows it
                using (var bitmap = new System.Drawing.Bitmap(10, 10))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    new DynamicMapObject(BackEndTests.Element(5, "CHARLIE;147.000;2")).Draw(graphics, position => System.Drawing.PointF.Empty);
                gui.GetExportedValue<IRenderService>().RenderDynamicObject(7, alpha.Position, alpha.Style, "CHARLIE");
                Assert.Equal("CHARLIE", items[7].Comment);

                fileService.CloseAll();
                send(50.09f, 14.45f, 1);
                // A condition that never holds just waits out the timeout, giving a late update
                // time to arrive.
                Hosts.WaitFor(() => false, 1);
                Assert.Equal(new Wgs84(14.44f, 50.086f), alpha.Position);
                // Element 2 is registered but never reported, so it must not appear.
                Assert.False(items.ContainsKey(2));
            }
            finally
            {
                Hosts.ExitGui(mainWindow);
                Assert.True(Hosts.StopBackEndProcess(backEnd));
            }
        }
    }
}
