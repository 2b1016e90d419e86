/*
 * Defers event raising while the service is suspended. Suspend and Resume nest through a counter.
 * Raise queues a handler call while the counter is above zero and calls the handler at once
 * otherwise. The Resume that brings the counter back to zero replays the queued calls in the order
 * they were raised.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class SuspendEventsService : ISuspendEventsService, ILoadable
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Nesting depth of Suspend calls; it never drops below zero because Resume decrements only
        /// while suspended.
        /// </summary>
        private int suspendIterator;
        private IList<SuspendedEvent> suspendedEventsList = new List<SuspendedEvent>();

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Only checks the context for null; the service keeps no reference to it.
        /// </summary>
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return true;
        }
        void ILoadable.PostAttach()
        {
        }
        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }
        void ILoadable.Detach()
        {
        }

        public void Suspend()
        {
            ++suspendIterator;
        }
        public void Resume()
        {
            // An unmatched Resume leaves the counter at zero and only flushes any queued events.
            if (IsSuspended)
            {
                --suspendIterator;
            }
            if (suspendIterator == 0 && suspendedEventsList.Count > 0)
            {
                // The queue is swapped for a new list before replay, so a handler that raises
                // again either runs at once or, if it suspends, queues into the fresh list instead
                // of the one being iterated. For example, Suspend, Suspend, Raise A, Resume keeps
                // A queued, and the second Resume raises A.
                IList<SuspendedEvent> events = suspendedEventsList;
                suspendedEventsList = new List<SuspendedEvent>();
                foreach (SuspendedEvent ep in events)
                {
                    ep.Raise();
                }
            }
        }

        public bool IsSuspended
        {
            get
            {
                return suspendIterator > 0;
            }
        }

        public void Raise(EventHandler handler, object sender)
        {
            Raise(handler, sender, null);
        }
        /// <summary>
        /// The handler, sender and arguments are captured at the time of the call; args may be
        /// null, but a null handler is rejected.
        /// </summary>
        public void Raise(EventHandler handler, object sender, EventArgs args)
        {

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            SuspendedEvent suspendedEvent = new SuspendedEvent(handler, sender, args);
            if (IsSuspended)
            {
                suspendedEventsList.Add(suspendedEvent);
            }
            else
            {
                suspendedEvent.Raise();
            }
        }

        #endregion

        /// <summary>
        /// Captured handler call that is replayed on Resume with the sender and arguments given to
        /// Raise.
        /// </summary>
        private class SuspendedEvent
        {
            private EventHandler eventHandler;
            private object eventSender;
            private EventArgs eventArgs;

            public SuspendedEvent(EventHandler handler, object sender, EventArgs args)
            {
                eventHandler = handler;
                eventSender = sender;
                eventArgs = args;
            }

            public void Raise()
            {
                if (eventHandler != null)
                {
                    eventHandler(eventSender, eventArgs);
                }
            }
        }
    }
}
