using System.Collections.Generic;
using System;
using System.Collections;
using Siemens.Automation.Basics.Events;

namespace Siemens.Automation.Basics.Browsing {
    public abstract partial class BrowsableCollectionContainerBase {

        /// <summary>
        /// Gets all containing collections.
        /// </summary>
        protected IList<IBrowsableCollection> Collections {
            // The live list; changes through it are seen by every register and unregister loop.
            get { return m_Collections; }
        }

        /// <summary>
        /// Gets the <see cref="BrowsableCollectionBehavior"/> of the given collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="collection"/> is <see langword="null"/>.</exception>
        protected static BrowsableCollectionBehavior GetBehaviorFromCollection(
            IBrowsableCollection collection) {
            if (collection == null) {
                throw new ArgumentNullException("collection");
            }
            return collection.Behavior;
        }

        /// <summary>
        /// Gets or sets a value indicating whether events are being processed.
        /// </summary>
        protected bool ListenEvents {
            get { return m_ListenEvents; }
            set {
                m_ListenEvents = value;
            }
        }

        /// <summary>
        /// Gets or sets the sorter.
        /// </summary>
        protected IBrowsingSorter Sorter
        {
            get { return m_Sorter; }
            set { m_Sorter = value; }
        }


        /// <summary>
        /// Verifies that the instance has not been disposed yet.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The instance already has been disposed.</exception>
        protected void CheckDisposed() {
            if (m_Disposed) {
                throw new ObjectDisposedException("BrowsableCollectionContainerBase");
            }
        }

        /// <summary>
        /// Disable events.
        /// </summary>
        protected void SuspendEvents() {
            // Suspend and resume do not nest: one ResumeEvents re-enables events after any number
            // of SuspendEvents calls.
            this.m_EventsOn = false;
        }

        /// <summary>
        /// Resume events.
        /// </summary>
        protected void ResumeEvents() {
            this.m_EventsOn = true;
        }


        /// <summary>
        /// Invokes the <see cref="IBrowsableCollectionEvents.CollectionChangedEvent"/> if <see cref="EventsOn"/> is set.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected void InvokeCollectionChangedEvent(EventArgs args) {
            if (EventsOn) {
                ForceInvokeCollectionChangedEvent(args);
            }
        }

        /// <summary>
        /// Invokes the <see cref="IBrowsableCollectionEvents.CollectionChangedEvent"/>
        /// (No changes in input state are required to invoke the event).
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected void ForceInvokeCollectionChangedEvent(EventArgs args) {
            IEvent changedEvent = m_EventManager.GetEvent(
                s_BrowsableCollectionChangedEventName,
                false,
                EventPromoteFlags.This);

            // The lookup passes false and does not create the event, so nothing is invoked before
            // the first subscriber is added.
            if (changedEvent != null && changedEvent.HasTargets) {
                changedEvent.Targets.Invoke(this, args);
            }
        }

        /// <summary>
        /// Invokes the <see cref="IBrowsableEvents.ObjectChangedEvent"/> if <see cref="EventsOn"/> is set.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void InvokeObjectChangedEvent(EventArgs e) {
            if (EventsOn) {
                ForceInvokeObjectChangedEvent(e);
            }
        }

        /// <summary>
        /// Invokes the <see cref="IBrowsableEvents.ObjectChangedEvent"/>
        /// (No changes in input state are required to invoke the event).
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void ForceInvokeObjectChangedEvent(EventArgs e) {
            IEvent changedEvent = m_EventManager.GetEvent(
                s_BrowsableChangedEventName,
                false,
                EventPromoteFlags.This);

            if (changedEvent != null && changedEvent.HasTargets) {
                changedEvent.Targets.Invoke(this, e);
            }
        }

        /// <summary>
        /// Invokes the <see cref="IBrowsableEvents.TypeChangedEvent"/> if <see cref="EventsOn"/> is set.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void InvokeTypeChangedEvent(EventArgs e) {
            if (EventsOn) {
                ForceInvokeTypeChangedEvent(e);
            }
        }

        /// <summary>
        /// Invokes the <see cref="IBrowsableEvents.TypeChangedEvent"/>
        /// (No changes in input state are required to invoke the event).
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void ForceInvokeTypeChangedEvent(EventArgs e) {
            IEvent changedEvent = m_EventManager.GetEvent(
                s_TypeChangedEventName,
                false,
                EventPromoteFlags.This);

            if (changedEvent != null && changedEvent.HasTargets) {
                changedEvent.Targets.Invoke(this, e);
            }
        }

        /// <summary>
        /// Unregisters all events for one individual inner collection.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        protected void UnregisterAllEvents(IBrowsableCollection collection) {
            // The container-wide registered flags are left unchanged, because the other inner
            // collections stay attached.
            UnregisterCollectionChangedEvent(collection);
            UnregisterObjectChangedEvent(collection);
            UnregisterTypeChangedEvent(collection);
        }

        /// <summary>
        /// Registers a collection change event for a new, inner collection.
        /// Assumes that the inner collection, if any has already been registered
        /// and must be unregister first.
        /// See <see cref="RegisterCollectionChangedEvent()"/>.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        /// <param name="canBulk">Does inner collection support bulk events?</param>
        protected void RegisterCollectionChangedEvent(IBrowsableCollection collection,
                                                      out bool canBulk) {
            var browsableCollectionEvents = ServiceProviderHelper.
                AccessService< IBrowsableCollectionEvents>(collection);

            if (browsableCollectionEvents == null) {
                // Do not throw. History only subscribes to changed events but does not react on them.
                this.m_RegisteredCollectionChanged = true;
                // Counted as bulk-capable, so such a collection never forces the container out of
                // bulk mode.
                canBulk = true;
                return;
            }

            if (IsSet(BulkEventsMode.UseBulkEvents)) {
                // Collapse requests are passed on before the handler is attached, so the inner
                // collection's answer decides canBulk.
                canBulk = PropagateCollapseBulkEvents(collection);
                browsableCollectionEvents.CollectionChangedEvent +=
                    HandleCollectionChangedEventBulk;
                this.m_RegisteredCollectionChanged = true;
            } else {
                // This branch leaves m_RegisteredCollectionChanged to the caller; the
                // full-container loop sets it after all collections are attached.
                browsableCollectionEvents.CollectionChangedEvent +=
                    HandleCollectionChangedEventNoBulk;
                canBulk = false;
            }
        }

        /// <summary>
        /// Registers a collection change event for a new, inner collection if collection changed
        /// events were already registered.
        /// Assumes that the inner collection, if any has already been registered
        /// and must be unregister first.
        /// See <see cref="RegisterCollectionChangedEvent(IBrowsableCollection collection, out bool canBulk)"/>
        /// and <see cref="RegisterCollectionChangedEvent()"/>.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        protected void RegisterCollectionChangedEventIfNeeded(IBrowsableCollection collection)
        {
            // A new inner collection is attached only when the others already are, so the
            // unregister loop covers it as well.
            if (this.m_RegisteredCollectionChanged)
            {
                bool canBulk;
                this.RegisterCollectionChangedEvent(collection, out canBulk);
            }
        }

        /// <summary>
        /// Registers an object changed event for the given collection.
        /// Adding or removing such an object from <see cref="BrowsableCollection{T}"/> will not cause a collection changed event.
        /// The state of an object will cause an object change.
        /// The deletion state and color may change.
        /// Changing it to in active state will cause the object to be added to or removed from a collection.
        /// Such a change will cause the collection to cause a collection changed event (and not the segment).
        /// Assumes that the inner collection, if any has already been registered
        /// and must be unregistered first.
        /// </summary>
        /// <param name="collection">The collection.</param>
        protected void RegisterObjectChangedEvent(IBrowsableCollection collection) {
            var browsableEvents = ServiceProviderHelper.AccessService<IBrowsableEvents>(collection);
            if (browsableEvents != null) {
                browsableEvents.ObjectChangedEvent += HandleObjectChangedEvent;
            }
            // The flag is set even when the collection offers no IBrowsableEvents.
            this.m_RegisteredObjectChanged = true;
        }

        /// <summary>
        /// Registers an object changed event for a new, inner collection if object changed
        /// events were already registered.
        /// Assumes that the inner collection, if any has already been registered
        /// and must be unregister first.
        /// See <see cref="RegisterObjectChangedEvent(IBrowsableCollection collection)"/> for an
        /// explanation of object changed events.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        protected void RegisterObjectChangedEventIfNeeded(IBrowsableCollection collection)
        {
            if (this.m_RegisteredObjectChanged)
            {
                this.RegisterObjectChangedEvent(collection);
            }
        }

        /// <summary>
        /// Activates collapsing of bulk events in general,
        /// collecting of hints in <see cref="BrowsableCollection{T}"/> optionally,
        /// not dispatching events while in a bulk bracket1.
        /// </summary>
        /// <remarks>
        /// 1If we know that we will enter a bulk bracket immediately after this
        /// procedure, we may as well set the status to forward bulk events.
        /// Since, however, there are circumstances in which we receive a bulk
        /// bracket, irrespective of whether we have invoked this procedure, it
        /// does not harm to also apply bulk mode then (it may, however, well
        /// harm server performance).
        /// </remarks>
        private bool ApplyCollapseBulkEvents(bool collectBrowsableCollectionHints) {
            this.Set(BulkEventsMode.CollapseBulkEvents);

            if (collectBrowsableCollectionHints) {
                this.Set(BulkEventsMode.CollectHintsDuringBulkEvents);
                // The collector is activated only when hints were requested; otherwise buffered
                // events carry no hints.
                this.m_BrowsableCollectionHintCollector.Activate();
            }

            // Subscribing to the bulk service is what lets the end of a bracket trigger
            // ProcessEndBulkBracket.
            RegisterBulkServiceStateChange();

            return true;
        }


        /// <summary>
        /// Gets the bulk service. if there is a working context.
        /// </summary>
        private IBulkService BulkService {
            get {
                if (m_BulkService == null) {
                    // Stays null without a working context, and then resolution is retried on each
                    // access until a service is found.
                    var ctx = WorkingContext.ApplicationWorkingContextInBusinessLogic;

                    if (ctx != null) {
                        m_BulkService = ctx.DlcResolver.Get<IBulkService>();
                    }
                }
                return m_BulkService;
            }
        }

        /// <summary>Unregisters all events on the full container.</summary>
        private void UnregisterAllEvents() {
            UnregisterCollectionChangedEvent();
            UnregisterObjectChangedEvent();
            UnregisterTypeChangedEvent();
        }

        /// <summary>
        /// Registers a collection change event for the full container.
        /// Starts optimistic but handles the case that individual collections do
        /// not support bulk events.
        /// </summary>
        /// <param name="allCanBulk">Have all inner collections support bulk events?</param>
        private void RegisterCollectionChangedEvent(out bool allCanBulk) {
            allCanBulk = true;

            // In segmented collection we register all segments only once.
            if (!this.m_RegisteredCollectionChanged) {
                // With the flag already set the loop is skipped and allCanBulk remains true
                // without asking any inner collection.
                foreach (var collection in this.Collections) {
                    bool canBulk;
                    RegisterCollectionChangedEvent(collection, out canBulk);
                    // One inner collection that cannot bulk makes the whole result false.
                    allCanBulk = allCanBulk & canBulk;
                }
                this.m_RegisteredCollectionChanged = true;
            }
        }

        /// <summary>
        /// Do not propagate bulk events if this is not requested.
        /// </summary>
        /// <param name="collection">Collection that may propagate bulk container events.</param>
        /// <returns>Can events of inner collection propagate bulk events?</returns>
        private bool PropagateCollapseBulkEvents(IBrowsableCollection collection) {
            // Without a collapse request the inner collection is treated as bulk-capable without
            // being asked.
            if (!this.IsSet(BulkEventsMode.CollapseBulkEventsRequested)) {
                return true;
            }

            var browsableCollectionBulkSupport = ServiceProviderHelper
                .AccessService<IBrowsableCollectionBulkSupport>(collection);

            if (browsableCollectionBulkSupport == null) {
                return true;
            }

            // When the inner collection is itself a BrowsableCollectionContainerBase, it records
            // the request and returns false because a parent is given. A false here makes the
            // registering container fall back to non-bulk handlers.
            return browsableCollectionBulkSupport.CollapseBulkEvents(
                this.IsSet(BulkEventsMode.CollectHintsDuringBulkEventsRequested), this);
        }

        /// <summary>
        /// Unregisters a collection change event for the full container.
        /// </summary>
        private void UnregisterCollectionChangedEvent() {
            if (this.m_RegisteredCollectionChanged) {
                foreach (var collection in this.Collections) {
                    UnregisterCollectionChangedEvent(collection);
                }
                // Cleared after the loop, so a collection added mid-way through is not silently
                // skipped by a repeated call.
                this.m_RegisteredCollectionChanged = false;
            }
        }

        /// <summary>
        /// Unregisters a collection change event for one individual inner collection.
        /// </summary>
        private void UnregisterCollectionChangedEvent(IBrowsableCollection collection) {
            var browsableCollectionEvents = ServiceProviderHelper.
                AccessService<IBrowsableCollectionEvents>(collection);

            if (browsableCollectionEvents != null) {
                // The handler removed depends on the current UseBulkEvents bit. Callers must
                // change that bit only after unregistering.
                if (IsSet(BulkEventsMode.UseBulkEvents)) {
                    browsableCollectionEvents.CollectionChangedEvent -=
                        HandleCollectionChangedEventBulk;
                } else {
                    browsableCollectionEvents.CollectionChangedEvent -=
                        HandleCollectionChangedEventNoBulk;
                }
            }
        }

        /// <summary>
        /// Registers an object changed event for the full container.
        /// </summary>
        private void RegisterObjectChangedEvent() {
            if (!this.m_RegisteredObjectChanged) {
                foreach (var collection in this.Collections) {
                    this.RegisterObjectChangedEvent(collection);
                }
                this.m_RegisteredObjectChanged = true;
            }
        }

        /// <summary>Unregisters an object updated event on the full container.</summary>
        private void UnregisterObjectChangedEvent() {
            if (m_RegisteredObjectChanged) {
                foreach (IBrowsableCollection collection in Collections) {
                    UnregisterObjectChangedEvent(collection);
                }
                m_RegisteredObjectChanged = false;
            }
        }

        /// <summary>
        /// Unregisters an object changed event for one individual inner collection.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        private void UnregisterObjectChangedEvent(IBrowsableCollection collection) {
            var browsableEvents = ServiceProviderHelper.AccessService<IBrowsableEvents>(collection);
            if (browsableEvents != null) {
                browsableEvents.ObjectChangedEvent -= HandleObjectChangedEvent;
            }
        }

        /// <summary>
        /// Registers an type changed event for the full container.
        /// </summary>
        private void RegisterTypeChangedEvent() {
            if (!this.m_RegisteredTypeChanged) {
                foreach (var collection in this.Collections) {
                    RegisterTypeChangedEvent(collection);
                }
                this.m_RegisteredTypeChanged = true;
            }
        }


        /// <summary>
        /// Registers a type changed event for one individual inner collection.
        /// </summary>
        private void RegisterTypeChangedEvent(IBrowsableCollection collection) {
            var browsableEvents = ServiceProviderHelper.AccessService<IBrowsableEvents> (collection);
            if (browsableEvents != null) {
                    browsableEvents.TypeChangedEvent += HandleTypeChangedEvent;
            }
            // The per-collection call also sets the container flag, so the IfNeeded helper
            // attaches later collections too.
            this.m_RegisteredTypeChanged = true;
        }

        /// <summary>
        /// Registers an type changed event for a new, inner collection if collection changed
        /// events were already registered.
        /// Assumes that the inner collection, if any has already been registered
        /// and must be unregister first.
        /// See <see cref="RegisterTypeChangedEvent()"/> for an
        /// explanation of type changed events.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        protected void RegisterTypeChangedEventIfNeeded(IBrowsableCollection collection) {
            if (this.m_RegisteredTypeChanged) {
                this.RegisterTypeChangedEvent(collection);
            }
        }

        /// <summary>
        /// Unregisters an type changed event for the full container.
        /// </summary>
        private void UnregisterTypeChangedEvent() {
            if (m_RegisteredTypeChanged) {
                foreach (IBrowsableCollection collection in Collections) {
                    UnregisterTypeChangedEvent(collection);
                }
                m_RegisteredTypeChanged = false;
            }
        }

        /// <summary>
        /// Unregisters an type changed event for one individual inner collection.
        /// </summary>
        /// <param name="collection">Inner collection.</param>
        private void UnregisterTypeChangedEvent(IBrowsableCollection collection) {
            var browsableEvents = ServiceProviderHelper.AccessService<IBrowsableEvents> (collection);
            if ( browsableEvents != null) {
                    browsableEvents.TypeChangedEvent -= HandleTypeChangedEvent;
            }
        }

        /// <summary>
        /// If not yet, register bulk service for bracket processing.
        /// </summary>
        private void RegisterBulkServiceStateChange() {
            // BulkOperationActive is initialised from the service's current state, so a bracket
            // already running when collapsing is applied is honoured.
            if (!IsSet(BulkEventsMode.BulkOperationStartedChangedRegistered) && BulkService != null) {
                BulkService.BulkOperationStartedChanged += HandleBulkOperationStartedChanged;
                Set(BulkEventsMode.BulkOperationStartedChangedRegistered);
                SetByValue(BulkEventsMode.BulkOperationActive,
                                              BulkService.BulkOperationStarted);
            }
        }

        /// <summary>
        /// Ends bulk event processing services.
        /// </summary>
        private void UnregisterBulkServiceStateChange() {
            // BulkOperationActive and ReceivedBulkEvents are left as they are.
            if (IsSet(BulkEventsMode.BulkOperationStartedChangedRegistered) && BulkService != null) {
                BulkService.BulkOperationStartedChanged -= HandleBulkOperationStartedChanged;
                Unset(BulkEventsMode.BulkOperationStartedChangedRegistered);
            }
        }

        /// <summary>
        /// Determines whether the specified bulk events mode is set.
        /// </summary>
        /// <param name="bulkEventsMode">Mode of the bulk events.</param>
        /// <returns>
        /// 	<c>true</c> if the specified bulk events mode is set; otherwise, <c>false</c>.
        /// </returns>
        private bool IsSet(BulkEventsMode bulkEventsMode) {
            // A combined mask requires all its bits. For example, CollapseBulkEvents |
            // BulkOperationActive is 1 | 8 = 9: with only bit 1 set, (1 & 9) is 1, not 9, so the
            // result is false.
            return (m_BulkEventsMode & bulkEventsMode) == bulkEventsMode;
        }

        /// <summary>
        /// Sets the bulk events mode by value.
        /// </summary>
        /// <param name="bulkEventsMode">Mode of the bulk events.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        private void SetByValue(BulkEventsMode bulkEventsMode, bool value) {
            if (value) {
                this.Set(bulkEventsMode);
            } else {
                this.Unset(bulkEventsMode);
            }
        }

        /// <summary>
        /// Sets the specified bulk events mode.
        /// </summary>
        /// <param name="bulkEventsMode">Mode of the bulk events.</param>
        private void Set(BulkEventsMode bulkEventsMode) {
            m_BulkEventsMode |= bulkEventsMode;
        }

        /// <summary>
        /// Unsets the specified bulk events mode.
        /// </summary>
        /// <param name="bulkEventsMode">Mode of the bulk events.</param>
        private void Unset(BulkEventsMode bulkEventsMode) {
            // Clears only the bits of the given mode; all other bits are kept.
            m_BulkEventsMode &= ~bulkEventsMode;
        }

        /// <summary>
        /// Handles the <see cref="IBulkService.BulkOperationStartedChanged"/> event.
        /// </summary>
        private void HandleBulkOperationStartedChanged(object sender, EventArgs e) {
            // BulkService is non-null here, because this handler is attached only after it was
            // resolved.
            if (this.BulkService.BulkOperationStarted) {
                this.Set(BulkEventsMode.BulkOperationActive);
            } else {
                this.Unset(BulkEventsMode.BulkOperationActive);

                if (this.IsSet(BulkEventsMode.ReceivedBulkEvents)) {
                    // Cleared before the flush, so each closed bracket produces at most one
                    // combined event.
                    this.Unset(BulkEventsMode.ReceivedBulkEvents);
                    ProcessEndBulkBracket();
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="IBrowsableCollectionEvents.CollectionChangedEvent"/>
        /// if bulk event handling is required.
        /// </summary>
        [EventStrategy(BulkEvent = true)]
        private void HandleCollectionChangedEventBulk(object sender, BrowsableCollectionChangedEventArgs args) {
            // Events are buffered only when collapsing was applied and a bracket is open. Either
            // condition alone forwards the event at once.
            if (IsSet(BulkEventsMode.CollapseBulkEvents | BulkEventsMode.BulkOperationActive)) {
                Set(BulkEventsMode.ReceivedBulkEvents);
                ProcessChildBulkEvent(sender, args);
            } else {
                HandleCollectionChangedEvent(sender, args);
            }
        }

        /// <summary>
        /// Handles the <see cref="IBrowsableCollectionEvents.CollectionChangedEvent"/>
        /// if no bulk support is required.
        /// </summary>
        [EventStrategy(BulkEvent = false)]
        private void HandleCollectionChangedEventNoBulk(object sender, BrowsableCollectionChangedEventArgs args) {
            HandleCollectionChangedEvent(sender, args);
        }

        /// <summary>
        /// Handles the type changed event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        private void HandleTypeChangedEvent(object sender, BrowsableTypeChangedEventArgs e) {
            // Type changes that still arrive from inner collections after disposal are dropped.
            if (!IsDisposed) {
                InvokeTypeChangedEvent(e);
            }
        }
    }
}
