using System;
using Siemens.Automation.Basics.Activation;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;
using log4net;

namespace Siemens.Automation.Basics.Threading.CallScheduling
{
    /// <summary>
    /// (Internal) settings for enabling/disabling <see cref="CallScheduler"/> logging
    /// </summary>
    [Private]
    static class LoggingChannelSettings
    {
        /// <summary>
        /// (Internal) Tracer instance for optional <see cref="CallScheduler"/> logging
        /// </summary>
        static readonly ITrace s_TraceImpl = TraceManager.Instance.CreateTracer("Siemens.Automation.Basics.Threading.CallScheduling.Logging");
        /// <summary>
        /// The iTrace logger is the default. It stays in use until a non-null log4net logger is
        /// passed to EnableLoggingChannel.
        /// </summary>
        static ICSLogger s_Logger = new CSLogToITrace();
        /// <summary>
        /// Channel switch only, off until EnableLoggingChannel is called. Each logger's own
        /// IsActive tells separately whether its debug level is on.
        /// </summary>
        static bool s_IsActive = false;
        static bool s_CreateObjectIds = false;

        /// <summary>
        /// (Internal) Indicates whether the trace log channel is active
        /// </summary>
        internal static bool IsActive
        {
            get
            {
                return LoggingChannelSettings.s_IsActive;
            }
        }

        /// <summary>
        /// This call scheduler should be used to log trace messages (log4net of iTrace will be chosen)
        /// </summary>
        internal static ICSLogger CSLogger
        {
            get 
            {  
                return s_Logger;
            }
        }

        /// <summary>
        /// Indicates whether object identities should be determined from runtime.
        /// </summary>
        internal static bool CreateObjectIds
        {
            get 
            {
                return s_CreateObjectIds;
            }
        }

        /// <summary>
        /// Public for DEBUG logging (diagnosis) or test purposes
        /// </summary>        
        /// <param name="activateObjectIds">Switch object id creation on if debugging with Visual Studio (you see only hash instead of meaningful numbers otherwise).</param>
        /// <param name="customLogger">If this parameter is used and non null then log4net is use as log mechanism instead of iTrace</param>
        public static void EnableLoggingChannel(bool activateObjectIds, ILog customLogger = null)
        {
            s_CreateObjectIds = activateObjectIds;

            // A null custom logger selects iTrace again, replacing any log4net logger set earlier.
            if (customLogger != null)
            {
                s_Logger = new CSLogToILog(customLogger);
            }
            else
            {
                s_Logger = new CSLogToITrace();
            }

            // Set last, after the logger and the object-id flag are in place.
            s_IsActive = true;
        }

        /// <summary>
        /// Public for DEBUG logging (diagnosis) or test purposes
        /// </summary>
        public static void DisableLoggingChannel()
        {
            // Deactivates first, then restores the iTrace logger and drops all object ids. The id
            // counter is not reset, so objects logged later get new, higher ids.
            s_IsActive = false;

            s_Logger = new CSLogToITrace();

            ObjectIdRegistry.ResetObjectIds();
        }

        /// <summary>
        /// A <see cref="ICSLogger"/> implementation on top of iTrace
        /// </summary>
        private class CSLogToITrace : ICSLogger
        {
            #region ICSLogger Members

            /// <summary>
            /// Inform if .Net FX Call Scheduler Debug Logging is switched on. 
            /// </summary>
            public bool IsActive
            {
                get 
                {
                    // Tracks only whether the tracer allows debug output; the channel switch is
                    // kept separately in LoggingChannelSettings.
                    return LoggingChannelSettings.s_TraceImpl.IsDebugAllowed;
                }
            }

            /// <summary>
            /// Log a debug message.
            /// </summary>
            /// <param name="message">The log message.</param>
            public void DebugMessage(string message)
            {
                LoggingChannelSettings.s_TraceImpl.Debug("CallScheduler.CallLogging", message);
            }

            /// <summary>
            /// Log a debug message.
            /// </summary>
            /// <param name="message">The log message.</param>
            /// <param name="exception">The exception.</param>
            public void DebugMessage(string message, Exception exception)
            {
                LoggingChannelSettings.s_TraceImpl.Debug("CallScheduler.CallLogging", message);
            }

            #endregion
        }

        /// <summary>
        /// A <see cref="ICSLogger"/> implementation on top of log4net
        /// </summary>
        private class CSLogToILog : ICSLogger
        {
            #region ICallSchedulerLog Members
            private readonly ILog m_LogImpl;

            /// <summary>
            /// Ctor. to be called for logging purposes
            /// </summary>
            /// <param name="logImpl">A non null logger instance.</param>
            public CSLogToILog(ILog logImpl)
            {
                // A null logger is rejected here, so the logging methods need no further check.
                if (logImpl == null)
                {
                    throw new ArgumentNullException("logImpl");
                }

                m_LogImpl = logImpl;
            }

            /// <summary>
            /// Inform if .Net FX Call Scheduler Debug Logging is switched on. 
            /// To be called for logging purposes
            /// </summary>
            public bool IsActive
            {
                get
                {
                    return m_LogImpl.IsDebugEnabled;
                }
            }

            /// <summary>
            /// Log a debug message.
            /// To be called for logging purposes
            /// </summary>
            /// <param name="message">The log message.</param>
            public void DebugMessage(string message)
            {
                this.m_LogImpl.Debug(message);
            }

            /// <summary>
            /// Log a debug message and the exception (if given).
            /// To be called for logging purposes
            /// </summary>
            /// <param name="message">The log message.</param>
            /// <param name="exception">The exception.</param>
            public void DebugMessage(string message, Exception exception)
            {
                this.m_LogImpl.Debug(message, exception);
            }

            #endregion
        }


        /// <summary>
        /// A compatible shortend interface for log4net <see cref="ILog"/>
        /// </summary>
        internal interface ICSLogger
        {
            /// <summary>
            /// IsActive maps to IsDebugEnabled for log4net and to IsDebugAllowed for iTrace.
            /// </summary>
            bool IsActive { get; }

            void DebugMessage(string message);
            void DebugMessage(string message, Exception exception);
        }
    }
}
