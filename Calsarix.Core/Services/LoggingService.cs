/*
 * Wraps a log4net logger behind ILoggingService and exports it through MEF. When composition has
 * satisfied this part's imports, OnImportsSatisfied calls InitializeService, which fetches the
 * logger. Every Log method then forwards to the matching log4net call.
 */
using System.ComponentModel.Composition;
using log4net;
using Calsarix.Contracts;

namespace Calsarix.Core.Services
{
    [Export(typeof(ILoggingService))]
    public class LoggingService:ILoggingService, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Stays null until InitializeService runs, so any Log call made before then throws
        /// NullReferenceException.
        /// </summary>
        private ILog log;

        private bool isInitialized;
        public bool IsInitialized
        {
            get { return isInitialized; }
            private set { isInitialized = value; }
        }

        /// <summary>
        /// Метод инициализации сервиса
        /// </summary>
        public void InitializeService()
        {
            // The logger is named after this class, so the log4net configuration for that name
            // decides which levels are written.
            log = LogManager.GetLogger(typeof(LoggingService));
            IsInitialized = true;
        }

        /// <summary>
        /// Метод отключения сервиса
        /// </summary>
        public void UnloadService()
        {
        }




        /// <summary>
        /// Overloads that take a format string pass it and its arguments to the log4net Format
        /// call, which fills in placeholders the way string.Format does. Overloads that take an
        /// object pass it straight to log4net, with or without an exception.
        /// </summary>
        public void LogDebug(string format, params object[] parametres)
        {
            log.DebugFormat(format, parametres);
        }

        public void LogDebug(object message)
        {
            log.Debug(message);
        }

        public void LogDebug(object message, System.Exception exception)
        {
            log.Debug(message, exception);
        }

        public void LogError(object message)
        {
            log.Error(message);
        }

        public void LogError(string format, params object[] parametres)
        {
            log.ErrorFormat(format, parametres);
        }

        public void LogError(object message, System.Exception exception)
        {
            log.Error(message, exception);
        }

        public void LogFatal(object message)
        {
            log.Fatal(message);
        }

        public void LogFatal(string format, params object[] parametres)
        {
            log.FatalFormat(format, parametres);
        }

        public void LogFatal(object message, System.Exception exception)
        {
            log.Fatal(message, exception);
        }

        public void LogInfo(object message)
        {
            log.Info(message);
        }

        public void LogInfo(string format, params object[] parametres)
        {
            log.InfoFormat(format, parametres);
        }

        public void LogInfo(object message, System.Exception exception)
        {
            log.Info(message, exception);
        }

        public void LogWarn(object message)
        {
            log.Warn(message);
        }

        public void LogWarn(string format, params object[] parametres)
        {
            log.WarnFormat(format, parametres);
        }

        public void LogWarn(object message, System.Exception exception)
        {
            log.Warn(message, exception);
        }

        /// <summary>
        /// MEF calls this after composition, and this call is what initializes the service, so a
        /// part obtained from the container needs no separate InitializeService call.
        /// </summary>
        public void OnImportsSatisfied()
        {
            InitializeService();
        }
    }
}
