/*
 * Exposes the backend to other parts of the host through IIpcService by delegating every call to
 * the shared Client. Each request method reads client.BackEndService, which opens a new channel,
 * then makes one call on it and closes that channel before returning. The update event is not held
 * here but forwarded straight to the client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;

namespace Calsarix.BackendConnection.Services
{
    [Export(typeof(IIpcService))]
    public class IpcService : IIpcService
    {
        private bool isInitialized = false;
        [Import]
        private Client client = null;

        /// <summary>
        /// Subscriptions pass through to the client's callback object; nothing is stored in this
        /// class.
        /// </summary>
        public event CoordinatesEventHandler CoordinatesUpdated
        {
            add { client.UpdatesReceived += value; }
            remove { client.UpdatesReceived -= value; }
        }

        /// <summary>
        /// Only sets the flag; the connection itself is opened and closed by the extension's
        /// Initialize and Unload.
        /// </summary>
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

        /// <summary>
        /// The result is read before CloseSimpleChannel, which closes the channel this call just
        /// opened.
        /// </summary>
        public Coordinates GetLastCoordinates(int elementId)
        {
            var result = client.BackEndService.GetLastCoordinatesOfElement(elementId);
            client.CloseSimpleChannel();
            return result;
        }

        /// <summary>
        /// count is passed to the backend unchanged.
        /// </summary>
        public List<Coordinates> GetLastCoordinates(int elementId, int count)
        {
            var result = client.BackEndService.GetCoordinatesOfElement(elementId, count);
            client.CloseSimpleChannel();
            return result;
        }

        public List<Coordinates> GetCoordinates(DateTime sinceTime)
        {
            var result = client.BackEndService.GetCoordinatesByTime(sinceTime);
            client.CloseSimpleChannel();
            return result;
        }

        public void InsertMapObject(MapElement element)
        {
            client.BackEndService.InsertMapObject(element);
            client.CloseSimpleChannel();
        }

        public MapElement GetMapObject(int id)
        {
            var result = client.BackEndService.GetMapObject(id);
            client.CloseSimpleChannel();
            return result;
        }

        public List<MapElement> GetMapObjects(int[] ids)
        {
            var result = client.BackEndService.GetMapObjects(ids);
            client.CloseSimpleChannel();
            return result;
        }

        public void UpdateMapObject(MapElement mapObject)
        {
            client.BackEndService.UpdateMapObject(mapObject);
            client.CloseSimpleChannel();
        }
    }
}
