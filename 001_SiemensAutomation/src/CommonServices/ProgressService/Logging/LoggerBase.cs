/*
 * Shared base for progress loggers. It writes text to a file named after its creation time in the
 * ProgressLogging directory under the temp folder, and tracks the indent level, current percentage
 * and a running line count that subclasses use to format lines. An optional ProgressLogging.conf
 * in the same folder can list CALLSTACKLINE:n entries; when LineCount is set to such an n, the
 * current stack trace is written to its own file. Errors while setting up the file, writing lines
 * or dumping a stack are caught and ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Siemens.Automation.CommonServices.ProgressService.Logging
{
    internal abstract class LoggerBase : IProgressLogging, IDisposable
    {
        #region Private Members

        private readonly object m_Lock = new object();
        private int m_LineCount;

        #endregion

        #region Properties

        protected string CurrentTimeStamp
        {
            // Local time with four fractional-second digits, in the form yyyy-MM-dd HH:mm:ss.ffff.
            get { return String.Format("{0:yyyy-MM-dd HH:mm:ss.ffff}", DateTime.UtcNow.ToLocalTime()); }
        }

        protected string LoggingFileExtension { get; }

        protected string LoggingFile
        {
            get { return Path.Combine(LoggingPath, FileTimeStamp + "." + LoggingFileExtension); }
        }

        protected string LoggingConfigurationFile
        {
            get { return Path.Combine(LoggingPath, "ProgressLogging.conf"); }
        }

        protected string[] LoggingConfiguration { get; }

        /// <summary>
        /// Evaluated once per instance at construction, so the log file and every call-stack file
        /// of one logger share this stamp.
        /// </summary>
        protected string FileTimeStamp { get; } = String.Format("{0:yyyy-MM-dd_HH-mm-ss_ffff}", DateTime.UtcNow.ToLocalTime());

        protected string LoggingPath { get; } = Path.Combine(Path.GetTempPath(), "ProgressLogging");

        protected int IndentLevel { get; private set; }

        protected int Percentage { get; private set; }

        protected int LineCount
        {
            get { return m_LineCount; }
            // Every assignment runs the dump check, so a configured line dumps the stack when the
            // count reaches it.
            set
            {
                m_LineCount = value;
                if (CallStackLines.Contains(value))
                {
                    DumpCallStack(value);
                }
            }
        }

        protected HashSet<int> CallStackLines { get; } = new HashSet<int>();

        #endregion

        #region Constructor

        /// <summary>
        /// The directory and configuration are handled before the writer is created. If any step
        /// throws, the writer stays null, and later writes are dropped by the catch in Output.
        /// </summary>
        protected LoggerBase(string loggingFileExtension = "log")
        {
            LoggingFileExtension = loggingFileExtension;

            lock (m_Lock)
            {
                try
                {
                    if (!Directory.Exists(LoggingPath))
                    {
                        Directory.CreateDirectory(LoggingPath);
                    }

                    if (File.Exists(LoggingConfigurationFile))
                    {
                        // Blank and whitespace-only lines are dropped before parsing.
                        LoggingConfiguration = File.ReadAllLines(LoggingConfigurationFile).Where(a => !String.IsNullOrWhiteSpace(a)).ToArray();
                        ParseConfiguration();
                    }
                    m_StreamWriter = new StreamWriter(LoggingFile);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Methods

        #region Virtual methods

        public virtual void NewCascadeScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public virtual void NewPhaseScope(int percentage, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public virtual void NewProgressScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public virtual void ProgressScopeUpdate(UpdateParameters parameters)
        {
        }

        public virtual void UpdateProgressPercentage(int percentage)
        {
            Percentage = percentage;
        }

        /// <summary>
        /// Flushes only when a cascade scope closes; other scope types leave buffered text in the
        /// writer.
        /// </summary>
        public virtual void DisposeScopeBase(Type scopeBaseType)
        {
            // Flush when a CASCADE scope is closed
            if (scopeBaseType == typeof(CascadeScope))
            {
                Flush();
            }
        }

        public virtual void DebugOutput(string message)
        {
        }

        #endregion

        public string Timestamp
        {
            get { return CurrentTimeStamp; }
        }

        protected void IncreaseIndent()
        {
            IndentLevel++;
        }

        protected void DecreaseIndent()
        {
            // Never goes below zero, so an unmatched decrease cannot produce a negative indent.
            IndentLevel = IndentLevel > 0 ? IndentLevel - 1 : 0;
        }

        protected void OutputLine(string line)
        {
            Output(line + Environment.NewLine);
        }

        /// <summary>
        /// The lock serialises writes from several threads. Any write exception, including one
        /// caused by a missing writer, is ignored.
        /// </summary>
        protected void Output(string line)
        {
            lock (m_Lock)
            {
                try
                {
                    m_StreamWriter.Write(line);
                }
                catch
                {
                }
            }
        }

        protected string CallStackFile(int callStackLine)
        {
            return Path.Combine(LoggingPath, $"{FileTimeStamp}-{callStackLine:D7}");
        }

        /// <summary>
        /// Unlike Output, this is not locked.
        /// </summary>
        protected void Flush()
        {
            m_StreamWriter?.Flush();
        }

        public void Dispose()
        {
            m_StreamWriter?.Close();
            m_StreamWriter?.Dispose();
        }

        private readonly StreamWriter m_StreamWriter;

        private void ParseConfiguration()
        {
            foreach (var config in LoggingConfiguration)
            {
                // Trimmed and upper-cased with the invariant culture, so an entry written as
                // callStackLine: 120 adds 120.
                var configUpperCase = config.Trim().ToUpper(CultureInfo.InvariantCulture);

                if (configUpperCase.StartsWith("CALLSTACKLINE:"))
                {
                    var callStack = Convert.ToInt32(configUpperCase.Replace("CALLSTACKLINE:", "").Trim());
                    CallStackLines.Add(callStack);
                }
            }
        }

        private void DumpCallStack(int callStackLine)
        {
            try
            {
                // Environment.StackTrace captures the thread that set LineCount, so the file shows
                // the call path of the line that reached the configured number.
                File.WriteAllText(CallStackFile(callStackLine), Environment.StackTrace);
            }
            catch
            {
            }
        }

        #endregion
    }
}
