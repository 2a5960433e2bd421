/*
 * Exposes the back-end database to remote callers over a service contract. Each call is forwarded
 * to the database service that MEF imports. Because the class is a singleton service, the one
 * object passed to ServiceHost in IpcExtension handles every call, and the imported field is
 * shared across them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsarix.Contracts.Communication;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Calsarix.BackEnd.Services;

namespace Calsarix.Communication
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    [Export]
    public class BackEndService : IBackEndService
    {
        /// <summary>
        /// MEF fills this when it composes the export. It stays null until then, so no method can
        /// run before composition.
        /// </summary>
        [Import]
        private IBackEndDatabaseService databaseService = null;

        #region IBackEndService Members

        public List<Coordinates> GetCoordinatesByTime(DateTime sinceTime)
        {
            // ToList runs the query here, before the result leaves the method.
            return databaseService.GetCoordinates(sinceTime).ToList();
        }

        public List<Coordinates> GetCoordinatesOfElement(int elementId, int count)
        {
            return databaseService.GetLastCoordinates(elementId, count).ToList();
        }

        public Coordinates GetLastCoordinatesOfElement(int elementId)
        {
            return databaseService.GetLastCoordinates(elementId);
        }

        public MapElement GetMapObject(int id)
        {
            return databaseService.GetElement(id);
        }

        public List<MapElement> GetMapObjects(int[] ids)
        {
            var result = new List<MapElement>();
            // One lookup is made per id, in array order. Duplicate ids give duplicate entries, and
            // whatever GetElement returns for an id is added as is.
            foreach (var id in ids) result.Add(databaseService.GetElement(id));
            return result;
        }

        public bool InsertMapObject(MapElement mapObject)
        {
            databaseService.InsertElement(mapObject);
            // True is returned once InsertElement returns. An exception from it propagates to the
            // caller.
            return true;
        }

        public bool UpdateMapObject(MapElement mapObject)
        {
            databaseService.UpdateElement(mapObject);
            return true;
        }

        #endregion
    }
}
