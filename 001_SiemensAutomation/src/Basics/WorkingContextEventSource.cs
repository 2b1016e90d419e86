/*
 * Emits ETW events through the single EventSource instance Log for creating working contexts,
 * auto-loading DLCs into them and closing them. Callers pass the same id to a Start method and its
 * matching Stop method. Creation has two public NonEvent overloads that check IsEnabled and
 * flatten their arguments before calling a private event method for child or root contexts.
 */
using System;
using System.Diagnostics.Tracing;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Writes start and stop events for creating, auto-loading and closing working contexts.
    /// The id of a context pairs its start and stop events.
    /// </summary>
    [EventSource(Name = EventSourceName)]
    internal sealed class WorkingContextEventSource : EventSource
    {
        public const string EventSourceName = "Siemens-Automation-Basics-WorkingContext";

        /// <summary>
        /// The single shared instance.
        /// </summary>
        public static WorkingContextEventSource Log { get; } = new WorkingContextEventSource();

        /// <summary>
        /// Private so that Log stays the only instance.
        /// </summary>
        private WorkingContextEventSource()
        {
        }

        [NonEvent]
        public void CreateWorkingContextStart(long id, IWorkingContext parentContext, WorkingContextEnvironment workingContextEnvironment, string scope)
        {
            // Skips the hash and string work when no listener is enabled. A null scope becomes an
            // empty string, and a null parentContext throws only while the source is enabled.
            if (IsEnabled())
            {
                CreateChildWorkingContextStart(id, parentContext.GetHashCode(), workingContextEnvironment.ToString(), scope ?? string.Empty);
            }
        }

        [NonEvent]
        public void CreateWorkingContextStart(long id, bool viewContext, WorkingContextEnvironment workingContextEnvironment, string scope)
        {
            if (IsEnabled())
            {
                // A view context is logged as type "UI", any other as "BL".
                CreateRootWorkingContextStart(id, viewContext ? "UI" : "BL", workingContextEnvironment.ToString(), scope ?? string.Empty);
            }
        }

        /// <summary>
        /// Each Event attribute number must equal the first argument of WriteEvent in its body;
        /// events 1 and 2 each start a creation that event 3 stops.
        /// </summary>
        [Event(1, Level = EventLevel.Informational, Opcode = EventOpcode.Start)]
        private void CreateChildWorkingContextStart(long id, int parentHashCode, string workingContextEnvironment, string scope)
        {
            WriteEvent(1, id, parentHashCode, workingContextEnvironment, scope);
        }

        [Event(2, Level = EventLevel.Informational, Opcode = EventOpcode.Start)]
        private void CreateRootWorkingContextStart(long id, string workingContextType, string workingContextEnvironment, string scope)
        {
            WriteEvent(2, id, workingContextType, workingContextEnvironment, scope);
        }

        [Event(3, Level = EventLevel.Informational, Opcode = EventOpcode.Stop)]
        public void CreateWorkingContextStop(long id)
        {
            WriteEvent(3, id);
        }

        /// <summary>
        /// Events 4 to 7 carry only the id, which links each Start to its Stop.
        /// </summary>
        [Event(4, Level = EventLevel.Informational, Opcode = EventOpcode.Start)]
        public void AutoLoadDlcsStart(long id)
        {
            WriteEvent(4, id);
        }

        [Event(5, Level = EventLevel.Informational, Opcode = EventOpcode.Stop)]
        public void AutoLoadDlcsStop(long id)
        {
            WriteEvent(5, id);
        }

        [Event(6, Level = EventLevel.Informational, Opcode = EventOpcode.Start)]
        public void CloseWorkingContextStart(long id)
        {
            WriteEvent(6, id);
        }

        [Event(7, Level = EventLevel.Informational, Opcode = EventOpcode.Stop)]
        public void CloseWorkingContextStop(long id)
        {
            WriteEvent(7, id);
        }
    }
}
