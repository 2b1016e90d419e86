using System;
using Siemens.Automation.ComponentContracts;

/**
@defgroup GroupBasicsEventsIEventManager IEventManager
@ingroup GroupBasicsEvents

@{
 */

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Defines the contract of the event collection that represents
    /// a collection of \ref Siemens.Automation.Basics.Events.IEvent.
    /// </summary>
    [PublicUse]
    public interface IEventManager
    {
        /// <summary>
        /// Registers a type of eventhandler for the given type arguments. 
        /// </summary>
        /// <param name="eventArgsType"></param>
        /// <param name="eventHandlerType"></param>
        /// <returns></returns>
        bool RegisterEventHandler(Type eventArgsType, Type eventHandlerType);

        /// <summary>
        /// Gets a specified event using its name. If the event cannot be found in
        /// the current eventmanager it's looked for in the parent hierarchy.
        /// </summary>
        IEvent this[string name] { get; }

        /// <summary>
        /// Gets or creates an event.
        /// </summary>
        /// <remarks>
        /// This method provides the capabilty to specify how an
        /// eventmanager is iterated up the hierarchy - see EventPromoteFlags
        /// </remarks>
        /// <param name="name">Name of the event</param>
        /// <param name="autoCreate">When an event does not exist and autoCreate
        /// the eventmanager that was used to request this event creates one</param>
        /// <param name="promote">How to search up the event manager hierarchy?</param>
        /// <returns>A valid event object or null</returns>
        IEvent GetEvent(string name, bool autoCreate, EventPromoteFlags promote);

        /// <summary>
        /// Gets a delayed event - used to fire events with a certain text period.
        /// </summary>
        /// <param name="name">Name of the event</param>
        /// <param name="delayTimeMSec">Time to delay in milliseconds</param>
        /// <param name="promote">How to search up the event manager hierarchy?</param>
        /// <param name="recordArgs">Record original event arguments?</param>
        /// <returns>A valid event handler</returns>
        IEvent GetDelayedEvent(string name, int delayTimeMSec, EventPromoteFlags promote, bool recordArgs);

        /// <summary>
        /// Suppress notifications
        /// </summary>
        /// <remarks>
        /// Obsolete. Suspend/Resume support will be dropped.
        /// </remarks>
        [Obsolete("Suspend/Resume support will be dropped.")]
        void SuspendEvents();

        /// <summary>
        /// Resumes notification
        /// </summary>
        /// <remarks>
        /// Obsolete. Suspend/Resume support will be dropped.
        /// </remarks>
        [Obsolete("Suspend/Resume support will be dropped.")]
        void ResumeEvents();

        /// <summary>
        /// Indicates whether at least one event is connected to an event handler, that means that 
        /// in case Sender is raised some event handler within the listeners will be triggered.
        /// </summary>
        bool HasTargets { get; }

        /// <summary>
        /// Delay in MiliSeconds.
        /// </summary>
        int DelayInterval { get; set; }

        /// <summary>
        /// Sender object of the events. (If null, the manager itself is the sender!)
        /// </summary>
        object Sender { get; set; }

        /// <summary>
        /// Specifies the source of events, that means, where events come from and will be 
        /// notified after this event manager.
        /// </summary>
        IEventManager SourceEventManager { get; set; }

        /// <summary>
        /// Flushes all delayed events (and fires all events whose remaining delay will be 
        /// completed/expired).
        /// </summary>
        void FlushDelayedEvents();


        /// <summary>
        /// Calls all scheduled events
        /// </summary>
        /// <remarks>
        /// Not yet implemented. This Method only removes all scheduled events.
        /// </remarks>
	    [Obsolete("Please don't use event scheduling; it may not be supported in the future.")]
        void InvokeScheduledEvents();

        /// <summary>
        /// Remove all scheduled events
        /// </summary>
		[Obsolete("Please don't use event scheduling; it may not be supported in the future.")]
        void ResetScheduledEvents();
	}
}

/**
 @}
 */
