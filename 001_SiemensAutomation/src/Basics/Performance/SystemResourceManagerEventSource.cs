/*
 * Publishes GUI-resource and memory utilization as EventSource events under a fixed source name,
 * through the single Log instance. The overloads that take utilization data or no argument are
 * NonEvent helpers. They return early unless a listener has enabled the source, and otherwise
 * forward GDI and user object counts to event 1. The parameterless overload samples the current
 * process itself.
 */
using System.Diagnostics.Tracing;

namespace Siemens.Automation.Basics.Performance
{
    [EventSource(Name = EventSourceName)]
    internal sealed class SystemResourceManagerEventSource
        : EventSource, ISystemResourceManagerLogger
    {
        public const string  EventSourceName =
            "Siemens-Automation-Basics-SystemResourceManager";

        /// <summary>
        /// The private constructor keeps this the only instance, so one source of this name exists
        /// per process.
        /// </summary>
        public static SystemResourceManagerEventSource Log { get; } = new SystemResourceManagerEventSource();

        private SystemResourceManagerEventSource()
        {}

        /// <summary>
        /// A separate GUIResourceUtilization that reads the configured limits and registry quotas
        /// when this class is initialized; only the parameterless overload uses it.
        /// </summary>
        private static readonly GUIResourceUtilization s_GuiResourceUtilization =
            new GUIResourceUtilization(BasicsConfig.BasicsConfigurationAccess.Instance.GUIResourceLimits);


        /// <summary>
        /// The eventId must equal the first WriteEvent argument (1); {0} and {1} receive gdiObjects
        /// and userObjects in order.
        /// </summary>
        [Event(eventId: 1, Level = EventLevel.Informational, Message =
            "Observed GUI resource utilization with {0} GDI objects, {1} user objects")]
        public void ObserveGUIResourceUtilization(System.Int32 gdiObjects, System.Int32 userObjects)
        { WriteEvent(1, gdiObjects, userObjects); }

        [NonEvent]
        public void ObserveGUIResourceUtilization(ApplicationResourceLimits.GUIResourceUtilizationData guiResourceUtilization)
        {
            if (!IsEnabled()) return;

            ObserveGUIResourceUtilization(guiResourceUtilization.GDIObjectCount,
                guiResourceUtilization.UserObjectCount);
        }

        [NonEvent]
        public void ObserveGUIResourceUtilization()
        {
            if (!IsEnabled()) return;

            ObserveGUIResourceUtilization(
                s_GuiResourceUtilization.GetCurrentGUIResourceUtilizationInfo());
        }

        [Event(eventId: 2, Level = EventLevel.Informational, Message =
            "Observed memory utilization with {0} private bytes used")]
        public void ObserveMemoryUtilization(long privateBytes)
        { if (IsEnabled()) WriteEvent(2, privateBytes); }
    }
}
