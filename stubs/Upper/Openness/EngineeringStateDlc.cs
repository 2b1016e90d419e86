// Stand-in for the host DLC "Siemens.Automation.Openness.State": the engineering state of a working
// context as a DLC, the state that StateFactory shares for that context.
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.Openness.State
{
    public sealed class EngineeringStateDlc : IDlc, IEngineeringState
    {
        public const string ServiceId = "Siemens.Automation.Openness.State";

        private IEngineeringState m_state;

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

        public bool MigrationMode { get { return m_state.MigrationMode; } }
        public bool ExternalApplicationMode { get { return m_state.ExternalApplicationMode; } }
        public bool ImportMode { get { return m_state.ImportMode; } }
        public bool InternalMacroMode { get { return m_state.InternalMacroMode; } }
        public bool ExportMode { get { return m_state.ExportMode; } }

        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            WorkingContext = workingContext;
            m_state = StateFactory.CreateEngineeringStateInstance(workingContext, true);
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }
}
