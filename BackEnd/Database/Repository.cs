/*
 * Implements the generic repository over NHibernate, opening a fresh session for every call and
 * closing it before returning, so no session outlives a method. Writes run inside a transaction
 * that is committed before the session closes, while reads run a detached criteria against the
 * short-lived session. The paging and ordering overloads add to the criteria and then pass it on
 * to the single-argument FindAll.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Calsarix.BackEnd.Database
{
    public class Repository<T> : IRepository<T>
    {
        public Repository()
        {
            NHibernateHelper.Initialize();
        }

        /// <summary>
        /// Returns a new detached criteria on each access, so conditions added by one caller do not
        /// leak into another query.
        /// </summary>
        public DetachedCriteria Criteria
        {
            get { return DetachedCriteria.For<T>(); }
        }

        public T Get(object id)
        {
            T entity;
            using (ISession session = NHibernateHelper.OpenSession())
            {
                entity = session.Get<T>(id);
            }
            return entity;
        }

        public void SaveOrUpdate(T entity)
        {
            using (ISession session = NHibernateHelper.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    session.SaveOrUpdate(entity);
                    transaction.Commit();
                }
            }
        }

        public void Delete(T entity)
        {
            using (ISession session = NHibernateHelper.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    session.Delete(entity);
                    transaction.Commit();
                }
            }
        }

        public IEnumerable<T> FindAll(DetachedCriteria criteria)
        {
            IEnumerable<T> result;
            using (ISession session = NHibernateHelper.OpenSession())
            {
                result = criteria.GetExecutableCriteria(session).List<T>();
            }
            return result;
        }

        /// <summary>
        /// The orders are added to the passed criteria object itself. A null array is accepted and
        /// simply adds nothing.
        /// </summary>
        public IEnumerable<T> FindAll(DetachedCriteria criteria, params Order[] orders)
        {
            if (orders != null)
            {
                foreach (Order order in orders)
                {
                    criteria.AddOrder(order);
                }
            }
            return FindAll(criteria);
        }

        /// <summary>
        /// For example, firstResult 20 and numberOfResults 10 return rows 21 to 30 of the ordered
        /// result.
        /// </summary>
        public IEnumerable<T> FindAll(DetachedCriteria criteria, int firstResult, int numberOfResults, params Order[] orders)
        {
            criteria.SetFirstResult(firstResult).SetMaxResults(numberOfResults);
            return FindAll(criteria, orders);
        }

        public T FindOne(DetachedCriteria criteria)
        {
            T result;
            using (ISession session = NHibernateHelper.OpenSession())
            {
                // UniqueResult expects at most one matching row and yields default when nothing
                // matches.
                result = criteria.GetExecutableCriteria(session).UniqueResult<T>();
            }
            return result;
        }

        public T FindFirst(DetachedCriteria criteria)
        {
            IList<T> results;
            using (ISession session = NHibernateHelper.OpenSession())
            {
                // Limits the query to a single row, so only the first match in the criteria's
                // order is fetched. An empty list gives default(T).
                results = criteria.SetFirstResult(0).SetMaxResults(1).GetExecutableCriteria(session).List<T>();
            }
            if (results.Count > 0)
                return results[0];
            else
                return default(T);
        }

        public long Count(DetachedCriteria criteria)
        {
            long result;
            using (ISession session = NHibernateHelper.OpenSession())
            {
                // Sets the row-count projection, so the query returns a single 64-bit count
                // instead of entities.
                result = Convert.ToInt64(criteria.GetExecutableCriteria(session).SetProjection(Projections.RowCountInt64()).UniqueResult());
            }
            return result;
        }

        public bool Exists(DetachedCriteria criteria)
        {
            return Count(criteria) > 0;
        }
    }
}
