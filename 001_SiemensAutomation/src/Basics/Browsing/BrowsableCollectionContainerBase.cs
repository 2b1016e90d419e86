namespace Siemens.Automation.Basics.Browsing {
    using System.Collections.Generic;
    using System;
    using System.Collections;
    using System.Linq;
    using System.Diagnostics;
    using Siemens.Automation.Basics.Events;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.DataBinding;


    /// <summary>
    /// Represents the base class for browsable collection containers (<see cref="BrowsableCollection{T}"/>
    /// and <see cref="SegmentedBrowsableCollection{T}"/>.
    /// </summary>
    [DebuggerTypeProxy(typeof(DebugViewForBrowsableCollectionContainerBase))]
    [PublicImplements]
    public abstract partial class BrowsableCollectionContainerBase :
        IBrowsableCollection, IBrowsableCollectionEvents, IBrowsableCollectionBulkSupport, IBrowsableEvents {
        #region private class DebugViewForBrowsableCollectionContainerBase

        /// <summary>
        /// Enables member access for debug view.
        /// </summary>
        private sealed class DebugViewForBrowsableCollectionContainerBase {
            /// <summary>
            /// Container used for access.
            /// </summary>
            private readonly BrowsableCollectionContainerBase m_Bcc = null;


            /// <summary>
            /// Initializes a new instance of the <see cref="BrowsableCollectionContainerBase.DebugViewForBrowsableCollectionContainerBase"/> class.
            /// </summary>
            /// <param name="bcc">The container used for access.</param>
            public DebugViewForBrowsableCollectionContainerBase(BrowsableCollectionContainerBase bcc) {
                // The debugger creates one view per inspected container. Each property reads
                // through this reference, so the view always shows the container's current state.
                m_Bcc = bcc;
            }


            /// <summary>
            /// Gets a value indicating whether this instance is synchronized.
            /// </summary>
            public bool IsSynchronized {
                get { return this.m_Bcc.IsSynchronized; }
            }

            /// <summary>
            /// Gets the behavior.
            /// </summary>
            public BrowsableCollectionBehavior Behavior {
                get { return m_Bcc.Behavior; }
            }

            /// <summary>
            /// Returns the number of elements in the current collection.
            /// </summary>
            public int Count {
                get { return m_Bcc.Count; }
            }

            /// <summary>
            /// Gets the number of containing <see cref="BrowsableCollection{T}"/>
            /// (one for active, more for deleted and/or history).
            /// </summary>
            public int CountCollections {
                get { return m_Bcc.CountCollections; }
            }

            /// <summary>
            /// Gets the collection.
            /// </summary>
            public IList<IBrowsableCollection> Collections {
                get { return m_Bcc.Collections; }
            }

            /// <summary>
            /// Gets the filter.
            /// </summary>
            public IBrowsingFilter Filter {
                get { return m_Bcc.m_Filter; }
            }

            /// <summary>
            /// Gets the sorter.
            /// </summary>
            public IBrowsingSorter Sorter {
                get { return m_Bcc.Sorter; }
            }


            public string[] PreloadAttributes {
                // Goes through GetPreloadAttributes, which calls CheckDisposed, so on a disposed
                // container this entry shows an exception. The same holds for Count and
                // CountCollections.
                get { return m_Bcc.GetPreloadAttributes(); }
            }
            /// <summary>
            /// Gets a value indicating whether events are supposed to be invoked.
            /// </summary>
            public bool EventsOn {
                get { return this.m_Bcc.EventsOn; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance shall produce debug messages.
            /// </summary>
            public bool DebugCollection {
                get { return this.m_Bcc.DebugCollection; }
            }

            /// <summary>
            /// Gets the event manager.
            /// </summary>
            public EventManager EventManager {
                get { return this.m_Bcc.m_EventManager; }
            }

            /// <summary>
            /// Gets a value indicating whether bulk events shall be used.
            /// </summary>
            public bool UseBulkEvents {
                // The view flag is true only while the UseBulkEvents bit is set in the bulk mode
                // flags.
                get { return this.m_Bcc.IsSet(BulkEventsMode.UseBulkEvents); }
            }

            /// <summary>
            /// Gets the bulk service.
            /// </summary>
            public IBulkService BulkService {
                get { return this.m_Bcc.BulkService; }
            }

            /// <summary>
            /// Gets a value indicating whether KeepCollectionAndObjectChangedHandlers is set.
            /// </summary>
            public bool KeepCollectionAndObjectChangedHandlers {
                get { return this.m_Bcc.KeepCollectionAndObjectChangedHandlers; }
            }

            /// <summary>
            /// Gets a value indicating whether events are being processed.
            /// </summary>
            public bool ListenEvents {
                get { return this.m_Bcc.ListenEvents; }
            }

            /// <summary>
            /// Gets a value indicating whether internal data structures have been/will be disposed.
            /// </summary>
            public bool Disposed {
                // Reads the field directly, so it stays readable after disposal.
                get { return this.m_Bcc.m_Disposed; }
            }
        }
        #endregion

        /// <summary>
        /// These names are the keys under which the event manager stores the subscribers of the
        /// three interface events. The add accessors create the entry, while remove and invoke only
        /// look it up.
        /// </summary>
        private const string s_BrowsableCollectionChangedEventName =
                                "BrowsableCollectionContainer.CollectionChangedEvent";

        private const string s_BrowsableChangedEventName =
                                "BrowsableCollectionContainer.ObjectChangedEvent";

        private const string s_TypeChangedEventName =
                                "BrowsableCollectionContainer.TypeChangedEvent";

        /// <summary>
        /// Indicates the event handling for the underlying collections.
        /// </summary>
        private readonly BrowsableCollectionBehavior m_Behavior;

        /// <summary>
        /// List of the internal collections (one for active, more for deleted and/or history support).
        /// </summary>
        private readonly IList<IBrowsableCollection> m_Collections;
        private readonly EventManager m_EventManager;
        /// <summary>
        /// Resolved lazily by the BulkService property and cached once a non-null service is found.
        /// </summary>
        private IBulkService m_BulkService;
        /// <summary>
        /// Set once by Dispose(bool). CheckDisposed and the event accessors consult it.
        /// </summary>
        private bool m_Disposed;
        /// <summary>
        /// Gates only the Invoke methods; the ForceInvoke methods ignore it.
        /// </summary>
        private bool m_EventsOn;
        private IBrowsingFilter m_Filter;
        /// <summary>
        /// Indicates whether bulk events and the bulk service shall be used.
        /// </summary>
        private BulkEventsMode m_BulkEventsMode = BulkEventsMode.None;
        /// <summary>
        /// Stored as given and handed on to every inner collection present when
        /// SetPreloadAttributes runs.
        /// </summary>
        private string[] m_Preloaded;
        /// <summary>
        /// True while the container's collection-changed handler is attached to the inner
        /// collections. This guards the full-container register and unregister loops against
        /// attaching twice or detaching what was never attached.
        /// </summary>
        private bool m_RegisteredCollectionChanged;
        /// <summary>
        /// Same role as the collection flag, for the object-changed handler.
        /// </summary>
        private bool m_RegisteredObjectChanged;
        /// <summary>
        /// Same role as the collection flag, for the type-changed handler.
        /// </summary>
        private bool m_RegisteredTypeChanged;
        private IBrowsingSorter m_Sorter = null;
        private bool m_ListenEvents;

        /// <summary>
        /// Buffers hints from inner collections while a bulk bracket is open. ProcessEndBulkBracket
        /// drains it into one combined event.
        /// </summary>
        private readonly BrowsableCollectionHintCollector m_BrowsableCollectionHintCollector =
               new BrowsableCollectionHintCollector();

        /// <summary>
        /// Initializes an this instance.
        /// </summary>
        /// <param name="behavior">Behavior according to which collection events and property changed events
        /// from inner collection or instances are propagated.</param>
        protected BrowsableCollectionContainerBase(BrowsableCollectionBehavior behavior) {
            m_Behavior = behavior;
            // Starts empty. The register loops attach only to collections present at that moment,
            // so collections added later need the RegisterXxxIfNeeded helpers.
            m_Collections = new List<IBrowsableCollection>();
            m_EventManager = new EventManager(null, null);
            Set(BulkEventsMode.UseBulkEvents); // start optimistic, then let receivers decide
            m_EventsOn = true; // to be confirmed at registration of handlers
            ListenEvents = true;
        }


        #region IBrowsableCollection Members

        /// <summary>
        /// Gets an item at a particular index.
        /// </summary>
        public abstract IBrowsable this[int index] {get;}

        /// <summary>
        /// Indicates whether an item is in the current collection.
        /// </summary>
        public abstract bool Contains(IBrowsable value);

        /// <summary>
        /// Returns the index of a requested item.
        /// </summary>
        public abstract int IndexOf(IBrowsable value);

        /// <summary>
        /// Reloads the current collection.
        /// </summary>
        public abstract void Refresh();

        /// <summary>
        /// Sorts a collection.
        /// </summary>
        public abstract bool ApplySorter(IBrowsingSorter sorter);

        #endregion


        #region IBrowsableCollection Members of ICollection

        public abstract void CopyTo(Array array, int index);
        public abstract int Count {get;}
        public abstract IEnumerator GetEnumerator();

        #endregion


        #region Public Methods and Properties

        /// <summary>
        /// Adds a collection to the list of collections which are represented by this one.
        /// </summary>
        public abstract void AddCollection(IBrowsableCollection collection, bool sorted);

        /// <summary>
        /// Removes the collection at a particular index from the list.
        /// </summary>
        public abstract void RemoveCollectionAt(int index);

        /// <summary>
        /// Removes a particular collection from the list.
        /// </summary>
        public abstract void RemoveCollection(IBrowsableCollection collection);

        public int PageSize {
            get {
                return 0;
            }
            set {
                
            }
        }
                /// <summary>
        /// Sets the name of the preloaded attributes.
        /// </summary>
        public void SetPreloadAttributes(string[] value) {
            // A null array is passed on unchanged. Collections added after this call do not
            // receive the value from this method.
            CheckDisposed();
            this.m_Preloaded = value;
            foreach (var collection in this.Collections) {
                collection.SetPreloadAttributes(this.m_Preloaded);
            }
        }
        /// <summary>
        /// Gets the name of the preloaded attributes
        /// </summary>
        public string[] GetPreloadAttributes() {
            CheckDisposed();
            return this.m_Preloaded;
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the behavior with which events are handled.
        /// </summary>
        public BrowsableCollectionBehavior Behavior {
            get { return m_Behavior; }
        }

        /// <summary>
        /// Gets a filter duplicate.
        /// </summary>
        public IBrowsingFilter CloneFilter() {
            // Returns null when no filter has been applied.
            CheckDisposed();

            IBrowsingFilter newFilter = null;

            if (m_Filter != null) {
                newFilter = m_Filter.Clone();
            }

            return newFilter;
        }

        /// <summary>
        /// Gets a sorter duplicate.
        /// </summary>
        public IBrowsingSorter CloneSorter() {
            CheckDisposed();

            return (m_Sorter == null) ? null : m_Sorter.Clone();
        }

        /// <summary>
        /// Applies a filter to this collection.
        /// </summary>
        public bool ApplyFilter(IBrowsingFilter filter) {
            // The filter is only stored here; the debug view and CloneFilter read it back.
            CheckDisposed();
            m_Filter = filter;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the underlying collection is synchronized.
        /// </summary>
        public bool IsSynchronized {
            get { return false; }
        }

        /// <summary>
        /// Gets the root object of the underlying collection.
        /// </summary>
        public object SyncRoot {
            get { return new NotSupportedException("This collection is not thread safe."); }
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        public object GetService(Type serviceType) {
            // IPropertyContainer is checked first, so the derived class's GetPropertyContainer
            // decides that case even if this instance itself implements the interface. Any other
            // type this instance does not implement yields null.
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            object service;

            if (serviceType == typeof(IPropertyContainer)) {
                service = GetPropertyContainer();
            } else if (serviceType.IsInstanceOfType(this)) {
                service = this;
            } else {
                service = null;
            }

            return service;
        }


        /// <summary>
        /// Gets the number of collections
        /// (one for active, more for deleted)
        /// represented by this.
        /// </summary>
        public int CountCollections {
            get {
                // Throws after disposal like CheckDisposed, but names a different object in the
                // exception.
                if (m_Disposed) {
                    throw new ObjectDisposedException("BrowsableCollectionContainer");
                }
                return Collections.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this has already been disposed.
        /// </summary>
        public bool IsDisposed {
            get {
                return m_Disposed;
            }
        }


        /// <summary>
        /// Disposes of resources.
        /// </summary>
        public void Dispose() {
            // Dispose(true) detaches from the bulk service and the inner collections and disposes
            // the event manager. SuppressFinalize follows the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Processes a bulk events bracket.
        /// </summary>
        /// <param name="collectBrowsableCollectionHints">true = Collapse events from inner segments. false= forward events from inner segments.
        /// When creating an object we collapse events within this bracket if this is derived from segmented browsable collection which contains authoring and read only collection where the new object will be added to.
        /// We forward events if this is derived from segmented browsable collection which represents the union over all users. When creating an object we raise this event per user since
        /// we have already sent the create object message and the server creates the object for all users including the sending client. </param>
        /// <param name="parentBrowsableCollection">Parent collection if collection is a sub collection (readonly) of authoring collection, otherwise null.</param>
        public bool CollapseBulkEvents(bool collectBrowsableCollectionHints = false, IBrowsableCollection parentBrowsableCollection = null) {
            // The request flags are recorded before the early returns. That way
            // PropagateCollapseBulkEvents still passes the request on to inner collections
            // registered later. Because SetByValue is used, a later call with false clears an
            // earlier hint request.
            this.Set(BulkEventsMode.CollapseBulkEventsRequested);
            this.SetByValue(BulkEventsMode.CollectHintsDuringBulkEventsRequested, collectBrowsableCollectionHints);

            if (this.IsSet(BulkEventsMode.CollapseBulkEvents)) {
                // Do not forward CollapseBundEvents if already internally collapsed.
                return false;
            }
            if (parentBrowsableCollection != null) {
                // parentBrowsableCollection is set when container is a sub-collection of a BrowsableCollectionContainerBase.
                return false;
            }

            // Returns true only when collapsing is actually applied here, which happens only for a
            // top-level container not yet collapsed.
            return ApplyCollapseBulkEvents(collectBrowsableCollectionHints);
        }

        /// <summary>
        /// Gets a collection at a particular index. The underlying collections
        /// represent the <see cref="CollectionType"/>. For deleted objects (<see cref="BrowsableCollection{T}"/>
        /// with <see cref="CollectionType.Deleted"/> and history support (<see cref="BrowsableCollection{T}"/>
        /// with <see cref="CollectionType.History"/>) there will be created second and respectively third collections.
        /// </summary>
        /// <param name="index">The zero-based index to receive the collection from.</param>
        public IBrowsableCollection GetCollection(int index) {
            CheckDisposed();
            // An index outside 0..CountCollections-1 throws from the underlying list.
            return Collections[index];
        }

        /// <summary>
        /// Indicates whether a collection is in the list.
        /// </summary>
        public bool ContainsCollection(IBrowsableCollection collection) {
            CheckDisposed();
            return Collections.Contains(collection);
        }

        #endregion


        #region Public Events

        /// <summary>
        /// A collection event happened.
        /// </summary>
        event BrowsableCollectionChangedEventHandler IBrowsableCollectionEvents.
                                                     CollectionChangedEvent {
            add {
                // The subscriber is stored before any switching of inner handlers, so it is
                // already in place when registration completes.
                CheckDisposed();

                m_EventManager.GetEvent(s_BrowsableCollectionChangedEventName, true, EventPromoteFlags.This).
                    Targets += value;

                // A subscriber without bulk support moves the whole container to non-bulk
                // handlers. The inner handlers must be detached while UseBulkEvents is still set,
                // because UnregisterCollectionChangedEvent picks which handler to remove from that
                // flag. Clearing the flag first would leave the bulk handlers attached.
                if (IsSet(BulkEventsMode.UseBulkEvents) && !EventStrategyAttribute.IsBulkHandler(value)) {
                    UnregisterCollectionChangedEvent();
                    Unset(BulkEventsMode.UseBulkEvents);
                }

                bool allCanBulk;
                // This does nothing, and leaves allCanBulk true, when the inner handlers are
                // already attached.
                RegisterCollectionChangedEvent(out allCanBulk);
                // A single inner collection that reports no bulk support moves every inner
                // collection to non-bulk handlers. The detach-then-clear order is the same as
                // above.
                if (allCanBulk == false) {
                    // We might be able to unregister if we go back to non-bulk mode.
                    // This is possble for active-only collections as they are not recreated by reload.
                    UnregisterCollectionChangedEvent();
                    Unset(BulkEventsMode.UseBulkEvents);
                    RegisterCollectionChangedEvent(out allCanBulk);
                }
            }
            remove {
                // After disposal the inner handlers are already detached by Dispose.
                if (IsDisposed) {
                    return; // ignore silently as there is nothing to unregister
                }

                var collectionChangedEvent = m_EventManager.GetEvent(s_BrowsableCollectionChangedEventName, false, EventPromoteFlags.This);
                if (collectionChangedEvent == null) {
                    return;
                }
                collectionChangedEvent.Targets -= value;
                if (collectionChangedEvent.HasTargets) {
                    return;
                }

                // When the last subscriber leaves, detach using the current mode and only then
                // restore bulk mode for the next registration. Reversing these two steps would
                // remove the wrong handler.
                UnregisterCollectionChangedEvent();
                Set(BulkEventsMode.UseBulkEvents);
                // Derived classes that keep handlers re-attach in bulk mode, so inner changes
                // still reach HandleCollectionChangedEvent with no subscribers.
                if (KeepCollectionAndObjectChangedHandlers) {
                    bool allCanBulk;
                    RegisterCollectionChangedEvent(out allCanBulk);
                }
            }

        }

        /// <summary>
        /// An object event happened.
        /// </summary>
        [Obsolete("Will be removed in V14. Use IPropertyContainer.ObjectChanged and IPropertyAdapter.PropertyChanged instead.")]
        event BrowsableChangedEventHandler IBrowsableEvents.ObjectChangedEvent {
            add {
                CheckDisposed();

                m_EventManager.GetEvent(s_BrowsableChangedEventName, true, EventPromoteFlags.This).Targets += value;
                RegisterObjectChangedEvent();
            }
            remove {
                if (!m_Disposed) {
                    IEvent changedEvent = m_EventManager.GetEvent(s_BrowsableChangedEventName, false, EventPromoteFlags.This);
                    if (changedEvent != null) {
                        changedEvent.Targets -= value;
                        // Inner handlers stay attached when subscribers remain or the derived
                        // class asks to keep them.
                        if (!changedEvent.HasTargets && !KeepCollectionAndObjectChangedHandlers) {
                            UnregisterObjectChangedEvent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A type event happened.
        /// </summary>
        event EventHandler<BrowsableTypeChangedEventArgs> IBrowsableEvents.TypeChangedEvent {
            add {
                CheckDisposed();

                m_EventManager.GetEvent(s_TypeChangedEventName, true, EventPromoteFlags.This).Targets += value;
                RegisterTypeChangedEvent();
            }
            remove {
                if (!m_Disposed) {
                    IEvent changedEvent = m_EventManager.GetEvent (s_TypeChangedEventName, false, EventPromoteFlags.This);
                    if (changedEvent != null) {
                            changedEvent.Targets -= value;
                        // Unlike the other two events, KeepCollectionAndObjectChangedHandlers is
                        // not consulted here.
                        if (! changedEvent.HasTargets) {
                            UnregisterTypeChangedEvent();
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the underlying browsable collections.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IBrowsableCollection> GetInnerCollections() {
            // Returns the live list, not a copy. Adding or removing a collection while a caller
            // enumerates it makes the enumeration throw.
            return this.m_Collections;
        }

        /// <summary>
        /// Flags describing the state of bulk event processing.
        /// </summary>
        [Flags]
        private enum BulkEventsMode {
            None = 0,
            /// <summary>
            /// Set only when ApplyCollapseBulkEvents runs, whereas CollapseBulkEventsRequested
            /// records every request, including those not applied.
            /// </summary>
            CollapseBulkEvents = 1,
            CollectHintsDuringBulkEvents = 2,
            /// <summary>
            /// Guards against subscribing to BulkOperationStartedChanged more than once.
            /// </summary>
            BulkOperationStartedChangedRegistered = 4,
            /// <summary>
            /// Mirrors IBulkService.BulkOperationStarted while the container is subscribed.
            /// </summary>
            BulkOperationActive = 8,
            /// <summary>
            /// Set when at least one inner event was buffered during the current bracket; it
            /// triggers a single flush when the bracket ends.
            /// </summary>
            ReceivedBulkEvents = 16,
            /// <summary>
            /// Decides whether the bulk or the non-bulk handler is attached to the inner
            /// collections. Set in the constructor, and cleared as soon as a subscriber or an inner
            /// collection lacks bulk support.
            /// </summary>
            UseBulkEvents = 32,
            /// <summary>
            /// The two Requested bits are passed on to inner collections by
            /// PropagateCollapseBulkEvents.
            /// </summary>
            CollapseBulkEventsRequested = 64,
            CollectHintsDuringBulkEventsRequested = 128,
        }

    }
}
