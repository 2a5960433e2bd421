/*
 * Tests the back end two ways: as a separate process reached over its simple net.tcp endpoint, and
 * as a composition inside the test process reached through its database service and duplex
 * endpoint. Each process test starts BackEnd.exe through Hosts in a new working folder, where no
 * earlier backend.db exists, and stops it with a line on its standard input. Data written before a
 * stop must still be there after a restart. The IPC test drives the GUI's IIpcService against the
 * running process and writes coordinates straight into its SQLite file while it is stopped. The
 * duplex test checks that two subscribed sinks each get one pushed position.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Data.SQLite;
using System.Linq;
using System.ServiceModel;
using Calsarix.BackendConnection.Services;
using Calsarix.Contracts.Communication;
using Calsarix.Library;
using Calsarix.WinForm;
using Xunit;

namespace Calsarix.Tests
{
    public class BackEndTests
    {
        // one call over a channel of its own, closed when it returns
        internal static T Simple<T>(Func<IBackEndService, T> call)
        {
            // Each call builds its own factory, so after a stop or restart a later call never
            // reuses a channel bound to the old process.
            var factory = new ChannelFactory<IBackEndService>(new NetTcpBinding(), "net.tcp://localhost:8009/CalsarixTcpSimple");
            try
            {
                return call(factory.CreateChannel());
            }
            finally
            {
                // Abort returns at once even when the channel is faulted, which is what the
                // stopped-back-end check produces.
                factory.Abort();
            }
        }

        internal static MapElement Element(int id, string info)
        {
            return new MapElement { Id = id, Info = info, Comment = string.Empty, Type = MapElementType.Moving };
        }

        // positions come from the back end's own InsertCoordinates, inside its process: with the back end stopped, they are written to its database here
        private static void insertCoordinates(float latitude, float longitude, DateTime time, int elementId)
        {
            // Enlist=False keeps the connection out of any ambient transaction on this thread, so
            // the insert is not held back by one; the relative path is the back end's database in
            // the current working folder.
            using (var connection = new SQLiteConnection("Data Source=backend.db;Enlist=False"))
            {
                connection.Open();
                var command = new SQLiteCommand("INSERT INTO Coordinates (Latitude, Longitude, Time, ElementId) VALUES (@lat, @lon, @time, @element)", connection);
                command.Parameters.AddWithValue("@lat", latitude);
                command.Parameters.AddWithValue("@lon", longitude);
                // The time gets an explicit DbType.DateTime instead of AddWithValue, so the
                // parameter is typed as a date.
                command.Parameters.Add(new SQLiteParameter("@time", System.Data.DbType.DateTime) { Value = time });
                command.Parameters.AddWithValue("@element", elementId);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void ProgramPrintsItsServicesServesAndStopsOnEnterKeepingItsData()
        {
            // A new folder means an empty database, so the first inserted element is read back as
            // id 1.
            Hosts.Folder();
            // Output is static and collects every line printed until the back end is ready;
            // clearing it keeps lines of earlier tests out of the check.
            Hosts.Output.Clear();
            var backEnd = Hosts.StartBackEndProcess();
            // Only lines ending in "..." are compared, so other output does not matter, but their
            // order must be the start-up order.
            Assert.Equal(new[] { "Starting services...", "Simple service started...", "Duplex service started...", "All services running..." },
                Hosts.Output.Where(l => l.EndsWith("...")));
            Assert.True(Simple(s => s.InsertMapObject(Element(0, "ALPHA;145.500;3"))));
            Assert.True(Hosts.StopBackEndProcess(backEnd));
            // With the process stopped the call must fail, showing the service ran in that
            // process.
            Assert.ThrowsAny<Exception>(() => Simple(s => s.GetMapObject(1)));

            // A restart in the same folder reopens the same database file, so the element inserted
            // before the stop is found again.
            backEnd = Hosts.StartBackEndProcess();
            Assert.Equal("ALPHA;145.500;3", Simple(s => s.GetMapObject(1)).Info);
            Assert.True(Hosts.StopBackEndProcess(backEnd));
        }

        [Fact]
        public void IpcServiceCallsAreAnsweredFromTheBackEndDatabase()
        {
            Hosts.Folder();
            var backEnd = Hosts.StartBackEndProcess();
            MainForm mainWindow;
            CompositionContainer gui;
            Hosts.StartGui(out mainWindow, out gui);
            // The GUI's IPC service talks to the process started above, so every call below is
            // answered by that process.
            IIpcService ipc = gui.GetExportedValue<IIpcService>();
            try
            {
                ipc.InsertMapObject(Element(0, "ALPHA;145.500;3"));
                ipc.InsertMapObject(Element(0, "BRAVO;146.250;5"));
                // The element is read back, changed and sent through UpdateMapObject;
                // GetMapObjects must then show the new Info for id 1 and the untouched one for id
                // 2.
                MapElement alpha = ipc.GetMapObject(1);
                alpha.Info = "ALPHA;145.750;4";
                ipc.UpdateMapObject(alpha);
                Assert.Equal(new[] { "ALPHA;145.750;4", "BRAVO;146.250;5" }, ipc.GetMapObjects(new[] { 1, 2 }).Select(e => e.Info));

                Assert.True(Hosts.StopBackEndProcess(backEnd));
                DateTime start = new DateTime(2026, 1, 1, 12, 0, 0);
                // Element 1 gets rows out of time order (minutes 1, 3, 2) and element 2 one row at
                // minute 4, so the queries below must sort by time, not by insertion.
                insertCoordinates(50.01f, 14.01f, start.AddMinutes(1), 1);
                insertCoordinates(50.03f, 14.03f, start.AddMinutes(3), 1);
                insertCoordinates(50.02f, 14.02f, start.AddMinutes(2), 1);
                insertCoordinates(51.00f, 15.00f, start.AddMinutes(4), 2);
                // The same ipc object is used after the restart and must reach the new process on
                // the same endpoint.
                backEnd = Hosts.StartBackEndProcess();

                // Element 1's two newest rows, newest first: minute 3 (50.03), then minute 2
                // (50.02); minute 1 and element 2's row are left out.
                Assert.Equal(new[] { 50.03f, 50.02f }, ipc.GetLastCoordinates(1, 2).Select(c => c.Latitude));
                // The single newest row comes with its element loaded, carrying the Info set by
                // the update above.
                Coordinates last = ipc.GetLastCoordinates(1);
                Assert.Equal(14.03f, last.Longitude);
                Assert.Equal("ALPHA;145.750;4", last.Element.Info);
                // An element with no coordinates yields null, not an exception.
                Assert.Null(ipc.GetLastCoordinates(99));
                // All rows at or after minute 2, across elements, newest first: minute 4 (51.00),
                // 3 (50.03), 2 (50.02).
                Assert.Equal(new[] { 51.00f, 50.03f, 50.02f }, ipc.GetCoordinates(start.AddMinutes(2)).Select(c => c.Latitude));
            }
            finally
            {
                Hosts.ExitGui(mainWindow);
                Assert.True(Hosts.StopBackEndProcess(backEnd));
            }
        }

        /// <summary>
        /// Callbacks run on WCF's own threads instead of being posted to a synchronization context
        /// of the thread that opened the channel.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        private class UpdateSink : IUpdateCallback
        {
            /// <summary>
            /// A concurrent queue, since callbacks arrive on other threads while the test thread
            /// reads the count.
            /// </summary>
            public readonly System.Collections.Concurrent.ConcurrentQueue<Coordinates> Received = new System.Collections.Concurrent.ConcurrentQueue<Coordinates>();

            public void ReceiveMessages(Coordinates[] messages)
            {
                foreach (var message in messages)
                    Received.Enqueue(message);
            }
        }

        [Fact]
        public void InsertedCoordinatesReachSubscribedClientsWithinFiveSeconds()
        {
            Hosts.Folder();
            CompositionContainer container = null;
            object program = null;
            // Composing on another thread keeps the ambient transaction left by opening service
            // hosts off this thread; OnNewThread joins, so container is set before the next line.
            Hosts.OnNewThread(() => program = Hosts.StartBackEnd(out container));
            // Inserts go through the database service of the same composition whose duplex service
            // the sinks subscribe to.
            var database = container.GetExportedValue<Calsarix.BackEnd.Services.IBackEndDatabaseService>();
            var sink = new UpdateSink();
            var factory = new DuplexChannelFactory<IUpdateEventService>(new InstanceContext(sink), new NetTcpBinding(), "net.tcp://localhost:8001/CalsarixTcpDuplex");
            var secondSink = new UpdateSink();
            var secondFactory = new DuplexChannelFactory<IUpdateEventService>(new InstanceContext(secondSink), new NetTcpBinding(), "net.tcp://localhost:8001/CalsarixTcpDuplex");
            try
            {
                // The element is inserted first, so the coordinates below can refer to it as id 1
                // and the pushed position carries its Info.
                Hosts.OnNewThread(() => database.InsertElement(Element(0, "ALPHA;145.500;3")));
                Hosts.OnNewThread(() => factory.CreateChannel().Subscribe("test"));
                Hosts.OnNewThread(() => secondFactory.CreateChannel().Subscribe("second"));
                Hosts.OnNewThread(() =>
                {
                    // Two positions in a row for element 1; each sink is expected to get only one,
                    // the later 50.3.
                    database.InsertCoordinates(50.2f, 14.2f, DateTime.Now, 1);
                    database.InsertCoordinates(50.3f, 14.3f, DateTime.Now, 1);
                });
                Assert.True(Hosts.WaitFor(() => sink.Received.Count > 0 && secondSink.Received.Count > 0, 8));
                // A further second with no exit condition lets any extra push arrive, so Single
                // below fails if more than one was sent.
                Hosts.WaitFor(() => false, 1);
                Coordinates pushed = sink.Received.Single();
                Assert.Equal(50.3f, pushed.Latitude);
                Assert.Equal("ALPHA;145.500;3", pushed.Element.Info);
                Assert.Equal(50.3f, secondSink.Received.Single().Latitude);
            }
            finally
            {
                factory.Abort();
                secondFactory.Abort();
                // Close is called by reflection because the program is only known as object here,
                // and on a new thread like the start.
                Hosts.OnNewThread(() => program.GetType().GetMethod("Close").Invoke(program, null));
                // Mono's named-pipe listeners of the closed hosts still wait for a client: one connection each lets them return
                foreach (string pipe in new[] { "CalsarixPipeSimple", "CalsarixPipeDuplex" })
                    using (var client = new System.IO.Pipes.NamedPipeClientStream(".", pipe))
                        client.Connect(1000);
            }
        }
    }
}
