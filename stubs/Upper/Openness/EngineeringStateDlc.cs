// Stand-in for the host DLC "Siemens.Automation.Openness.State": the engineering state of a working
// context as a DLC, the state that StateFactory shares for that context.
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.Openness.State
{
    public sealed class EngineeringStateDlc : Siemens.Stubs.Upper.StandInDlc, IEngineeringState
    {
        public const string ServiceId = "Siemens.Automation.Openness.State";

        private IEngineeringState m_state;

        public bool MigrationMode { get { return m_state.MigrationMode; } }
        public bool ExternalApplicationMode { get { return m_state.ExternalApplicationMode; } }
        public bool ImportMode { get { return m_state.ImportMode; } }
        public bool InternalMacroMode { get { return m_state.InternalMacroMode; } }
        public bool ExportMode { get { return m_state.ExportMode; } }

        public override bool Attach(IWorkingContext workingContext)
        {
            base.Attach(workingContext);
            m_state = StateFactory.CreateEngineeringStateInstance(workingContext, true);
            return true;
        }
    }
}
