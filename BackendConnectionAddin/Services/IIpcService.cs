/*
 * Declares the operations other add-ins use to read and write coordinates and map elements on the
 * backend, plus an event for pushed coordinate updates.
 */
using System;
using System.Collections.Generic;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;

namespace Calsarix.BackendConnection.Services
{
    public interface IIpcService : IService
    {
        event CoordinatesEventHandler CoordinatesUpdated;
        List<Coordinates> GetCoordinates(DateTime sinceTime);
        Coordinates GetLastCoordinates(int elementId);
        List<Coordinates> GetLastCoordinates(int elementId, int count);
        void InsertMapObject(MapElement mapObject);
        MapElement GetMapObject(int id);
        List<MapElement> GetMapObjects(int[] ids);
        void UpdateMapObject(MapElement mapObject);
    }
}
