/*
 * Logging service with five levels: debug, info, warn, error and fatal. Each level is offered in
 * three overloads: a plain message object, a format string with arguments, and a message with an
 * exception.
 */
using System;

namespace Calsarix.Contracts
{
    public interface ILoggingService : IService
    {
        void LogDebug(object message);

        void LogDebug(string format, params object[] arg0);

        void LogDebug(object message, Exception exception);

        void LogError(object message);

        void LogError(string format, params object[] arg0);

        void LogError(object message, Exception exception);

        void LogFatal(object message);

        void LogFatal(string format, params object[] arg0);

        void LogFatal(object message, Exception exception);

        void LogInfo(object message);

        void LogInfo(string format, params object[] arg0);

        void LogInfo(object message, Exception exception);

        void LogWarn(object message);

        void LogWarn(string format, params object[] arg0);

        void LogWarn(object message, Exception exception);
    }
}
