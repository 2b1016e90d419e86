// Stand-in for the multiuser workflow utilities (Siemens.Automation.Multiuser.Workflow.BL.Utilities): what an
// auto-mark tracker filters by, and the multiuser state of a project's persistence. This program opens projects
// from their folder only, never as a multiuser local session or on a multiuser server; whether a persistence is
// read-only is the host persistence's own flag.
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.Multiuser.Workflow.BL.Utilities
{
    /// <summary>What a tracker keeps changes of: every object, the objects of some types, or given objects.</summary>
    public enum FilterType { None, Objects, Type }

    public static class ProjectStateInformation
    {
        /// <summary>The persistence DLC of a working context.</summary>
        private const string s_CorePersistenceId = "Siemens.Automation.ObjectFrame.CorePersistence";

        /// <summary>Whether the context's project is a local session of a multiuser server project: none is here.</summary>
        public static bool IsLocalSessionPersistenceContext(IWorkingContext workingContext) { return false; }

        /// <summary>Whether the context's project lies on a multiuser server: none is here.</summary>
        public static bool IsServerProjectPersistenceContext(IWorkingContext workingContext) { return false; }

        /// <summary>Whether the persistence the working context has loaded is read-only.</summary>
        public static bool IsReadOnlyPersistenceContext(IWorkingContext workingContext)
        {
            if (workingContext == null) { return false; }
            var persistence = workingContext.DlcManager.FindCachedDlcs(new DlcLoadFilter { ServiceIds = new[] { s_CorePersistenceId } }).OfType<ICorePersistence>().FirstOrDefault();
            return persistence != null && persistence.IsReadOnly;
        }
    }
}
