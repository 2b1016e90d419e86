using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Specifies a manager of event handlers. It is responsible to provide instances of these
    /// handlers to event subjects that are about to notify clients.
    /// </summary>
    [PublicUse]
    public interface IEventHandlerManager
    {
        /// <summary>
        /// Creates a new event handler.
        /// </summary>
        /// <param name="eventArgsType">Type of the event arguments to be used with the given handler.</param>
        /// <param name="handlerType">Type of the event handler to be created.</param>
        /// <param name="targets">Specifies the destination for the events to be handled.</param>
        /// <returns>A new raw-typed instance of IEventHandler.</returns>
        BaseEventHandler CreateInstance(Type eventArgsType, Type handlerType, EventTargets targets);
    }
}
