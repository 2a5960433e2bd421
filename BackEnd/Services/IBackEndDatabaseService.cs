/*
 * Declares the back end's data operations on map elements and coordinates, together with service
 * lifecycle members and an event raised when coordinates are stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;

namespace Calsarix.BackEnd.Services
{
    public interface IBackEndDatabaseService : IService
    {
        event CoordinatesEventHandler CoordinatesInserted;

        IEnumerable<Coordinates> GetCoordinates(DateTime sinceTime); 
        IEnumerable<Coordinates> GetCoordinates(DateTime sinceTime, MapElement element);

        MapElement GetElement(int elementId);

        /// <summary>
        /// The count-limited overloads return the newest records first.
        /// </summary>
        IEnumerable<Coordinates> GetLastCoordinates(MapElement element, int count); 
        IEnumerable<Coordinates> GetLastCoordinates(int elementId, int count);

        Coordinates GetLastCoordinates(MapElement element);
        Coordinates GetLastCoordinates(int elementId);

        /// <summary>
        /// Returns the same records as GetCoordinates, using the given time as an inclusive lower
        /// bound.
        /// </summary>
        IEnumerable<Coordinates> GetLastCoordinates(DateTime lastUpdateTime);

        void InitializeService();
        void InsertCoordinates(float latitude, float longitude, DateTime time, int elementId);
        void InsertElement(MapElement element);
        bool IsInitialized { get; }
        void UnloadService();
        void UpdateElement(MapElement element);
    }
}
