using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Specifies an event managed by an IEventManager.
    /// </summary>
    [PublicUse]
    public interface IEvent
    {
        /// <summary>
        /// Gets or sets the sources of the event.
        /// </summary>
        EventSources Sources { get; set; }

        /// <summary>
        /// Gets or sets the targets of the event.
        /// </summary>
        EventTargets Targets { get; set; }

        /// <summary>
        /// Indicates whether the event is connected to at least one event handler.
        /// </summary>
        bool HasTargets { get; }

        /// <summary>
        /// Gets or sets whether group notification is disabled.
        /// </summary>
        bool DisableGroupNotification { get; set; }
    }
}
