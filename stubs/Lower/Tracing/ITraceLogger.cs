// Stand-in for the host's Siemens.Automation.Tracing.Log4NetApi.Log4Net.ITraceLogger: a named
// logger of the tracing library, written over log4net.
using System;

namespace Siemens.Automation.Tracing.Log4NetApi.Log4Net
{
    /// <summary>A named logger with the levels Fatal, Error, Warning, Info and Debug.</summary>
    public interface ITraceLogger
    {
        /// <summary>
        /// Whether messages of level Fatal are written.
        /// </summary>
        bool IsFatalAllowed { get; }

        /// <summary>
        /// Writes a message at level Fatal.
        /// </summary>
        void Fatal(string message);

        /// <summary>
        /// Writes a message and the exception that caused it at level Fatal.
        /// </summary>
        void Fatal(string message, Exception exception);

        /// <summary>
        /// Writes a formatted message at level Fatal.
        /// </summary>
        void Fatal(string format, params object[] args);

        /// <summary>
        /// Writes a formatted message with one argument at level Fatal.
        /// </summary>
        void Fatal(string format, object arg0);

        /// <summary>
        /// Writes a formatted message with two arguments at level Fatal.
        /// </summary>
        void Fatal(string format, object arg0, object arg1);

        /// <summary>
        /// Writes a formatted message with three arguments at level Fatal.
        /// </summary>
        void Fatal(string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Whether messages of level Error are written.
        /// </summary>
        bool IsErrorAllowed { get; }

        /// <summary>
        /// Writes a message at level Error.
        /// </summary>
        void Error(string message);

        /// <summary>
        /// Writes a message and the exception that caused it at level Error.
        /// </summary>
        void Error(string message, Exception exception);

        /// <summary>
        /// Writes a formatted message at level Error.
        /// </summary>
        void Error(string format, params object[] args);

        /// <summary>
        /// Writes a formatted message with one argument at level Error.
        /// </summary>
        void Error(string format, object arg0);

        /// <summary>
        /// Writes a formatted message with two arguments at level Error.
        /// </summary>
        void Error(string format, object arg0, object arg1);

        /// <summary>
        /// Writes a formatted message with three arguments at level Error.
        /// </summary>
        void Error(string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Whether messages of level Warning are written.
        /// </summary>
        bool IsWarningAllowed { get; }

        /// <summary>
        /// Writes a message at level Warning.
        /// </summary>
        void Warning(string message);

        /// <summary>
        /// Writes a message and the exception that caused it at level Warning.
        /// </summary>
        void Warning(string message, Exception exception);

        /// <summary>
        /// Writes a formatted message at level Warning.
        /// </summary>
        void Warning(string format, params object[] args);

        /// <summary>
        /// Writes a formatted message with one argument at level Warning.
        /// </summary>
        void Warning(string format, object arg0);

        /// <summary>
        /// Writes a formatted message with two arguments at level Warning.
        /// </summary>
        void Warning(string format, object arg0, object arg1);

        /// <summary>
        /// Writes a formatted message with three arguments at level Warning.
        /// </summary>
        void Warning(string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Whether messages of level Info are written.
        /// </summary>
        bool IsInfoAllowed { get; }

        /// <summary>
        /// Writes a message at level Info.
        /// </summary>
        void Info(string message);

        /// <summary>
        /// Writes a message and the exception that caused it at level Info.
        /// </summary>
        void Info(string message, Exception exception);

        /// <summary>
        /// Writes a formatted message at level Info.
        /// </summary>
        void Info(string format, params object[] args);

        /// <summary>
        /// Writes a formatted message with one argument at level Info.
        /// </summary>
        void Info(string format, object arg0);

        /// <summary>
        /// Writes a formatted message with two arguments at level Info.
        /// </summary>
        void Info(string format, object arg0, object arg1);

        /// <summary>
        /// Writes a formatted message with three arguments at level Info.
        /// </summary>
        void Info(string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Whether messages of level Debug are written.
        /// </summary>
        bool IsDebugAllowed { get; }

        /// <summary>
        /// Writes a message at level Debug.
        /// </summary>
        void Debug(string message);

        /// <summary>
        /// Writes a message and the exception that caused it at level Debug.
        /// </summary>
        void Debug(string message, Exception exception);

        /// <summary>
        /// Writes a formatted message at level Debug.
        /// </summary>
        void Debug(string format, params object[] args);

        /// <summary>
        /// Writes a formatted message with one argument at level Debug.
        /// </summary>
        void Debug(string format, object arg0);

        /// <summary>
        /// Writes a formatted message with two arguments at level Debug.
        /// </summary>
        void Debug(string format, object arg0, object arg1);

        /// <summary>
        /// Writes a formatted message with three arguments at level Debug.
        /// </summary>
        void Debug(string format, object arg0, object arg1, object arg2);
    }
}
