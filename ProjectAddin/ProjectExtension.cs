/*
 * Runs the project lifecycle for the host. Opening a project loads it, opens its map file in OSM
 * binary format and subscribes to coordinate updates; each update moves a registered object and
 * asks for it to be redrawn. Closing unsubscribes and stops the project's timer.
 */
using Calsarix.BackendConnection.Services;
using Calsarix.Contracts;
using System;
using System.ComponentModel.Composition;

namespace Calsarix.Project
{
    [Export(typeof(IExtension))]
    public class ProjectExtension : IExtension
    {
        [Import]
        IFileService fileService = null; 
        [Import]
        IRenderService renderService = null;
        [Import]
        IIpcService ipcService = null;
        [Import]
        ProjectManager projectManager = null;

        Project project;

        public void Initialize()
        {
            
        }

        public void Unload()
        {
            if(project != null)
                CloseProject();
        }

        /// <summary>
        /// Exported under a contract name so ProjectFormatHandler can import it as its Open action.
        /// </summary>
        [Export("OpenProjectHandler", typeof(Action<string>))]
        public void OpenProject(string filePath)
        {
            project = projectManager.Load(filePath);
            fileService.OpenFile(project.MapFile, "OSM binary format");

            ipcService.CoordinatesUpdated += ipcService_CoordinatesUpdated;
               
        }

        void ipcService_CoordinatesUpdated(object sender, CoordinatesEventArgs e)
        {
            foreach (var location in e.Coordinates)
            {
                DynamicMapObject mapObject;
                // Coordinates for ids the project didn't register are skipped.
                if (!project.RegistredObjects.TryGetValue(location.Element.Id, out mapObject))
                    continue;
                // The setter appends to the object's trail and refreshes LastUpdate, which keeps
                // the timer from marking it Offline.
                mapObject.Position = location.Wgs84;

                renderService.RenderDynamicObject(mapObject);
            }
        }
        

        /// <summary>
        /// Also imported by ProjectFormatHandler as its Close action; it is safe to call with no
        /// project open.
        /// </summary>
        [Export("CloseProjectHandler", typeof(Action))]
        public void CloseProject()
        {
            ipcService.CoordinatesUpdated -= ipcService_CoordinatesUpdated;
            if (project != null)
                project.Close();
            project = null;
        }
    }
}
