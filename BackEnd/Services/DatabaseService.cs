/*
 * Stores map elements and their timestamped coordinates through two NHibernate repositories and
 * answers queries for the newest positions. Each query method takes a fresh criteria from the
 * coordinates repository, filters it by element, by time or by both, and sorts by Time descending
 * so the newest rows come first. Inserting coordinates saves them and then notifies
 * CoordinatesInserted subscribers with the new record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Calsarix.BackEnd.Database;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;
using NHibernate.Criterion;

namespace Calsarix.BackEnd.Services
{
    [Export(typeof(IBackEndDatabaseService))]
    partial class DatabaseService : IBackEndDatabaseService
    {
        private IRepository<Coordinates> coordinatesRepository = new Repository<Coordinates>();
        private IRepository<MapElement> elementRepository = new Repository<MapElement>();

        public event CoordinatesEventHandler CoordinatesInserted;

        public void InsertCoordinates(float latitude, float longitude, DateTime time, int elementId)
        {
            // Get yields null for an unknown id, and that null is then assigned as the element.
            MapElement element = elementRepository.Get(elementId);
            Coordinates coordinates = new Coordinates()
            {
                Latitude = latitude,
                Longitude = longitude,
                Time = time,
                Element = element
            };
            coordinatesRepository.SaveOrUpdate(coordinates);
            // The event fires only after SaveOrUpdate returns, and it wraps the single record in a
            // one-item array.
            this.OnCoordinatesInserted(new CoordinatesEventArgs(new Coordinates[] { coordinates }));
        }

        public Coordinates GetLastCoordinates(int elementId)
        {
            return GetLastCoordinates(elementRepository.Get(elementId));
        }

        public Coordinates GetLastCoordinates(MapElement element)
        {
            // A null element, including one not found by id, returns null without querying.
            if (element == null)
                return null;

            DetachedCriteria criteria = coordinatesRepository.Criteria;
            // Comparing the Element association matches rows by the element's identity.
            criteria.Add(Restrictions.Eq("Element", element));
            criteria.AddOrder(Order.Desc("Time"));

            return coordinatesRepository.FindFirst(criteria);
        }

        public IEnumerable<Coordinates> GetLastCoordinates(int elementId, int count)
        {
            return GetLastCoordinates(elementRepository.Get(elementId), count);
        }

        public IEnumerable<Coordinates> GetLastCoordinates(MapElement element, int count)
        {
            DetachedCriteria criteria = coordinatesRepository.Criteria;
            criteria.Add(Restrictions.Eq("Element", element));

            // Returns at most count rows, newest first. For count 3 the query takes rows 0 to 2
            // after sorting by Time descending.
            return coordinatesRepository.FindAll(criteria, 0, count, Order.Desc("Time"));
        }

        public IEnumerable<Coordinates> GetLastCoordinates(DateTime lastUpdateTime)
        {
            return GetCoordinates(lastUpdateTime);
        }

        public IEnumerable<Coordinates> GetCoordinates(DateTime sinceTime)
        {
            DetachedCriteria criteria = coordinatesRepository.Criteria;
            // Ge makes the bound inclusive, so a record stamped exactly at sinceTime is returned.
            criteria.Add(Restrictions.Ge("Time", sinceTime));

            return coordinatesRepository.FindAll(criteria, Order.Desc("Time"));
        }

        public IEnumerable<Coordinates> GetCoordinates(DateTime sinceTime, MapElement element)
        {
            DetachedCriteria criteria = coordinatesRepository.Criteria;
            criteria.Add(Restrictions.Ge("Time", sinceTime));
            criteria.Add(Restrictions.Eq("Element", element));

            return coordinatesRepository.FindAll(criteria, Order.Desc("Time"));
        }

        public void InsertElement(MapElement element)
        {
            // SaveOrUpdate inserts or updates depending on the element's identifier, so insert and
            // update share one call.
            elementRepository.SaveOrUpdate(element);
        }

        public void UpdateElement(MapElement element)
        {
            elementRepository.SaveOrUpdate(element);
        }

        public MapElement GetElement(int elementId)
        {
            return elementRepository.Get(elementId);
        }

        protected virtual void OnCoordinatesInserted(CoordinatesEventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (CoordinatesInserted != null)
            {
                CoordinatesInserted(this, e);
            }
        }
    }
}
