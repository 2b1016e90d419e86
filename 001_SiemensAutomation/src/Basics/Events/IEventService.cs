using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Defines a contract to create event managers and to add/retrieve them to/from a cache.
    /// </summary>
    [PublicUse]
    [DlcServiceId("Siemens.Automation.Basics.Events.EventService")]
    public interface IEventService
    {
        /// <summary>
        /// Gets the event manager responsible to notify components about special events.
        /// </summary>
        IEventManager EventManager { get; }
    }
}
