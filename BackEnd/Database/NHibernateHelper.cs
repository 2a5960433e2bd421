/*
 * Holds one process-wide NHibernate session factory and hands out new sessions from it. The
 * factory is built from the default configuration plus the mappings found in the assembly that
 * contains Program.
 */
using System.Reflection;
using NHibernate;
using NHibernate.Cfg;

namespace Calsarix.BackEnd.Database
{
    public class NHibernateHelper
    {
        private static ISessionFactory sessionFactory;

        public static void Initialize()
        {
            Configuration configuration = new Configuration();
            configuration.Configure();
            configuration.AddAssembly(typeof(Program).Assembly);
            sessionFactory = configuration.BuildSessionFactory();
        }

        public static ISession OpenSession()
        {
            return SessionFactory.OpenSession();
        }

        /// <summary>
        /// Builds the factory on first use if Initialize was never called, so OpenSession works
        /// without any prior setup.
        /// </summary>
        private static ISessionFactory SessionFactory
        {
            get
            {
                if (sessionFactory == null)
                    Initialize();
                return sessionFactory;
            }
        }
    }
}
