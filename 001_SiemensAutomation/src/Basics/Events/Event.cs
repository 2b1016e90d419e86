/*
 * Represents one named event that relays notifications from a same-named event of a source manager
 * and forwards group and parent notifications when invoked. The constructor subscribes
 * HandleSourceEvent to the source manager's event of the same name, and that handler passes each
 * notification on to this event's Targets. Invoke asks the hosting EventManager for permission,
 * then raises the group event and then the parent manager's same-named event. Connect, Disconnect
 * and the virtual hook methods decide whether Sources are hooked, and Clear detaches everything,
 * including the manager.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.Basics.Events
{
    // nested class
    /// <summary>
    /// for internal use only
    /// </summary>
    internal class Event : IEvent
    {
        public EventSources Sources
        {
            get { return m_Sources; }
            set { m_Sources = value; }
        }

        /// <summary>
        /// The setter accepts any EventTargets, but HasTargets and Clear cast the value to
        /// EventTargetsImpl, so assigning another implementation makes those members throw
        /// InvalidCastException.
        /// </summary>
        public EventTargets Targets
        {
            get { return m_Targets; }
            set { m_Targets = value; }
        }

        public bool HasTargets
        {
            get { return ((EventTargetsImpl)m_Targets).HasTargets; }
        }

        public IEvent GroupEvent
        {
            get { return m_GroupEvent; }
        }

        public bool DisableGroupNotification
        {
            get { return m_DisableGroupNotification; }
            set { m_DisableGroupNotification = value; }
        }

        public Event(string name, IEvent groupEvent, EventManager eventManager)
        {
            m_Name = name;
            m_DelegateType = null;
            m_Sources = new EventSourcesImpl(this);
            m_Targets = new EventTargetsImpl(this);
            m_GroupEvent = groupEvent;
            m_EventManager = eventManager;
            m_Disconnected = false;
            // Without a source manager, or when it has no event of this name, nothing is
            // subscribed here.
            if (m_EventManager.SourceEventManager != null)
            {
                IEvent sourceEvent;
                sourceEvent = m_EventManager.SourceEventManager[name];
                if (sourceEvent != null)
                {
                    sourceEvent.Targets.AddTarget(new EventHandler(HandleSourceEvent), true, false);
                }
            }
        }

        public void Invoke(object sender, EventArgs args)
        {
            if (m_EventManager != null)
            {
                // When the manager refuses, neither the group nor the parent is notified.
                if (m_EventManager.QueryInvoke(this, sender, args))
                {
                    InvokeGroup(sender, args);

                    if (m_EventManager.Parent != null)
                    {
                        IEvent re = m_EventManager.Parent.GetEvent(m_Name, false, EventPromoteFlags.This);
                        // A null result means the parent manager has no matching event, and
                        // forwarding is skipped.
                        if (re != null)
                        {
                            re.Targets.Invoke(sender, args);
                        }
                    }
                }
            }
        }

        public virtual void InvokeGroup(object sender, EventArgs args)
        {
            // Group notification needs a group event and the flag left false; the args are wrapped
            // together with this event's name, so the group's targets receive which member fired.
            if (false == DisableGroupNotification && (null != GroupEvent))
            {
                var groupArgs = new GroupEventArgs(Name, args);
                GroupEvent.Targets.Invoke(sender, groupArgs);
            }
        }

        internal bool QueryInvoke(object sender, EventArgs args)
        {
            return m_EventManager.QueryInvoke(this, sender, args);
        }

        /// <summary>
        /// Clear sets the manager to null, so Invoke and HandleSourceEvent become no-ops afterwards,
        /// and QueryInvoke would throw.
        /// </summary>
        public virtual void Clear()
        {
            ((EventSourcesImpl)m_Sources).Clear();
            ((EventTargetsImpl)m_Targets).Clear();

            m_GroupEvent = null;
            m_EventManager = null;
        }

        internal void Disconnect()
        {
            // Sources are unhooked first, and the flag then keeps HookSources from rehooking them
            // until Connect runs.
            UnhookSources();
            m_Disconnected = true;
        }

        internal void Connect()
        {
            // The flag must be cleared before HookSources, which returns without hooking while it
            // is set; an event without targets stays unhooked.
            m_Disconnected = false;
            if (HasTargets)
            {
                HookSources();
            }
        }

        internal string Name
        {
            get { return m_Name; }
        }

        public virtual void HookSources()
        {
            if (m_Disconnected == false)
            {
                ((EventSourcesImpl)m_Sources).HookSources();
            }
        }

        public virtual void UnhookSources()
        {
            ((EventSourcesImpl)m_Sources).UnhookSources();
        }

        /// <summary>
        /// Gets the event manager for this subscriber.
        /// </summary>
        /// <value>The event manager.</value>
        internal EventManager EventManager
        {
            get { return m_EventManager; }
        }

        internal void CheckOrSetDelegateType(Type delegateType)
        {
            // The first call fixes the delegate type, and each later call must pass the same Type
            // or get an ArgumentException naming both types.
            if (null == m_DelegateType)
            {
                m_DelegateType = delegateType;
            }
            else
            {
                if (m_DelegateType != delegateType)
                {
                    throw new ArgumentException(
                        String.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid argument type {0} for event {1}. Expected type {2}.",
                            delegateType.FullName, m_Name, m_DelegateType.FullName));
                }
            }
        }

        private void HandleSourceEvent(object sender, EventArgs args)
        {
            if (m_EventManager == null)
            {
                return;
            }
            // A sender set on the manager replaces the original sender for every relayed
            // notification.
            if (m_EventManager.Sender != null)
            {
                sender = m_EventManager.Sender;
            }
            Targets.Invoke(sender, args);
        }

        /// <summary>
        /// m_DelegateType stays null until CheckOrSetDelegateType first runs; m_Disconnected is set
        /// only by Disconnect and cleared only by Connect.
        /// </summary>
        EventSources m_Sources;
        private EventTargets m_Targets;
        private IEvent m_GroupEvent;
        private EventManager m_EventManager;
        private String m_Name;
        private Type m_DelegateType;
        private bool m_Disconnected;
        private bool m_DisableGroupNotification;
    }
}
