/*
 * Defines generic persistence operations for one entity type. Queries are written as NHibernate
 * detached criteria, started from the Criteria property and then passed to the Find, Count and
 * Exists methods.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Calsarix.BackEnd.Database
{
    public interface IRepository<T>
    {
        DetachedCriteria Criteria { get; }

        T Get(object id);

        void SaveOrUpdate(T entity);

        void Delete(T entity);

        IEnumerable<T> FindAll(DetachedCriteria criteria);
        IEnumerable<T> FindAll(DetachedCriteria criteria, params Order[] orders);
        IEnumerable<T> FindAll(DetachedCriteria criteria, int firstResult, int numberOfResults, params Order[] orders);

        T FindOne(DetachedCriteria criteria);
        T FindFirst(DetachedCriteria criteria);

        long Count(DetachedCriteria criteria);

        bool Exists(DetachedCriteria criteria);
    }
}
