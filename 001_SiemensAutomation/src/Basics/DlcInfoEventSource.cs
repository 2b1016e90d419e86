/*
 * Publishes DLC lifecycle tracing as an EventSource, covering instance creation, attach,
 * post-attach, pre-detach, detach and clone. Callers reach the single instance through Logger and
 * call the interface methods. Those methods check the enable state, turn the metadata and working
 * context into strings, and forward them to private event methods that write events 1 to 6. An
 * event is written only when the switch set by EnableProvider is on and a listener is active on
 * the source. A command id stored by SetCommandId is added as the last value of every event
 * written after it.
 */
using System;
using System.Diagnostics.Tracing;

namespace Siemens.Automation.Basics
{

    /// <summary>
    /// Tracing tools subscribe to these events by the Name given here.
    /// </summary>
    [EventSource(Name = EventSourceName)]
    internal sealed class DlcInfoEventSource : EventSource, IDlcInfoEventSource
    {
        /// <summary>
        /// Starts false, so no event is written and IsEnabledOpenProject reports false until
        /// EnableProvider(true) is called.
        /// </summary>
        bool m_Enabled;
        /// <summary>
        /// Created once when the class is first used; DlcCacheBase casts this property back to
        /// DlcInfoEventSource to read IsEnabledOpenProject before timing a pre-detach or detach.
        /// </summary>
        public static IDlcInfoEventSource Logger { get; } = new DlcInfoEventSource();

        /// <summary>
        /// Every private event method writes this field as its last payload value, in place of its
        /// own optional commandId parameter.
        /// </summary>
        private string commandId;
        /// <summary>
        /// Task values group the six events; each constant is used by the Event attribute of the
        /// matching private method below.
        /// </summary>
        public static class Tasks
        {
            public const EventTask DlcInstanceCreated = (EventTask)1;
            public const EventTask DlcAttached = (EventTask)2;
            public const EventTask DlcPostAttached = (EventTask)3;
            public const EventTask DlcPreDetached = (EventTask)4;
            public const EventTask DlcDetached = (EventTask)5;
            public const EventTask DlcClonedTo = (EventTask)6;
        }
        public const string EventSourceName = "Siemens-Automation-Basics-DlcInfo";

        internal DlcInfoEventSource()
        {
        }

        /// <summary>
        /// The service id comes from the metadata, and the type, environment and scope come from
        /// the working context; both arguments are dereferenced only after the enable check, so
        /// while tracing is off a null passes without error.
        /// </summary>
        void IDlcInfoEventSource.DlcInstanceCreated(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                String serviceId = dlcMetaInfo.ServiceId;
                String wcType = (workingContext.IsViewContext) ? "UI" : "BL"; //sadly we don't have a enum here..
                String wcEnvironment = workingContext.WorkingContextEnvironment.ToString();
                // A null scope is replaced by fixed text, so the payload field always holds a
                // string.
                String wcScope = workingContext.Scope ?? "No Scope Specified";

                // threadId + "" renders the number in decimal, so 12 becomes "12", to match the
                // String parameter of the private event method.
                DlcInstanceCreated(serviceId, wcType, wcEnvironment, wcScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId+"");
            }
        }

        void IDlcInfoEventSource.DlcAttached(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                String serviceId = dlcMetaInfo.ServiceId;
                String wcType = (workingContext.IsViewContext) ? "UI" : "BL"; //sadly we don't have a enum here..
                String wcEnvironment = workingContext.WorkingContextEnvironment.ToString();
                String wcScope = workingContext.Scope ?? "No Scope Specified";

                DlcAttached(serviceId, wcType, wcEnvironment, wcScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId+"");
            }
        }

        void IDlcInfoEventSource.DlcPostAttached(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                String serviceId = dlcMetaInfo.ServiceId;
                String wcType = (workingContext.IsViewContext) ? "UI" : "BL"; //sadly we don't have a enum here..
                String wcEnvironment = workingContext.WorkingContextEnvironment.ToString();
                String wcScope = workingContext.Scope ?? "No Scope Specified";

                DlcPostAttached(serviceId, wcType, wcEnvironment, wcScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId+"");
            }
        }

        void IDlcInfoEventSource.DlcClonedTo(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                String serviceId = dlcMetaInfo.ServiceId;
                String wcType = (workingContext.IsViewContext) ? "UI" : "BL"; //sadly we don't have a enum here..
                String wcEnvironment = workingContext.WorkingContextEnvironment.ToString();
                String wcScope = workingContext.Scope ?? "No Scope Specified";

                // this resolves to the private overload with string parameters, because an
                // explicit interface member cannot be called by its simple name.
                this.DlcClonedTo(serviceId, wcType, wcEnvironment, wcScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId+"");
            }
        }

        /// <summary>
        /// Pre-detach and detach events carry only the DLC name, timing and thread, with no working
        /// context fields.
        /// </summary>
        void IDlcInfoEventSource.DlcPredetached(string dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                DlcPreDetached(dlcName, durationAsMiliseconds, eventStartTime, eventStopTime, threadId + "");
            }
        }

        void IDlcInfoEventSource.DlcDetached(string dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId)
        {
            if (IsEventSourceEnabled())
            {
                DlcDetached(dlcName, durationAsMiliseconds, eventStartTime, eventStopTime, threadId + "");
            }
        }

        /// <summary>
        /// The id in the attribute must equal the eventId passed to WriteEvent, since EventSource
        /// matches them; the Message formats only the first payload value.
        /// </summary>
        [Event(1, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcInstanceCreated)]
        private void DlcInstanceCreated(String dlcName, String workingContextType, String workingContextEnvironment, String workingContextScope, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 1;
            // With nine values, this call goes through the WriteEvent overload that takes an
            // object array.
            WriteEvent(eventId, dlcName, workingContextType, workingContextEnvironment, workingContextScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        [Event(2, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcAttached)]
        private void DlcAttached(String dlcName, String workingContextType, String workingContextEnvironment, String workingContextScope, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 2;
            WriteEvent(eventId, dlcName, workingContextType, workingContextEnvironment, workingContextScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        [Event(3, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcPostAttached)]
        private void DlcPostAttached(String dlcName, String workingContextType, String workingContextEnvironment, String workingContextScope, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 3;
            WriteEvent(eventId, dlcName, workingContextType, workingContextEnvironment, workingContextScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        [Event(4, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcPreDetached)]
        private void DlcPreDetached(String dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 4;
            // Six values are written here: name, duration, start, stop, thread and command id.
            WriteEvent(eventId, dlcName, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        [Event(5, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcDetached)]
        private void DlcDetached(String dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 5;
            WriteEvent(eventId, dlcName, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        [Event(6, Message = "DlcInfoEventSource: {0}", Opcode = EventOpcode.Info, Level = EventLevel.Informational, Task = Tasks.DlcClonedTo)]
        private void DlcClonedTo(String dlcName, String workingContextType, String workingContextEnvironment, String workingContextScope, string durationAsMiliseconds, string eventStartTime, string eventStopTime, String threadId, String commandId = null)
        {
            const int eventId = 6;
            WriteEvent(eventId, dlcName, workingContextType, workingContextEnvironment, workingContextScope, durationAsMiliseconds, eventStartTime, eventStopTime, threadId, this.commandId);
        }

        private bool IsEventSourceEnabled()
        {
            // IsEnabled() from EventSource is true only while some listener or session has enabled
            // the source, so the local switch and a listener are both required.
            return m_Enabled && IsEnabled();
        }
        /// <summary>
        /// Sets only the local switch; whether a listener is attached is tracked separately by
        /// EventSource.
        /// </summary>
        internal void EnableProvider(bool enable)
        {
            m_Enabled = enable;
        }
        /// <summary>
        /// Reports only the local switch, so DlcCacheBase measures durations whenever it is set,
        /// even when no listener exists and the resulting logging call writes nothing.
        /// </summary>
        public bool IsEnabledOpenProject => m_Enabled;

        /// <summary>
        /// The stored id stays on all later events until it is replaced, and no lock guards the
        /// field.
        /// </summary>
        internal void SetCommandId(string commandId)
        {
            this.commandId = commandId;
        }
    }
}
