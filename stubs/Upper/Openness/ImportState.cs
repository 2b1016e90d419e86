// Stand-in for the openness import state (Siemens.Automation.Openness.ObjectModel.DataExchange): per working
// context, the root objects of the import that runs and whether it met a scenario it cannot recover from.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Openness.ObjectModel.DataExchange
{
    public interface IImportState
    {
        /// <summary>The root objects of the running import; null when none runs.</summary>
        IBrowsableCollection RootObjects { get; }

        void NonRecoverableScenarioEncountered();
    }

    public static class DataExchangeFactory
    {
        private sealed class ImportState : IImportState
        {
            public IBrowsableCollection RootObjects { get; set; }

            public bool NonRecoverable { get; private set; }

            public void NonRecoverableScenarioEncountered() { NonRecoverable = true; }
        }

        private static readonly ConditionalWeakTable<IWorkingContext, ImportState> s_states = new ConditionalWeakTable<IWorkingContext, ImportState>();

        /// <param name="shared">True: the one state of the working context; false: a state of its own.</param>
        public static IImportState CreateImportStateInstance(IWorkingContext workingContext, bool shared)
        {
            if (workingContext == null) { throw new System.ArgumentNullException("workingContext"); }
            return shared ? s_states.GetValue(workingContext, w => new ImportState()) : new ImportState();
        }

        public static IImportState CreateImportStateInstance(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new System.ArgumentNullException("workingContext"); }
            return s_states.GetValue(workingContext, w => new ImportState());
        }
    }
}
