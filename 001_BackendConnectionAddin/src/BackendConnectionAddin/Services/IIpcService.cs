using System;
using System.Collections.Generic;
using Calsarix.Contracts;

namespace Calsarix.BackendConnection.Services
{
    public interface IIpcService : IService
    {
        event Calsarix.Contracts.CoordinatesEventHandler CoordinatesUpdated;
        System.Collections.Generic.List<Calsarix.Contracts.Communication.Coordinates> GetCoordinates(System.DateTime sinceTime);
        Calsarix.Contracts.Communication.Coordinates GetLastCoordinates(int elementId);
        System.Collections.Generic.List<Calsarix.Contracts.Communication.Coordinates> GetLastCoordinates(int elementId, int count);
        void InsertMapObject(Calsarix.Contracts.Communication.MapElement mapObject);
        Calsarix.Contracts.Communication.MapElement GetMapObject(int id);
        System.Collections.Generic.List<Calsarix.Contracts.Communication.MapElement> GetMapObjects(int[] ids);
        void UpdateMapObject(Calsarix.Contracts.Communication.MapElement mapObject);
    }
}
