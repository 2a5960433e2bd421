/*
 * Service contract for a back end that returns stored coordinates, filtered by time or by element.
 * It also reads map elements by one id or an array of ids, and inserts and updates them, reporting
 * success as a bool.
 */
using System;

using System.ServiceModel;
using System.Collections.Generic;

namespace Calsarix.Contracts.Communication
{
    [ServiceContract]
    public interface IBackEndService
    {
        [OperationContract]
        List<Coordinates> GetCoordinatesByTime(DateTime sinceTime);

        [OperationContract]
        Coordinates GetLastCoordinatesOfElement(int elementId);

        [OperationContract]
        List<Coordinates> GetCoordinatesOfElement(int elementId, int count);

        [OperationContract]
        bool InsertMapObject(MapElement mapObject);

        [OperationContract]
        MapElement GetMapObject(int id);

        [OperationContract]
        List<MapElement> GetMapObjects(int[] ids);

        [OperationContract]
        bool UpdateMapObject(MapElement mapObject);
    }
}
