using System;
using Siemens.Automation.Basics.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Event manager for HmiObject.
    /// History may be used from inside the execution of an 
    /// event.
    /// </summary>
    internal class HmiObjectManagerEvents : IDisposable
    {
        /// <summary>
        /// These values index eventNames. The first five also index eventMemberNames and
        /// eventArgumentTypes, so the order of all three arrays must follow these constants.
        /// </summary>
        internal const int ObjectCreated = 0;
        internal const int ObjectRenamed = 1;
        internal const int ObjectChanged = 2;
        internal const int ObjectDeleted = 3;
        internal const int ObjectCreating = 4;
        internal const int ObjectModified = 5;
        internal const int ObjectLocked = 6;

        /// <summary>
        /// The event numbers by the names the manager uses for them.
        /// </summary>
        internal static class EventCategory
        {
            internal const int Created = ObjectCreated;
            internal const int Renamed = ObjectRenamed;
            internal const int Changed = ObjectChanged;
            internal const int Deleted = ObjectDeleted;
            internal const int Creating = ObjectCreating;
            internal const int Modified = ObjectModified;
            internal const int Locked = ObjectLocked;
        }

        /// <summary>
        /// Initializes a new instance of the HmiObjectManagerEvents class.
        /// </summary>
        /// <param name="manager">The HmiObject Manager.</param>
        internal HmiObjectManagerEvents(HmiObjectManager manager)
        {
            this.manager = manager;
            // This class owns a private EventManager, named after the manager's runtime type.
            // Listeners and Invoke use it, while Initialize and UnInitialize work on
            // manager.EventManager instead.
            this.eventManager = new EventManager(null, manager.Context.PeWorkingContext, manager.GetType().Name);
        }

        /// <summary>
        /// Initializes events for the manager.
        /// </summary>
        internal void Initialize()
        {
            IEventManager eventManager = this.manager.EventManager;

            if (null != eventManager)
            {
                // Only the first five events get a source here: the loop runs to the length of
                // eventMemberNames (5), so ObjectModified and ObjectLocked are never registered
                // with the manager's event manager.
                for (int n = 0; n < HmiObjectManagerEvents.eventMemberNames.Length; ++n)
                {
                    eventManager[HmiObjectManagerEvents.eventNames[n]].Sources += new EventSource(this.manager, HmiObjectManagerEvents.eventMemberNames[n], HmiObjectManagerEvents.eventArgumentTypes[n]);
                }
            }
        }

        /// <summary>
        /// Reset the events for the manager.
        /// </summary>
        internal void UnInitialize()
        {
            IEventManager eventManager = this.manager.EventManager;

            if (null != eventManager)
            {
                for (int n = 0; n < HmiObjectManagerEvents.eventMemberNames.Length; ++n)
                {
                    // Mirrors Initialize entry for entry. Keep the two loops and their EventSource
                    // arguments in step.
                    eventManager[HmiObjectManagerEvents.eventNames[n]].Sources -= new EventSource(this.manager, HmiObjectManagerEvents.eventMemberNames[n], HmiObjectManagerEvents.eventArgumentTypes[n]);
                }
            }
        }

        /// <summary>
        /// Add a listener to an event of the object manager's event manager.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="listener">The listener.</param>
        internal void AddListener(int eventIndex, Delegate listener)
        {
            int i = GetMulticasterIndex(eventIndex, listener);
            if (0 <= i)
            {
                IEvent evt = eventManager.GetEvent(eventNames[i], true, EventPromoteFlags.This);
                if (evt != null)
                {
                    evt.Targets.AddTarget(listener, false, true);
                }
            }
        }

        /// <summary>
        /// Remove a listener from an event of the object manager's event manager.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="listener">The listener.</param>
        internal void RemoveListener(int eventIndex, Delegate listener)
        {
            int i = GetMulticasterIndex(eventIndex, listener);
            if (0 <= i)
            {
                // false is passed here, while AddListener passes true. Removing from an event that
                // was never looked up finds nothing and does nothing.
                IEvent evt = eventManager.GetEvent(eventNames[i], false, EventPromoteFlags.This);
                if (evt != null)
                {
                    evt.Targets.RemoveTarget(listener);
                }
            }
        }

        /// <summary>
        /// Add a delayed listener to an event of the object manager's event manager.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="listener">The delegate.</param>
        /// <param name="delayTime">Delay time to wait since last event.</param>
        internal void DelayedAddListener(int eventIndex, Delegate listener, int delayTime)
        {
            int i = GetMulticasterIndex(eventIndex, listener);
            if (0 <= i)
            {
                IEvent evt = eventManager.GetDelayedEvent(eventNames[i], delayTime, EventPromoteFlags.This, true);
                if (evt != null)
                {
                    evt.Targets.AddTarget(listener, false, true);
                }
            }
        }

        /// <summary>
        /// Remove a delayed listener from an event of the object manager's event manager.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="listener">The delegate.</param>
        /// <param name="delayTime">Delay time to wait since last event.</param>
        internal void DelayedRemoveListener(int eventIndex, Delegate listener, int delayTime)
        {
            int i = GetMulticasterIndex(eventIndex, listener);
            if (0 <= i)
            {
                // The delay time is passed to GetDelayedEvent together with the name, so it should
                // match the value given to DelayedAddListener for the same listener.
                IEvent evt = eventManager.GetDelayedEvent(eventNames[i], delayTime, EventPromoteFlags.This, true);
                if (evt != null)
                {
                    evt.Targets.RemoveTarget(listener);
                }
            }
        }

        /// <summary>
        /// Checks if an event currently has listeners.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <returns>Returns true, if listeners exist.</returns>
        internal bool HasListeners(int eventIndex)
        {
            bool hasListeners = false;

            // check available already
            if (eventIndex >= 0 && eventIndex < ObjectLocked + 1)
            {
                // An event that was never looked up, or is empty, reports false.
                IEvent evt = eventManager.GetEvent(eventNames[eventIndex], false, EventPromoteFlags.This);
                if (evt != null)
                {
                    hasListeners = evt.HasTargets;
                }
            }

            return hasListeners;
        }

        /// <summary>
        /// Invoke an event.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        internal void Invoke(int eventIndex, object sender, EventArgs args)
        {
            // Only the lower bound is checked here. An index above ObjectLocked throws
            // IndexOutOfRangeException from eventNames.
            if (0 <= eventIndex)
            {
                IEvent evt = eventManager.GetEvent(eventNames[eventIndex], false, EventPromoteFlags.This);
                if (evt != null)
                {
                    evt.Targets.Invoke(sender, args);
                }
            }
        }

        /// <summary>
        /// Flushes the delayed events.
        /// </summary>
        internal void FlusDelayedEvents()
        {
            // Flushes only the private event manager's delayed events, not those of
            // manager.EventManager.
            eventManager.FlushDelayedEvents();
        }

        /// <summary>
        /// Release all resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer is declared here. The call keeps the usual pattern for a derived class
            // that adds one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the member
        /// </summary>
        /// <param name="disposing">The flag of the owner has been disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // Free managed resources
                    ((IDisposable)eventManager).Dispose();
                    // The other members use eventManager without a null check, so they may be
                    // called only before Dispose.
                    eventManager = null;
                }
                // Set even when disposing is false, so a later Dispose(true) does nothing.
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Gets the index for the specific multicaster.
        /// </summary>
        /// <param name="eventIndex">The event number.</param>
        /// <param name="listener">The delegate instance.</param>
        /// <returns>Returns the index, or -1, if the delegate instance is not valid for the manager.</returns>
        private int GetMulticasterIndex(int eventIndex, Delegate listener)
        {
            int result = -1;

            // A delegate whose Target is null, such as one made from a static method, yields -1.
            // The add and remove methods then do nothing, with no error.
            if ((null != listener) && (null != listener.Target))
            {
                // eventIndex is passed through unchecked, so callers must keep it within 0 to
                // ObjectLocked (6) or the eventNames lookup throws.
                result = eventIndex;
            }

            return result;
        }

        /// <summary>
        /// Event names
        /// </summary>
        private static string[] eventNames = new string[]
        {
            "ObjectCreated",
            "ObjectRenamed",
            "ObjectChanged",
            "ObjectDeleted",
            "ObjectCreating",
            "ObjectModified",
            "ObjectLocked"
        };

        /// <summary>
        /// Event member names
        /// </summary>
        private static string[] eventMemberNames = new string[5]
        {
            "ObjectCreatedEvent",
            "ObjectRenamedEvent",
            "ObjectChangedEvent",
            "ObjectDeletedEvent",
            "ObjectCreatingEvent"
        };

        /// <summary>
        /// The event argumet types
        /// </summary>
        private static Type[] eventArgumentTypes = new Type[5]
        {
            typeof(HmiObjectEventArgs),
            typeof(ObjectRenamedEventArgs),
            typeof(ObjectChangedEventArgs),
            typeof(HmiObjectEventArgs),
            typeof(HmiObjectEventArgs)
        };

        /// <summary>
        /// Number of events
        /// </summary>
        private const int Count = ObjectLocked + 1;

        /// <summary>
        /// Welrator HMI object manager related to this managers
        /// </summary>
        private HmiObjectManager manager;

        private IEventManager eventManager = null;

        /// <summary>
        /// The flag is true, if this component has been disposed.
        /// </summary>
        private bool m_Disposed = false;
    }
}
