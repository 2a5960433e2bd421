using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Calsarix.BackendConnection.Services
{
    [Export(typeof(IIpcService))]
    public class IpcService : IIpcService
    {
        private bool isInitialized = false;
        [Import]
        private Client client = null;

        public event Calsarix.Contracts.CoordinatesEventHandler CoordinatesUpdated
        {
            add { client.UpdatesReceived += value; }
            remove { client.UpdatesReceived -= value; }
        }

        public void InitializeService()
        {
            isInitialized = true;
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        public void UnloadService()
        {
        }

        public Calsarix.Contracts.Communication.Coordinates GetLastCoordinates(int elementId)
        {
            var result = client.BackEndService.GetLastCoordinatesOfElement(elementId);
            client.CloseSimpleChannel();
            return result;
        }

        public List<Calsarix.Contracts.Communication.Coordinates> GetLastCoordinates(int elementId, int count)
        {
            var result = client.BackEndService.GetCoordinatesOfElement(elementId, count);
            client.CloseSimpleChannel();
            return result;
        }

        public List<Calsarix.Contracts.Communication.Coordinates> GetCoordinates(DateTime sinceTime)
        {
            var result = client.BackEndService.GetCoordinatesByTime(sinceTime);
            client.CloseSimpleChannel();
            return result;
        }

        public void InsertMapObject(Calsarix.Contracts.Communication.MapElement element)
        {
            var result = client.BackEndService.InsertMapObject(element);
            client.CloseSimpleChannel();
        }

        public Calsarix.Contracts.Communication.MapElement GetMapObject(int id)
        {
            var result = client.BackEndService.GetMapObject(id);
            client.CloseSimpleChannel();
            return result;
        }

        public List<Calsarix.Contracts.Communication.MapElement> GetMapObjects(int[] ids)
        {
            var result = client.BackEndService.GetMapObjects(ids);
            client.CloseSimpleChannel();
            return result;
        }

        public void UpdateMapObject(Calsarix.Contracts.Communication.MapElement mapObject)
        {
            var result = client.BackEndService.UpdateMapObject(mapObject);
            client.CloseSimpleChannel();
        }
    }
}
