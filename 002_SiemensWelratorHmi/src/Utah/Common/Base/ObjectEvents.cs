///
/// Implementation class for event handling (e.g. listener states) of HmiObject class
///
#region Using directives
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.Events;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;
#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region class ObjectEvents

    /// <summary>
    /// Implementation class for event handling (e.g. listener states) of HmiObject class.
    /// This class only contains event handling code extracted from HmiObject class.
    /// </summary>
    /// <remarks>
    /// This class is used for internal purpose only.
    /// </remarks>
    public class ObjectEvents : IHmiObjectEvents
    {
        #region fields

        bool hooked = false;
        WeakReference weakRef2TargetObject = null;

        IDictionary<string, EventMulticaster> m_multicasters;
        int m_suspendEventsCounter;

        readonly ObjectId s_TargetObjectId;
        readonly IHmiObjectEventsRegistry s_EventsRegistry;

        #endregion
    
        #region constructor & destructor
        
        
        /// <summary>
        /// Creates new instance of this class.
        /// </summary>
        /// <param name="targetObject">the object to fire the events</param>
        public ObjectEvents(IHmiObjectEventsHook targetObject)
        {
            TargetObject = targetObject;

            IHmiObject hmiObject = targetObject as IHmiObject;
            if (hmiObject != null)
            {
                // The id and registry are read once here; the parameterless constructor leaves
                // both unset, so derived instances are never registered.
                s_TargetObjectId = hmiObject.CoreObject.Id;
                s_EventsRegistry = hmiObject.Manager as IHmiObjectEventsRegistry;
                // Instance-specific core objects are never entered in the registry, so AddListener
                // and RemoveListener skip registration for them.
                if (hmiObject.CoreObject is IInstanceSpecificCoreObject)
                    s_EventsRegistry = null;
            }
        }

        /// <summary>
        /// Creates new instance of this class. Use this constructor if
        /// you want to derive from this class, because in this constructor you are able to supply
        /// the target object after you called the base constructor.
        /// </summary>
        public ObjectEvents()
        {
        }

        #endregion

        #region Suspend Events

        /// <summary>
        /// Supresses all event generation for the given hmi object.
        /// </summary>
        public void SuspendEvents()
        {
            m_suspendEventsCounter++;
        }

        /// <summary>
        /// Resumes all event generation for the given hmi object.
        /// </summary>
        public void ResumeEvents()
        {

            // The counter never goes below zero, so an unmatched ResumeEvents is ignored; each
            // SuspendEvents needs its own ResumeEvents before events flow again.
            if (m_suspendEventsCounter > 0)
            {
                m_suspendEventsCounter--;
            }
        }

        #endregion

        #region #### Listeners ####

        /// <summary>
        /// Gets a value indicating whether a event listener is attached to any of the events.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if a event listener is attached; otherwise, <c>false</c>.
        /// </value>
        public bool ListenersAttached
        {
            get
            {
                bool result = false;
                if (m_multicasters != null)
                {
                    foreach (var pair in m_multicasters)
                    {
                        EventMulticaster multicaster = pair.Value;
                        // Entries with zero listeners do not count, so an empty dictionary or only
                        // empty multicasters give false.
                        if (multicaster != null && 0 < multicaster.Count)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a event listener for a given event name is attached.
        /// </summary>
        /// <value><c>true</c> if a event listener is attached; otherwise, <c>false</c>.</value>
        public bool HasListeners(string eventName)
        {
            bool result = false;
            EventMulticaster multicaster;
            // An unknown event name gives false rather than throwing.
            if (   m_multicasters != null
                && m_multicasters.TryGetValue(eventName, out multicaster) && multicaster != null)
            {
                result = 0 < multicaster.Count;
            }
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether a event listener is attached.
        /// </summary>
        /// <value><c>true</c> if a event listener is attached; otherwise, <c>false</c>.</value>
        internal bool HasListeners()
        {
            if (m_multicasters == null)
                return false;

            foreach (var pair in m_multicasters)
            {
                EventMulticaster multicaster = pair.Value;
                if (multicaster != null && 0 < multicaster.Count)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region Declare well known events

        /// <summary>
        /// Add or remove a listener to the <see cref="ObjectChangedEvent"/>.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChangedEvent
        {
            add
            {
                if(AddListener("ObjectChangedEvent", value))
                    OnChangedEventListenerStateChanged(true);
            }
            remove
            {
                if(RemoveListener("ObjectChangedEvent", value))
                    OnChangedEventListenerStateChanged(false);
            }
        }

        /// <summary>
        /// Add or remove a listener to the <see cref="ObjectRenamedEvent"/>.
        /// </summary>
        public event ObjectRenamedEventHandler ObjectRenamedEvent
        {
            add
            {
                if (AddListener("ObjectRenamedEvent", value))
                    OnRenameEventListenerStateChanged(true);
            }
            remove
            {
                if(RemoveListener("ObjectRenamedEvent", value))
                    OnRenameEventListenerStateChanged(false);
            }
        }

        /// <summary>
        /// Add or remove a listener to the <see cref="ObjectDeletedEvent"/>.
        /// </summary>
        public event HmiObjectEventHandler ObjectDeletedEvent
        {
            add
            {
                if (AddListener("ObjectDeletedEvent", value))
                    OnDeletedEventListenerStateChanged(true);
            }
            remove
            {
                if (RemoveListener("ObjectDeletedEvent", value))
                    OnDeletedEventListenerStateChanged(false);
            }
        }

        /// <summary>
        /// Add or remove a listener to the <see cref="ObjectUnDeletedEvent"/>.
        /// </summary>
        public event HmiObjectEventHandler ObjectUnDeletedEvent
        {
            add
            {
                if (AddListener("ObjectUnDeletedEvent", value))
                    OnUnDeletedEventListenerStateChanged(true);
            }
            remove
            {
                if (RemoveListener("ObjectUnDeletedEvent", value))
                    OnUnDeletedEventListenerStateChanged(false);
            }
        }

        /// <summary>
        /// Add or remove a listener to the <see cref="DynamicChangedEvent"/>.
        /// </summary>
        public event HmiDynamicChangedEventHandler DynamicChangedEvent
        {
            add
            {
                if (AddListener("DynamicChangedEvent", value))
                    OnDynamicChangedEventListenerStateChanged(true);
            }
            remove
            {
                if (RemoveListener("DynamicChangedEvent", value))
                    OnDynamicChangedEventListenerStateChanged(false);
            }
        }

        /// <summary>
        /// Add or remove a listener to the <see cref="PreDeleteEvent"/>.
        /// </summary>
        public event HmiObjectEventHandler PreDeleteEvent
        {
            add
            {
                if (AddListener("PreDeleteEvent", value))
                    OnPreDeleteEventListenerStateChanged(true);
            }
            remove
            {
                if (RemoveListener("PreDeleteEvent", value))
                    OnPreDeleteEventListenerStateChanged(false);
            }
        }
        #endregion
    
        #region Event invoking methods

        /// <summary>
        /// Invokes an object changed event.
        /// </summary>
        public void InvokeObjectChangedEvent(object sender, ObjectChangedEventArgs args)
        {
            InvokeEvent("ObjectChangedEvent", sender, args);
        }

        /// <summary>
        /// Invokes the renamed event.
        /// </summary>
        public void InvokeObjectRenamedEvent(object sender, ObjectRenamedEventArgs args)
        {
            InvokeEvent("ObjectRenamedEvent", sender, args);
        }


        /// <summary>
        /// Fires the deleted event.
        /// </summary>
        public void InvokeObjectDeletedEvent(object sender, ObjectDeletedEventArgs args)
        {
            InvokeEvent("ObjectDeletedEvent", sender, args);
        }

        /// <summary>
        /// Fires the undeleted event.
        /// </summary>
        public void InvokeObjectUnDeletedEvent(object sender, ObjectUnDeletedEventArgs args)
        {
            InvokeEvent("ObjectUnDeletedEvent", sender, args);
        }


        /// <summary>
        /// invokes the modified event.
        /// </summary>
        public void InvokeObjectModifiedEvent(object sender, HmiObjectEventArgs args)
        {
            // in the time beeing there is no modified event available -> ignore
            InvokeEvent("ObjectModifiedEvent", sender, args);
        }

        /// <summary>
        /// Fires the dynamic changed event.
        /// </summary>
        public void InvokeDynamicChangedEvent(object sender, HmiDynamicChangedEventArgs args)
        {
            InvokeEvent("DynamicChangedEvent", sender, args);
        }

        /// <summary>
        /// Invokes the PreDelete event.
        /// </summary>
        public void InvokePreDeleteEvent(object sender, EventArgs args)
        {
            InvokeEvent("PreDeleteEvent", sender, args);
        }
        #endregion

        #region Eventhandler for changes in the existence of event listeners


        /// <summary>
        /// Will be fired if any event listener state changes.
        /// </summary>
        /// <param name="hooked">if true the the hmi object is subscribed by event listeners for one or more events</param>
        public virtual void OnEventListenerStateChanged(bool hooked)
        {
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="HmiObject.ObjectChangedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the ObjectChangedEvent.</param>
        public virtual void OnChangedEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                ((HmiObject)hookObject).InternalOnChangedEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="HmiObject.ObjectRenamedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the ObjectRenamedEvent.</param>
        public virtual void OnRenameEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnRenameEventListenerStateChanged(hooked);
         }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="HmiObject.ObjectDeletedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the ObjectDeletedEvent.</param>
        public virtual void OnDeletedEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnDeletedEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="ObjectUnDeletedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the ObjectUnDeletedEvent.</param>
        public virtual void OnUnDeletedEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnUnDeletedEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="HmiObject.ObjectLockedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the ObjectLockedEvent.</param>
        public virtual void OnLockedEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnLockedEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="DynamicChangedEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the DynamicChangedEvent.</param>
        public virtual void OnDynamicChangedEventListenerStateChanged(bool hooked)
        {
            // Only the global state is updated for this event; the target object gets no
            // event-specific callback.
            CheckGlobalEventListenerStateChange(hooked);
        }

        /// <summary>
        /// Event handler for changes in the existence of listeners
        /// for the <see cref="HmiObject.PreDeleteEvent"/>.
        /// </summary>
        /// <param name="hooked">if <c>true</c>, the HmiObject has listeners
        /// connected to the PreDeleteEvent.</param>
        public virtual void OnPreDeleteEventListenerStateChanged(bool hooked)
        {
            CheckGlobalEventListenerStateChange(hooked);
            IHmiObjectEventsHook hookObject = TargetObject;
            if (hookObject != null)
                hookObject.OnPreDeleteEventListenerStateChanged(hooked);
        }

        private void CheckGlobalEventListenerStateChange(bool hooked)
        {
            if (hooked)
            {
                // The flag keeps the global notification edge-triggered: three events gaining
                // their first listener produce one hooked=true call, not three.
                if (!this.hooked)
                {
                    this.hooked = true;
                    OnEventListenerStateChanged(this.hooked);
                }
            }
            else
            {
                if (this.hooked)
                {
                    // The global state is cleared only when no multicaster at all remains;
                    // removing the last listener of one event while another event still has
                    // listeners keeps the object hooked.
                    if (m_multicasters == null || m_multicasters.Count == 0)
                    {
                        this.hooked = false;
                        OnEventListenerStateChanged(this.hooked);
                    }
                }
            }
        }
        #endregion

        #region Target object handling

        /// <summary>
        /// Gets a value indicating whether this instance is hooked.
        /// </summary>
        /// <value><c>true</c> if this instance is hooked; otherwise, <c>false</c>.</value>
        public virtual bool Hooked
        {
            get
            {
                return this.hooked;
            }
        }

        /// <summary>
        /// Gets or sets the target object.
        /// </summary>
        /// <value>The target object.</value>
        public IHmiObjectEventsHook TargetObject
        {
            get
            {
                if (weakRef2TargetObject != null)
                {
                    // A WeakReference can throw InvalidOperationException when read after it was
                    // finalized; the reference is then dropped so that later reads return null at
                    // once.
                    try
                    {
                        return weakRef2TargetObject.Target as IHmiObjectEventsHook;
                    }
                    catch (System.InvalidOperationException)
                    {
                        weakRef2TargetObject = null;
                    }
                }
                return null;
            }
            internal set
            {
                if (value == null)
                {
                    weakRef2TargetObject = null;
                }
                else
                {
                    if (weakRef2TargetObject == null)
                    {
                        weakRef2TargetObject = new WeakReference(value);
                    }
                    else
                    {
                        // The existing WeakReference is reused rather than a new one allocated
                        // when the target changes.
                        weakRef2TargetObject.Target = value;
                    }
                }
            }
        }

        /// <summary>
        /// This method must be called after the target object was changed.
        /// it propagates the current event listener state to the target
        /// object.
        /// </summary>
        internal void UpdateAfterTargetObjectChange()
        {
            // With no target reference set there is nobody to inform, so nothing is replayed.
            if (weakRef2TargetObject != null)
            {
                // Only changed, renamed and deleted listeners are pushed to a new target;
                // undeleted, dynamic-changed and pre-delete listeners are not replayed here.
                if (HasListeners("ObjectChangedEvent"))
                    OnChangedEventListenerStateChanged(true);

                if (HasListeners("ObjectRenamedEvent"))
                    OnRenameEventListenerStateChanged(true);

                if (HasListeners("ObjectDeletedEvent"))
                    OnDeletedEventListenerStateChanged(true);
            }
        }
        #endregion


        /// <summary>
        /// Returns true if any events are suspended.
        /// </summary>
        public bool EventsSuspended { get { return 0 < m_suspendEventsCounter; } }


        #region EventMulticaster handling Part

        /// <summary>
        /// Adds a listener to the multicasting event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="listener">The listener.</param>
        /// <exception cref="ArgumentNullException"><paramref name="listener"/> is null.</exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="eventName"/> is an empty string or containing only whitespace.</para>
        /// <para>-or-</para>
        /// <para><paramref name="listener"/> exceeds the allowed number of event listeners.</para>
        /// </exception>
        /// <returns><b>true</b> if the listener was attached; otherwise <b>false</b> (i.e. listener already attached)</returns>
        /// <seealso cref="EventMulticaster"/>
        public bool AddListener(string eventName, Delegate listener)
        {
            IHmiObjectEventsHook hookObject = TargetObject;
            // Read-only or empty-created targets never accept listeners; false is returned so no
            // state-change callback fires.
            if (hookObject != null && hookObject.IsPersistenceReadOnly)
                return false;

            if (hookObject != null && hookObject.CreatedAsEmptyBL)
                return false;

            if (m_multicasters == null)
            {
                m_multicasters = new Dictionary<string, EventMulticaster>();
                // The registry entry is added once, at the moment the first multicaster dictionary
                // is created, and removed when that dictionary is discarded in RemoveListener.
                if (s_EventsRegistry != null)
                    s_EventsRegistry.AddObjectEvents(s_TargetObjectId, this);
            }
                
            EventMulticaster multicaster;
            // A null entry under the name is treated as absent and replaced by a fresh
            // multicaster.
            if (!m_multicasters.TryGetValue(eventName, out multicaster) || multicaster == null)
            {
                multicaster = new EventMulticaster(eventName);
                m_multicasters.Add(eventName, multicaster);
            }

            return multicaster.AddListener(listener);
        }

        /// <summary>
        /// Removes a registered listener from the multicasting event by its name and instance.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="listener">The listener.</param>
        /// <exception cref="ArgumentNullException"><paramref name="listener"/> is null.</exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="eventName"/> is an empty string or containing only whitespace.
        /// </exception>
        /// <returns><b>true</b> if the listener was detached (as it was attached before); otherwise <b>false</b> (i.e. listener not attached)</returns>
        /// <seealso cref="EventMulticaster"/>
        public bool RemoveListener(string eventName, Delegate listener)
        {
            if (m_multicasters == null)
                return false;

            EventMulticaster multicaster;
            if (!m_multicasters.TryGetValue(eventName, out multicaster) || multicaster == null)
                return false;

            bool result = multicaster.RemoveListener(listener);
            // An emptied multicaster is dropped even if this listener was not found, so a stale
            // empty entry never lingers.
            if (multicaster.Count == 0)
            {
                m_multicasters.Remove(eventName);
                if (m_multicasters.Count == 0)
                {
                    // Setting the dictionary to null is what lets
                    // CheckGlobalEventListenerStateChange report the unhooked state and lets
                    // AddListener re-register later.
                    m_multicasters = null;
                    if (s_EventsRegistry != null)
                        s_EventsRegistry.RemoveObjectEvents(s_TargetObjectId);
                }
            }
            return result;
        }

        /// <summary>
        /// Invokes the specified multicasting events' listeners with the given arguments.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="EventMulticaster"/>
        public void InvokeEvent(string eventName, object sender, EventArgs args)
        {
            EventMulticaster multicaster;
            // While events are suspended, invocations are dropped rather than queued, so nothing
            // is delivered after ResumeEvents.
            if (m_suspendEventsCounter == 0 && m_multicasters != null && m_multicasters.TryGetValue(eventName, out multicaster) && multicaster != null)
                multicaster.Invoke(sender, args);
        }

        #endregion
    }
    #endregion
}
