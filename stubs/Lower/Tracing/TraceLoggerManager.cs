// Stand-in for the host's Siemens.Automation.Tracing.Log4NetApi.Log4Net.TraceLoggerManager and
// ITraceLoggerManager: create named loggers of the tracing library, here log4net loggers of the
// repository of the calling assembly.
using System;
using log4net;

namespace Siemens.Automation.Tracing.Log4NetApi.Log4Net
{
    /// <summary>Creates named loggers.</summary>
    public interface ITraceLoggerManager
    {
        /// <summary>Creates the logger of the given name.</summary>
        ITraceLogger CreateLogger(string name);
    }

    /// <summary>Creates log4net loggers.</summary>
    public class TraceLoggerManager : ITraceLoggerManager
    {
        /// <summary>Creates the log4net logger of the given name.</summary>
        public ITraceLogger CreateLogger(string name)
        {
            return new TraceLogger(LogManager.GetLogger(typeof(TraceLoggerManager).Assembly, name));
        }

        private sealed class TraceLogger : ITraceLogger
        {
            private readonly ILog m_Log;

            public TraceLogger(ILog log)
            {
                m_Log = log;
            }

        public bool IsFatalAllowed { get { return m_Log.IsFatalEnabled; } }
        public void Fatal(string message) { m_Log.Fatal(message); }
        public void Fatal(string message, Exception exception) { m_Log.Fatal(message, exception); }
        public void Fatal(string format, params object[] args) { m_Log.FatalFormat(format, args); }
        public void Fatal(string format, object arg0) { m_Log.FatalFormat(format, arg0); }
        public void Fatal(string format, object arg0, object arg1) { m_Log.FatalFormat(format, arg0, arg1); }
        public void Fatal(string format, object arg0, object arg1, object arg2) { m_Log.FatalFormat(format, arg0, arg1, arg2); }

        public bool IsErrorAllowed { get { return m_Log.IsErrorEnabled; } }
        public void Error(string message) { m_Log.Error(message); }
        public void Error(string message, Exception exception) { m_Log.Error(message, exception); }
        public void Error(string format, params object[] args) { m_Log.ErrorFormat(format, args); }
        public void Error(string format, object arg0) { m_Log.ErrorFormat(format, arg0); }
        public void Error(string format, object arg0, object arg1) { m_Log.ErrorFormat(format, arg0, arg1); }
        public void Error(string format, object arg0, object arg1, object arg2) { m_Log.ErrorFormat(format, arg0, arg1, arg2); }

        public bool IsWarningAllowed { get { return m_Log.IsWarnEnabled; } }
        public void Warning(string message) { m_Log.Warn(message); }
        public void Warning(string message, Exception exception) { m_Log.Warn(message, exception); }
        public void Warning(string format, params object[] args) { m_Log.WarnFormat(format, args); }
        public void Warning(string format, object arg0) { m_Log.WarnFormat(format, arg0); }
        public void Warning(string format, object arg0, object arg1) { m_Log.WarnFormat(format, arg0, arg1); }
        public void Warning(string format, object arg0, object arg1, object arg2) { m_Log.WarnFormat(format, arg0, arg1, arg2); }

        public bool IsInfoAllowed { get { return m_Log.IsInfoEnabled; } }
        public void Info(string message) { m_Log.Info(message); }
        public void Info(string message, Exception exception) { m_Log.Info(message, exception); }
        public void Info(string format, params object[] args) { m_Log.InfoFormat(format, args); }
        public void Info(string format, object arg0) { m_Log.InfoFormat(format, arg0); }
        public void Info(string format, object arg0, object arg1) { m_Log.InfoFormat(format, arg0, arg1); }
        public void Info(string format, object arg0, object arg1, object arg2) { m_Log.InfoFormat(format, arg0, arg1, arg2); }

        public bool IsDebugAllowed { get { return m_Log.IsDebugEnabled; } }
        public void Debug(string message) { m_Log.Debug(message); }
        public void Debug(string message, Exception exception) { m_Log.Debug(message, exception); }
        public void Debug(string format, params object[] args) { m_Log.DebugFormat(format, args); }
        public void Debug(string format, object arg0) { m_Log.DebugFormat(format, arg0); }
        public void Debug(string format, object arg0, object arg1) { m_Log.DebugFormat(format, arg0, arg1); }
        public void Debug(string format, object arg0, object arg1, object arg2) { m_Log.DebugFormat(format, arg0, arg1, arg2); }
        }
    }
}
