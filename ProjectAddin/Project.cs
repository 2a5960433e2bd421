/*
 * Loads a project file into a Project and keeps the status of its registered objects current.
 * ProjectManager.Load reads the map and style file names and a comma-separated id list from XML.
 * It fetches those objects through the IPC service and wraps each one as a DynamicMapObject, all
 * sharing one default style. Each Project runs a timer that marks stale objects Offline, and Close
 * disposes that timer.
 */
using Calsarix.BackendConnection.Services;
using Calsarix.Contracts;
using Calsarix.Library.Style;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Timers;
using System.Xml;

namespace Calsarix.Project
{
    class Project
    {
        private const int LostSignalTimeout = 180; // in seconds
        private const int DefaultCheckSignalInterval = 10000; // in milliseconds

        private System.Timers.Timer checkSignalTimer;

        public string MapFile { get; set; }
        public string StyleFile { get; set; }
        public Library.Geometry.Rect MapBounds { get; set; }
        
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }

        public Dictionary<int, DynamicMapObject> RegistredObjects { get; set; }

        public Project() : this(DefaultCheckSignalInterval)
        {

        }

        public Project(int checkSignalInterval)
        {
            // The timer starts at construction and raises Elapsed on a thread-pool thread every
            // interval, 10,000 ms by default, until Close disposes it.
            checkSignalTimer = new Timer(checkSignalInterval);
            checkSignalTimer.Elapsed += checkSignalTimer_Elapsed;
            checkSignalTimer.Start();
        }

        public void Close()
        {
            checkSignalTimer.Dispose();
        }

        private void checkSignalTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var timeout = TimeSpan.FromSeconds(LostSignalTimeout);

            foreach (DynamicMapObject registred in RegistredObjects.Values)
            {
                // An object last updated more than 180 seconds ago is marked Offline. One never
                // updated still has LastUpdate at DateTime.MinValue, so it is marked on the first
                // tick.
                if ((DateTime.Now - registred.LastUpdate) > timeout)
                    registred.Status = MapObjectStatus.Offline;
            }
        }
    }

    [Export]
    class ProjectManager
    {
        [Import(typeof(IIpcService))]
        private IIpcService ipcService = null;

        public Project Load(string filePath)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as DTDs, aren't
            // fetched.
            document.XmlResolver = null;
            document.Load(filePath);

            // Only the first element of each name is read; a missing element yields null, and
            // InnerText then throws.
            XmlNode mapFile = document.GetElementsByTagName("mapFile")[0];
            XmlNode styleFile = document.GetElementsByTagName("styleFile")[0];
            XmlNode registred = document.GetElementsByTagName("registredItems")[0];

            Project result = new Project()
            {
                MapFile = mapFile.InnerText,
                StyleFile = styleFile.InnerText,
                RegistredObjects = getRegistredObjects(registred.InnerText)
            };

            return result;
        }

        Dictionary<int, DynamicMapObject> getRegistredObjects(string nonParsedIds)
        {
            // One StyleSheet instance, an 8-pixel circle template targeting people, is shared by
            // every object returned.
            StyleSheet style = new StyleSheet()
            {
                SymbolTemplate = new SymbolTemplate()
                {
                    BackgroundColor = StyleHelper.CreateBrush("#FFFFFF"),
                    Color = StyleHelper.CreateBrush("#0000FF"),
                    Size = 8,
                    Type = SymbolType.Circle
                },
                Target = Library.Style.MapElement.Person
            };

            var splitted = nonParsedIds.Split(new char[] {','});
            // "3,7,12" gives [3, 7, 12]; an empty or non-numeric entry makes int.Parse throw
            // FormatException.
            int[] ids = splitted.Select((i)=> int.Parse(i)).ToArray();
            var mapObjects = ipcService.GetMapObjects(ids);


            Dictionary<int, DynamicMapObject> result = new Dictionary<int, DynamicMapObject>();

            foreach (var mapObject in mapObjects)
            {
                var dynamicMapObject = new DynamicMapObject(mapObject);
                dynamicMapObject.Style = style;
                // Dictionary.Add throws if two returned objects share an Id.
                result.Add(dynamicMapObject.Id, dynamicMapObject);
            }

            return result;
        }
    }
}
