// Stand-in for the host's trace system (Siemens.Automation.CommonTrace): named tracers that write
// the messages of the enabled levels to System.Diagnostics.Trace.
using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Siemens.Automation.CommonTrace
{
    /// <summary>The trace levels, from the most to the least verbose.</summary>
    public enum TraceLevel { Debug, Info, Warning, Error, Off }

    /// <summary>A named tracer.</summary>
    public interface ITrace
    {
        bool IsDebugAllowed { get; }
        bool IsInfoAllowed { get; }
        bool IsWarningAllowed { get; }
        bool IsErrorAllowed { get; }
        void Debug(string location, string format, params object[] args);
        void Info(string location, string format, params object[] args);
        void Warning(string location, string format, params object[] args);
        void Error(string location, string format, params object[] args);
    }
}

namespace Siemens.Automation.CommonTrace.TraceIntegrationDotNet
{
    /// <summary>Creates the tracers; <see cref="Level"/> sets which messages they write.</summary>
    public sealed class TraceManager
    {
        private readonly ConcurrentDictionary<string, ITrace> m_Tracers = new ConcurrentDictionary<string, ITrace>();

        public static TraceManager Instance { get; } = new TraceManager();

        /// <summary>The least level that is written; Warning unless set.</summary>
        public TraceLevel Level { get; set; } = TraceLevel.Warning;

        public ITrace CreateTracer(string name) => m_Tracers.GetOrAdd(name, n => new Tracer(this, n));

        private sealed class Tracer : ITrace
        {
            private readonly TraceManager m_Manager;
            private readonly string m_Name;

            public Tracer(TraceManager manager, string name) { m_Manager = manager; m_Name = name; }

            public bool IsDebugAllowed => m_Manager.Level <= TraceLevel.Debug;
            public bool IsInfoAllowed => m_Manager.Level <= TraceLevel.Info;
            public bool IsWarningAllowed => m_Manager.Level <= TraceLevel.Warning;
            public bool IsErrorAllowed => m_Manager.Level <= TraceLevel.Error;

            public void Debug(string location, string format, params object[] args) => Write(TraceLevel.Debug, location, format, args);
            public void Info(string location, string format, params object[] args) => Write(TraceLevel.Info, location, format, args);
            public void Warning(string location, string format, params object[] args) => Write(TraceLevel.Warning, location, format, args);
            public void Error(string location, string format, params object[] args) => Write(TraceLevel.Error, location, format, args);

            private void Write(TraceLevel level, string location, string format, object[] args)
            {
                if (level < m_Manager.Level) return;
                string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] {2}: {3}", level, m_Name, location, message));
            }
        }
    }
}
