#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.ComponentContracts;

#endregion

namespace Siemens.Automation.Basics.Events {
    /// <seealso cref="MulticasterEntry" />
    /// <seealso cref="ScheduledEntry" />
    [PublicUse]
    public sealed class EventMulticaster {
        /// <summary>
        /// This delegate is called, whenever a new collection of listeners needs to be created.
        /// </summary>
        /// <remarks>
        /// Not all classes implementing ICollection are suitable for use as a collection of listeners. Notably, the type
        /// must allow for duplicate values. When creating and filling the collection, care must also be taken to preserve the order 
        /// of the values.
        /// Because of these reasons, we can't simply use List&lt;MulticasterEntry&gt; but need to pass in a factory.
        /// </remarks>
        private readonly Func<IEnumerable<MulticasterEntry>, ICollection<MulticasterEntry>> m_CollectionFactory;

        private readonly Func<Delegate, MulticasterEntry> m_EntryFactory;

        private ICollection<MulticasterEntry> m_Listeners;
        private int m_ModificationsSuspended;
        private ICollection<MulticasterEntry> m_CopiedListeners;
        private ICollection<Delegate> m_RemovedListeners;
        private int m_GarbageCollectionCounter;

        #region Construction and Destruction

        public EventMulticaster(string name)
            : this(null, null) {
        }

        internal EventMulticaster(Func<IEnumerable<MulticasterEntry>, ICollection<MulticasterEntry>> collectionFactory, Func<Delegate, MulticasterEntry> entryFactory) {
            m_CollectionFactory = collectionFactory ?? CreateCollection;
            m_EntryFactory = entryFactory ?? CreateEntry;

            m_Listeners = null;
            m_ModificationsSuspended = 0;
            m_CopiedListeners = null;
            m_RemovedListeners = null;
        }

        #endregion

        #region Exposed Functionalities

        #region attaching

        public bool AddListener(Delegate listener) {
            return AddListener(listener, false);
        }

        public bool AddListener(Delegate listener, bool uniqueListener) {
            ICollection<MulticasterEntry> listenerCollection;

            // While Invoke is iterating m_Listeners, changes go to a copy instead, because a
            // try/finally pair cannot release the iteration from here. The copy replaces
            // m_Listeners when the outermost ResumeModifications runs.
            if (ModificationsSuspended) { // can't use pairs of try-finally to yield the lock, so copy the list instead
                if (m_CopiedListeners == null) {
                    m_CopiedListeners = m_CollectionFactory.Invoke(m_Listeners);
                }
                listenerCollection = m_CopiedListeners;
                // Re-adding a delegate that was removed during the current pass takes it off the
                // removed list, so later entries for it in the running loop are called again.
                if (m_RemovedListeners != null) {
                    m_RemovedListeners.Remove(listener);
                }
            } else {
                if (m_Listeners == null) {
                    m_Listeners = m_CollectionFactory.Invoke(new MulticasterEntry[] { });
                }
                listenerCollection = m_Listeners;
            }

            /*
             * Remove every entry whose target has been garbage collected
             * before the new entry is added.
             */
            TryCleanupDiscardedListEntries(listenerCollection);

            // The new entry is compared with existing ones by entry equality, not by delegate
            // reference, so a fresh entry can match a stored one.
            MulticasterEntry newListener = m_EntryFactory.Invoke(listener);

            if (uniqueListener && listenerCollection.Contains(newListener)) {
                return false;
            }

            listenerCollection.Add(newListener);

            // Keeps the caller's delegate reachable until the entry is stored, so the weak entry
            // cannot be collected while it is being added.
            GC.KeepAlive(listener);

            // True only when this add made the collection go from empty to one entry. Callers use
            // this to hook event sources once, on the first listener.
            return listenerCollection.Count == 1; // = was empty
        }

        #endregion

        #region detaching

        /// <summary>
        /// Returns true only when the collection is left empty, so callers can unhook their
        /// sources. An empty or never-created list returns false without recording anything.
        /// </summary>
        public bool RemoveListener(Delegate listener) {
            ICollection<MulticasterEntry> listenerCollection = m_Listeners;
            if (listenerCollection == null || listenerCollection.Count == 0) {
                return false;
            }
            // During an Invoke pass the removal goes to the copy and is also recorded, so the
            // running loop skips this delegate even though it still iterates the old collection.
            if (ModificationsSuspended) {
                if (m_CopiedListeners == null) {
                    m_CopiedListeners = m_CollectionFactory.Invoke(m_Listeners);
                }
                listenerCollection = m_CopiedListeners;
                if (m_RemovedListeners == null) {
                    m_RemovedListeners = new List<Delegate>();
                }
                m_RemovedListeners.Add(listener);
            }

            /*
            * sometimes entries are discarded
            * because the handler has gone (garbage collector :-)
            */
            TryCleanupDiscardedListEntries(listenerCollection);

            // A new entry is built only to find the stored one through entry equality; it is never
            // stored.
            MulticasterEntry oldListener = this.m_EntryFactory.Invoke(listener);
            listenerCollection.Remove(oldListener);

            return listenerCollection.Count == 0;
        }

        #endregion

        #region invokation

        /// <summary>
        /// Listeners added during this pass are not called until the next Invoke, because the loop
        /// walks the collection as it was when the pass began.
        /// </summary>
        public void Invoke(Object sender, EventArgs args) {
            if (m_Listeners != null) {
                try {
                    // Suspending first means every add or remove made by a handler lands in
                    // m_CopiedListeners and cannot invalidate this foreach.
                    SuspendModifications();
                    foreach (MulticasterEntry listener in m_Listeners) {
                        // An entry whose Invoke returns false, for example because its target was
                        // collected, is dropped from the copy. The drop takes effect when the pass
                        // ends.
                        if (!listener.IsOneOf(m_RemovedListeners) && !listener.Invoke(sender, args)) {
                            if (m_CopiedListeners == null) {
                                m_CopiedListeners = m_CollectionFactory.Invoke(m_Listeners);
                            }
                            m_CopiedListeners.Remove(listener);
                        }
                    }
                } finally {
                    // Runs even if a handler throws, so the suspension count returns to its
                    // earlier value and pending changes are still applied.
                    ResumeModifications();
                }
            }
        }

        /// <summary>
        /// The manager must be the concrete EventManager, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public void InvokeScheduled(IEventManager eventManager, object sender, EventArgs args) {
            if (eventManager == null) {
                throw new ArgumentNullException("eventManager");
            }
            ((EventManager)eventManager).ScheduleEvent(new ScheduledMulticaster(this, sender, args));
        }

        #endregion

        #region status

        /// <summary>
        /// During a pass this reports the pending copy, so it already reflects adds and removes
        /// made by handlers.
        /// </summary>
        public int Count {
            get {
                if (ModificationsSuspended && m_CopiedListeners != null) {
                    return m_CopiedListeners.Count;
                } else {
                    return m_Listeners != null ? m_Listeners.Count : 0;
                }
            }
        }

        #endregion

        #endregion

        #region Implementation details

        sealed class ScheduledMulticaster : ScheduledEntry {
            private EventMulticaster m_Multicaster;

            public ScheduledMulticaster(EventMulticaster multiCaster, object sender, EventArgs args)
                : base(sender, args) {
                m_Multicaster = multiCaster;
            }

            /// <summary>
            /// Merges only entries of this class with the same sender and the same multicaster
            /// whose args accept the merge. A true result tells the queue to drop the other entry.
            /// </summary>
            public override bool Merge(ScheduledEntry entry) {
                ScheduledMulticaster multicaster = entry as ScheduledMulticaster;
                if (multicaster == null || !multicaster.IsMergeTarget) {
                    return false;
                }
                if (Sender != multicaster.Sender || m_Multicaster != multicaster.m_Multicaster) {
                    return false;
                }
                // The cast throws if this entry's args do not implement IMergeTarget. Only the
                // other entry's args are checked above.
                IMergeTarget target = (IMergeTarget)Args;
                if (target.CanMerge(multicaster.Args)) {
                    target.Merge(multicaster.Args);
                    return true;
                }
                return false;
            }

            public override void Invoke() {
                m_Multicaster.Invoke(Sender, Args);
            }
        }

        private bool ModificationsSuspended {
            get { return 0 < m_ModificationsSuspended; }
        }

        /// <summary>
        /// This is a counter rather than a flag, so nested Invoke calls from handlers keep the
        /// suspension until the outermost pass ends.
        /// </summary>
        private void SuspendModifications() {
            m_ModificationsSuspended++;
        }

        /// <summary>
        /// Extra resumes below zero are ignored. At zero the copy, if any, becomes the live list
        /// and the removed list is cleared.
        /// </summary>
        private void ResumeModifications() {
            if (0 < m_ModificationsSuspended) {
                m_ModificationsSuspended--;
                if (m_ModificationsSuspended == 0) {
                    if (m_CopiedListeners != null) {
                        m_Listeners = m_CopiedListeners;
                        m_CopiedListeners = null;
                    }
                    m_RemovedListeners = null;
                }
            }
        }

        /// <summary>
        /// Only tries to cleanup, if a garbage collection happened since the last cleanup.
        /// </summary>
        /// <param name="list"></param>
        private void TryCleanupDiscardedListEntries(ICollection<MulticasterEntry> list) {
            // The scan is skipped unless the generation 2 collection count has changed since the
            // last cleanup. This keeps adds and removes cheap while no collection has happened.
            int gc0CollectionCount = GC.CollectionCount(2);
            if (gc0CollectionCount != m_GarbageCollectionCounter) {
                CleanupDiscardedListEntries(list);
                // The count is stored only after the cleanup has finished, so an exception in the
                // cleanup makes the next call try again.
                m_GarbageCollectionCounter = gc0CollectionCount;
            }
        }

        /// <summary>
        /// Removes all entries of the list, that are considered as discarded (i.e. if they weak references return false)
        /// </summary>
        /// <param name="list"></param>
        private void CleanupDiscardedListEntries(ICollection<MulticasterEntry> list) {
            if (list == null) {
                throw new ArgumentNullException("list", "MulticasterEntry List Should Not Be Null");
            }

            // Dead entries are gathered first and removed afterwards, because removing from a
            // collection while enumerating it would invalidate the enumerator.
            ICollection<MulticasterEntry> discardedEntries = m_CollectionFactory.Invoke(new MulticasterEntry[] { });

            foreach (MulticasterEntry entry in list) {
                // A null entry means the collection is corrupt. The exception is thrown rather
                // than skipping the entry, so the problem is not hidden.
                if (entry == null) {
                    throw new DataCorruptedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "MulticasterEntry is null, collection has {0} entries.",
                            list.Count));
                }

                if (entry.IsDiscarded) {
                    discardedEntries.Add(entry);
                }

            }

            foreach (MulticasterEntry entry in discardedEntries) {
                list.Remove(entry);
            }
        }

        /// <summary>
        /// set the function to create a collection of multicaster entries 
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private ICollection<MulticasterEntry> CreateCollection(IEnumerable<MulticasterEntry> values) {
            // The factory has to keep duplicates and insertion order, because the same handler may
            // be added more than once and listeners are called in order.
            return new PEHybridLinkedList<MulticasterEntry>(values);
        }

        /// <summary>
        /// set the function to create a MulticasterEntry 
        /// </summary>
        /// <param name="del"></param>
        /// <returns></returns>
        private static MulticasterEntry CreateEntry(Delegate del) {
            return new MulticasterEntry(del);
        }

        #endregion

    }  // public class EventMulticaster

    /// <summary>
    /// Describes an event of a source object that can be hooked as the source of another event.
    /// </summary>
    [PublicUse]
    public class EventSource {

        /// <summary>
        /// The object declaring the event.
        /// </summary>
        private object m_Source;
        /// <summary>
        /// The name of the event on the source object.
        /// </summary>
        private string m_Declaration;
        /// <summary>
        /// The type of the event arguments.
        /// </summary>
        private Type m_EventArgsType;
        /// <summary>
        /// The type of the handler, if any.
        /// </summary>
        private Type m_HandlerType;
        /// <summary>
        /// The delegate type of the event, determined on first use.
        /// </summary>
        private Type m_DelegateType;

        /// <summary>
        /// Creates an event source.
        /// </summary>
        /// <param name="source">The object declaring the event.</param>
        /// <param name="declaration">The name of the event.</param>
        /// <param name="eventArgsType">The type of the event arguments.</param>
        /// <param name="handlerType">The type of the handler.</param>
        public EventSource(object source, string declaration, Type eventArgsType, Type handlerType) {
            // Source and a non-empty declaration are required because both are used by reflection
            // lookups later. The handler type may be null.
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (declaration == null) {
                throw new ArgumentNullException("declaration");
            }
            if (declaration.Length == 0) {
                throw new ArgumentException("Need a valid declaration!", "declaration");
            }
            if (eventArgsType == null) {
                throw new ArgumentNullException("eventArgsType");
            }
            m_Source = source;
            m_Declaration = declaration;
            m_EventArgsType = eventArgsType;
            m_HandlerType = handlerType;
        }

        /// <summary>
        /// Creates an event source without a specific handler type.
        /// </summary>
        /// <param name="source">The object declaring the event.</param>
        /// <param name="declaration">The name of the event.</param>
        /// <param name="eventArgsType">The type of the event arguments.</param>
        public EventSource(object source, string declaration, Type eventArgsType)
            : this(source, declaration, eventArgsType, null) {
        }

        /// <summary>
        /// Creates the handler that forwards this source to the given targets.
        /// </summary>
        /// <param name="targets">The targets to forward to.</param>
        /// <param name="eventHandlerManager">The manager creating the handler.</param>
        /// <returns>The created handler.</returns>
        public BaseEventHandler CreateEventHandler(EventTargets targets, IEventHandlerManager eventHandlerManager) {
            if (eventHandlerManager == null) {
                throw new ArgumentNullException("eventHandlerManager");
            }
            // The manager decides what a null handler type means; it is passed through unchanged.
            return eventHandlerManager.CreateInstance(m_EventArgsType, m_HandlerType, targets);
        }

        /// <summary>
        /// Subscribes the handler to the event of the source object.
        /// </summary>
        /// <param name="eventHandler">The handler.</param>
        /// <returns><code>true</code> on success.</returns>
        public bool HookSource(BaseEventHandler eventHandler) {
            if (eventHandler == null) {
                throw new ArgumentNullException("eventHandler");
            }
            return InvokeAccessor("add_", eventHandler);
        }

        /// <summary>
        /// Unsubscribes the handler from the event of the source object.
        /// </summary>
        /// <param name="eventHandler">The handler.</param>
        /// <returns><code>true</code> on success.</returns>
        public bool UnhookSource(BaseEventHandler eventHandler) {
            if (eventHandler == null) {
                throw new ArgumentNullException("eventHandler");
            }
            return InvokeAccessor("remove_", eventHandler);
        }

        /// <summary>
        /// Calls the add or remove accessor of the event with the handler's delegate.
        /// </summary>
        /// <param name="accessorPrefix">The prefix of the accessor name.</param>
        /// <param name="eventHandler">The handler.</param>
        /// <returns><code>false</code> if the accessor could not be called.</returns>
        private bool InvokeAccessor(string accessorPrefix, BaseEventHandler eventHandler) {
            // Reflection failures are reported as false instead of thrown, for example no
            // add_/remove_ accessor with this name or a delegate of the wrong type. Exceptions
            // thrown by the accessor itself, wrapped in TargetInvocationException, still
            // propagate.
            try {
                m_Source.GetType().InvokeMember(
                    accessorPrefix + m_Declaration,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod,
                    null,
                    m_Source,
                    new object[] { eventHandler.GetDelegate(DelegateType) },
                    CultureInfo.InvariantCulture);
                return true;
            } catch (ArgumentException) {
                return false;
            } catch (MethodAccessException) {
                return false;
            } catch (MissingFieldException) {
                return false;
            } catch (MissingMethodException) {
                return false;
            } catch (TargetException) {
                return false;
            } catch (AmbiguousMatchException) {
                return false;
            }
        }

        /// <summary>
        /// The delegate type of the event, taken from the field or event declared on the source.
        /// </summary>
        public Type DelegateType {
            get {
                // The lookup is cached only when it succeeds. If no field or event has this name,
                // the result stays null and every call searches again.
                if (m_DelegateType == null) {
                    MemberInfo[] members = m_Source.GetType().FindMembers(
                        MemberTypes.All,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy,
                        Type.FilterName,
                        m_Declaration);
                    // Only the first matching member is looked at. If that member is neither a
                    // field nor an event, for example a method of the same name, the result is
                    // null.
                    if (members.Length != 0) {
                        FieldInfo @field = members[0] as FieldInfo;
                        if (@field != null) {
                            m_DelegateType = @field.FieldType;
                        } else {
                            EventInfo eventInfo = members[0] as EventInfo;
                            if (eventInfo != null) {
                                m_DelegateType = eventInfo.EventHandlerType;
                            }
                        }
                    }
                }
                return m_DelegateType;
            }
        }

        /// <summary>
        /// The object declaring the event.
        /// </summary>
        public object Source {
            get { return m_Source; }
        }

        /// <summary>
        /// The name of the event.
        /// </summary>
        public string Declaration {
            get { return m_Declaration; }
        }

        /// <summary>
        /// Two sources are equal only for the same source instance (reference equality) and an
        /// equal event name.
        /// </summary>
        public override bool Equals(object obj) {
            EventSource other = obj as EventSource;
            return other != null && m_Source == other.m_Source && m_Declaration == other.m_Declaration;
        }

        public override int GetHashCode() {
            // RuntimeHelpers.GetHashCode hashes by identity, which matches the reference
            // comparison in Equals even if the source overrides GetHashCode.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_Source) ^ m_Declaration.GetHashCode();
        }
    }

    /// <summary>
    /// Represents event subscription as a source of the event.
    /// </summary>
    [PublicUse]
    public abstract class EventSources {

        /// <summary>
        /// Add, remove event source from event sources.
        /// </summary>
        /// <param name="add">The new event source to add.</param>
        /// <param name="checkDelegateType">Should type checking be done.</param>
        /// <exception cref="ArgumentException">When the source is null.</exception>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="add"/> is null.</exception>
        public abstract void AddSource(EventSource add, bool checkDelegateType);

        /// <summary>
        /// Checks the delegate type by default, as the + operator does.
        /// </summary>
        public void AddSource(EventSource add) {
            AddSource(add, true);
        }

        /// <summary>
        /// Add, remove event source from event sources.
        /// </summary>
        /// <param name="sources">current event sources.</param>
        /// <param name="add">The new event source to add.</param>
        ///<returns> sources + add</returns>
        ///<exception cref="ArgumentNullException">When Arguments sources or add is null.</exception>
        public static EventSources operator +(EventSources sources, EventSource add) {
            if (sources == null) {
                throw new ArgumentNullException("sources");
            }
            sources.AddSource(add, true);
            return sources;
        }

        ///<summary>
        /// Add, remove event source from event sources.
        /// </summary>
        ///<param name="sources">current event sources.</param>
        ///<param name="remove">Remove the event source from the event sources we want to remove.</param>
        ///<returns> sources - remove</returns>
        ///<exception cref="ArgumentNullException">When Arguments sources or remove is null.</exception>
        public static EventSources operator -(EventSources sources, EventSource remove) {
            if (sources == null) {
                throw new ArgumentNullException("sources");
            }
            sources.RemoveSource(remove);
            return sources;
        }

        /// <summary>
        /// Remove event source from event sources.
        /// </summary>
        /// <param name="remove">The event source to remove.</param>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="remove"/> is null.</exception>
        public abstract void RemoveSource(EventSource remove);

    }

    /// <summary>
    /// The exact implementation of EventSources type.
    /// </summary>
    internal class EventSourcesImpl : EventSources {

        #region Global declaration

        /// <summary>
        /// The reference of the event object.
        /// </summary>
        private Event m_EventObject;
        /// <summary>
        /// The collection of the sources.
        /// </summary>
        private System.Collections.ArrayList m_Sources;
        /// <summary>
        /// The unique handler for all source.
        /// </summary>
        private BaseEventHandler m_EventHandler;

        #endregion

        /// <summary>
        /// Sources are kept in insertion order. Duplicates are not filtered, so adding a source
        /// twice hooks it twice.
        /// </summary>
        internal EventSourcesImpl(Event eventObject) {
            m_EventObject = eventObject;
            m_Sources = new System.Collections.ArrayList();
        }

        #region Method

        /// <summary>
        /// Subscribe to current targets if any.
        /// </summary>
        /// <param name="add">The source to add.</param>
        /// <param name="checkDelegateType">Should type checking be done.</param>
        public override void AddSource(EventSource add, bool checkDelegateType) {
            if (add == null) {
                throw new ArgumentNullException("add");
            }

            // Checking is done before the source is stored, so a type mismatch thrown by the event
            // leaves the source list unchanged.
            if (checkDelegateType) {
                // the delegate type of the custom event source might be different than that of the event this EventSources belongs to.
                // we need to ask for that delegate type and check 
                m_EventObject.CheckOrSetDelegateType(add.DelegateType);
            }

            m_Sources.Add(add);

            // If the event has no targets yet, the source is hooked later by HookSources when the
            // first target arrives.
            if (m_EventObject.HasTargets) {
                this.HookSource(add);
            }
        }

        /// <summary>
        /// Remove source.
        /// </summary>
        /// <param name="remove">The source that should be removed.</param>
        public override void RemoveSource(EventSource remove) {
            // Unhooks before removing; a null argument is ignored instead of throwing.
            if (null != remove) {
                this.UnhookSource(remove);
                m_Sources.Remove(remove);
            }
        }

        /// <summary>
        /// Clean all sources. You may lose them forever!
        /// </summary>
        internal void Clear() {
            // Unhooks first, because once the list is cleared the sources can no longer be reached
            // to unhook them.
            UnhookSources();
            m_Sources.Clear();
        }

        /// <summary>
        /// Subscribe to all sources.
        /// </summary>
        internal void HookSources() {
            foreach (EventSource source in m_Sources) {
                HookSource(source);
            }
        }

        /// <summary>
        /// Remove all sources.
        /// </summary>
        internal void UnhookSources() {
            foreach (EventSource source in m_Sources) {
                UnhookSource(source);
            }
        }

        /// <summary>
        /// Subscribe to a specific source.
        /// </summary>
        /// <param name="eventSource">The source.</param>
        public void HookSource(EventSource eventSource) {
            // One handler is shared by all sources. It is built from the first hooked source's
            // args and handler types, so later sources must be compatible with that handler.
            if (m_EventHandler == null) {
                // we need one unique EventHandler for our parent's source
                m_EventHandler = eventSource.CreateEventHandler(m_EventObject.Targets, EventHandlerManager.Instance);
            }
            eventSource.HookSource(m_EventHandler);
        }

        /// <summary>
        /// Remove a specific source.
        /// </summary>
        /// <param name="eventSource">The source that should be removed.</param>
        public void UnhookSource(EventSource eventSource) {
            // Nothing was hooked if no handler was ever created.
            if (null != m_EventHandler) {
                eventSource.UnhookSource(m_EventHandler);
            }
        }

        #endregion

    }

    /// <summary>
    /// Describes how the handler method it is applied to wants to receive events.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    [PublicUse]
    public class EventStrategyAttribute : Attribute {
        private bool m_IgnoreDerivedTypes;
        private bool m_BulkEvent;

        /// <summary>
        /// Whether events of derived types are ignored.
        /// </summary>
        public bool IgnoreDerivedTypes {
            get { return m_IgnoreDerivedTypes; }
            set { m_IgnoreDerivedTypes = value; }
        }

        /// <summary>
        /// Whether the handler receives bulk events.
        /// </summary>
        public bool BulkEvent {
            get { return m_BulkEvent; }
            set { m_BulkEvent = value; }
        }

        /// <summary>
        /// Tells whether the method of the handler is marked as bulk handler.
        /// </summary>
        /// <param name="handler">The handler to check.</param>
        /// <returns><code>true</code> if the handler's method carries a strategy with BulkEvent set.</returns>
        public static bool IsBulkHandler(Delegate handler) {
            // Only the method's own attribute is read (inherit is false). The result is false
            // unless exactly one strategy is applied and it has BulkEvent set.
            if (handler == null) {
                throw new ArgumentNullException("handler");
            }
            bool isBulkHandler = false;
            EventStrategyAttribute[] strategies = handler.Method.GetCustomAttributes(typeof(EventStrategyAttribute), false) as EventStrategyAttribute[];
            if (strategies != null && strategies.Length == 1) {
                isBulkHandler = strategies[0].BulkEvent;
            }
            return isBulkHandler;
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "EventStrategy(IgnoreDerivedTypes={0}, BulkEvent={1})", m_IgnoreDerivedTypes, m_BulkEvent);
        }
    }

    /// <summary>
    /// Represents event subscription as a target of the event.
    /// </summary>
    /// <remarks>
    /// Example, to subscribe to the AxisStructureChanged event of the axis instance, the following code
    /// should be used.
    /// <programlisting>
    /// <![CDATA[
    ///     axis.AxisEvents.AxisStructureChanged += new EventHandler( HandleStructure);
    ///     private void HandleStructure(object sender, EventArgs args) {
    ///     }
    /// ]]>
    /// </programlisting>
    /// 
    /// The event target is customized as System.EventHandler, a built-in multicast
    /// delegate in framework. The handler name is client specified.
    /// </remarks>
    [PublicUse]
    public abstract class EventTargets {

        /// <summary>
        /// Count of current event targets.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Add, remove event handler from event targets 
        /// </summary>
        /// <param name="add">The new handler to add.</param>
        /// <param name="uniqueListener">Sets a value that indicates whether handlers can appear more than once in the list.</param>
        /// <param name="checkDelegateType">Should type checking be done.</param>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="add"/> is null.</exception>
        public abstract void AddTarget(Delegate add, bool uniqueListener, bool checkDelegateType);

        /// <summary>
        /// Add, remove event handler from event targets 
        /// </summary>
        /// <param name="targets">Current event targets.</param>
        /// <param name="add">The new handler to add.</param>
        /// <returns> targets + add</returns>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="targets"/> or <paramref name="add"/> is null.</exception>
        public static EventTargets operator +(EventTargets targets, Delegate add) {
            if (targets == null) {
                throw new ArgumentNullException("targets");
            }
            targets.AddTarget(add, false, true);
            return targets;
        }

        /// <summary>
        /// Add, remove event handler from event targets 
        /// </summary>
        /// <param name="targets">Current event targets.</param>
        /// <param name="remove">The exist event handler to remove.</param>
        /// <returns>targets - remove</returns>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="targets"/> is null.</exception>
        public static EventTargets operator -(EventTargets targets, Delegate remove) {
            if (targets == null) {
                throw new ArgumentNullException("targets");
            }
            targets.RemoveTarget(remove);
            return targets;
        }

        /// <summary>
        /// Remove event handler from event targets 
        /// </summary>
        /// <param name="remove">The exist event handler to remove.</param>
        public abstract void RemoveTarget(Delegate remove);

        /// <summary>
        /// Invokes all subscribers' event handlers in sequence immediately
        /// </summary>
        /// <param name="sender">Who sent it.</param>
        /// <param name="args">Event argument.</param>
        public abstract void Invoke(object sender, EventArgs args);

        /// <summary>
        /// Invoke all subscribers' event handler
        /// </summary>
        /// <param name="sender">Who sent it.</param>
        /// <param name="args">Event argument.</param>
        public abstract void InvokeScheduled(object sender, EventArgs args);

        /// <summary>
        /// Invoke all subscribers' event handler
        /// </summary>
        /// <param name="eventManager">EventManager instance.</param>
        /// <param name="sender">Who sent it.</param>
        /// <param name="args">Event argument.</param>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="eventManager"/> is null.</exception>
        public abstract void InvokeScheduled(IEventManager eventManager, object sender, EventArgs args);
    }

    /// <summary>
    /// The exact implementation of EventTargets type.
    /// </summary>
    [PublicUse]
    public class EventTargetsImpl : EventTargets {
        #region Global declaration

        /// <summary>
        /// The reference of the event object.
        /// </summary>
        private Event m_EventObject;
        /// <summary>
        /// The collection of the Targets.
        /// </summary>
        private EventMulticaster m_Targets;

        #endregion

        /// <summary>
        /// The multicaster is created lazily on the first AddTarget, so an event that is never
        /// subscribed allocates nothing.
        /// </summary>
        internal EventTargetsImpl(Event eventObject) {
            m_EventObject = eventObject;
            m_Targets = null;
        }

        #region Property

        public override int Count {
            get {
                if (m_Targets == null) {
                    return 0;
                }
                return m_Targets.Count;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Add target.
        /// </summary>
        /// <param name="add">The Target to add.</param>
        /// <param name="checkDelegateType">Should type checking be done.</param>
        /// <param name="uniqueListener">Sets a value that indicates whether handlers can appear more than once in the list.</param>
        public override void AddTarget(Delegate add, bool uniqueListener, bool checkDelegateType) {
            if (add == null) {
                throw new ArgumentNullException("add");
            }

            if (checkDelegateType) {
                m_EventObject.CheckOrSetDelegateType(add.GetType());
            }

            // Sources are hooked only when this add produced the first listener, so they are
            // subscribed at most once per empty-to-non-empty transition.
            if (null != this.m_Targets) {
                if (m_Targets.AddListener(add, uniqueListener)) {
                    m_EventObject.HookSources();
                }
            } else {
                string multicasterName;

                // Check if event manager and name available
                if (m_EventObject.EventManager != null && m_EventObject.EventManager.Name != null) {
                    // Example: manager "Main" and event "Changed" give the name "Main.Changed".
                    // Without a manager name it is just "Changed".
                    multicasterName = m_EventObject.EventManager.Name + "." + m_EventObject.Name;
                } else {
                    multicasterName = m_EventObject.Name;
                }

                m_Targets = new EventMulticaster(multicasterName);
                m_Targets.AddListener(add, uniqueListener);
                // The first target always starts the hooking of the sources.
                m_EventObject.HookSources();
            }
        }

        /// <summary>
        /// Remove target.
        /// </summary>
        /// <param name="remove">The target to remove.</param>
        public override void RemoveTarget(Delegate remove) {
            // Sources are unhooked once the last listener is gone.
            if (m_Targets != null
                && m_Targets.RemoveListener(remove)) {
                m_EventObject.UnhookSources();
            }
        }

        /// <summary>
        /// Invoke targets at once.
        /// </summary>
        /// <param name="sender">Who sent it.</param>
        /// <param name="args">Parameters.</param>
        public override void Invoke(Object sender, EventArgs args) {

            // 1. QueryInvoke decides whether the event can be invoked
            // 2. InvokeRequired must not be set on the event manager
            if (m_EventObject.QueryInvoke(sender, args) && !m_EventObject.EventManager.InvokeRequired) {
                if (null != m_Targets) {
                    m_Targets.Invoke(sender, args);
                }

                // The event object is invoked even when there are no targets.
                m_EventObject.Invoke(sender, args);
            }
        }

        /// <summary>
        /// Invoke a delegate asynchronously.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The Event Arguments.</param>
        public override void InvokeScheduled(Object sender, EventArgs args) {
            // Scheduled entries go through the event object's own manager; the overload below
            // takes a caller-supplied one.
            m_EventObject.EventManager.ScheduleEvent(new ScheduledTargets(this, sender, args));
        }

        /// <summary>
        /// Invoke all subscribers' event handler
        /// </summary>
        /// <param name="eventManager">EventManager instance.</param>
        /// <param name="sender">Who sent it.</param>
        /// <param name="args">Event argument.</param>
        /// <exception cref="ArgumentNullException">When the argument <paramref name="eventManager"/> is null.</exception>
        public override void InvokeScheduled(IEventManager eventManager, Object sender, EventArgs args) {
            if (eventManager == null) {
                throw new ArgumentNullException("eventManager");
            }

            ((EventManager)eventManager).ScheduleEvent(new ScheduledTargets(this, sender, args));
        }

        /// <summary>
        /// Invoke targets
        /// </summary>
        /// <param name="sender">Event trigger</param>
        /// <param name="args">Other parameters</param>
        /// <param name="force">true: invoke the listeners without asking QueryInvoke first.</param>
        internal void Invoke(Object sender, EventArgs args, bool force) {
            if (m_Targets != null) {
                // With force set, QueryInvoke is skipped. Without targets, neither QueryInvoke nor
                // any listener is called.
                if (!force && !m_EventObject.QueryInvoke(sender, args)) {
                    return;
                }

                m_Targets.Invoke(sender, args);
            }
        }

        #endregion

        /// <summary>
        /// Clean all Targets. All of them would be lost forever!
        /// </summary>
        internal void Clear() {
            // Drops the multicaster without unhooking sources; the caller has to take care of
            // that.
            m_Targets = null;
        }

        /// <summary>
        /// Indicates whether the current Event Object is subscribed by some target.
        /// </summary>
        public bool HasTargets {
            get { return (m_Targets != null) && (0 < m_Targets.Count); }
        }

        #region Scheduling

        /// <summary>
        /// A helper class that is necessary for the merging mechanism.
        /// An object of this class represents an invocation of an event object
        /// in a scheduled targets situation.
        /// </summary>
        /// <remarks>
        /// The method Merge is the crucial part of this class. Two objects are merged if they
        /// are of the same class (or any derived class), the sender and the event object are the same and
        /// the Invoke methods can be merged.
        /// </remarks>
        private sealed class ScheduledTargets : ScheduledEntry {
            /// <summary>
            /// The representation of the invoked event object.
            /// </summary>
            private EventTargetsImpl m_Targets;

            /// <summary>
            /// Creates a new ScheduledTargets object.
            /// </summary>
            /// <param name="targets">The invoked event object.</param>
            /// <param name="sender">The sender of the event.</param>
            /// <param name="args">The argument added with the event.</param>
            public ScheduledTargets(EventTargetsImpl targets, Object sender, EventArgs args) : base(sender, args) {
                m_Targets = targets;
            }

            /// <summary>
            /// Merges an object with this object. On successfull merge, the object parameter <code>entry</code>
            /// is invalidated.
            /// </summary>
            /// <param name="entry">The object that will merge with this one.</param>
            /// <returns><code>true</code> on success, <code>false</code> otherwise.</returns>
            public override bool Merge(ScheduledEntry entry) {
                ScheduledTargets targets = entry as ScheduledTargets;
                if (targets == null || !targets.IsMergeTarget) {
                    return false;
                }
                // Entries merge only for the same event object, so two EventTargetsImpl of one
                // event can merge with each other.
                if (Sender != targets.Sender || m_Targets.m_EventObject != targets.m_Targets.m_EventObject) {
                    return false;
                }
                // The cast throws if this entry's args do not implement IMergeTarget. Only the
                // other entry is checked above.
                IMergeTarget target = (IMergeTarget)Args;
                if (target.CanMerge(targets.Args)) {
                    target.Merge(targets.Args);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Invokes this scheduled entry.
            /// </summary>
            public override void Invoke() {
                // Goes through the public Invoke, so QueryInvoke and InvokeRequired are checked
                // again when the queued entry runs.
                m_Targets.Invoke(Sender, Args);
            }
        }

        #endregion

    }  // public class EventTargetsImpl

    /// <summary>
    /// An event that is used for a grouping hierarchical of events.
    /// </summary>
    /// <remarks>
    /// When it fires, its subscriber should be notified.
    /// </remarks>
    class GroupEvent : Event {
        /// <summary>
        /// Creates an instance of GroupEvent class.
        /// </summary>
        /// <param name="name">The event name.</param>
        /// <param name="eventManager">The EventManager instance to register, if any.</param>
        public GroupEvent(string name, EventManager eventManager) :
            base(name, null, eventManager) {
        }
    } // public class GroupEvent

    /// <summary>
    /// Represents a weak subscriber of one delegate.
    /// </summary>
    /// <seealso cref="WeakEventHandler">Represents a weak subscriber of one delegate.</seealso>
    class MulticasterEntry : WeakEventHandler {

        /// <summary>
        /// Represents a weak subscriber of one delegate.
        /// </summary>
        /// <param name="d">The delegate.</param>
        internal MulticasterEntry(Delegate d)
            : base(d) {
        }

        /// <summary>
        /// Calls the subscriber with the given parameters.
        /// </summary>
        /// <param name="sender">The sender of the delegate.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Returns <code>true</code> on success.</returns>
        internal bool Invoke(object sender, EventArgs args) {
            return base.Invoke(sender, args);
        }

        internal bool IsDiscarded {
            get { return !IsAlive; }
        }

        /// <summary>
        /// A collected subscriber never matches, even if the delegate being compared is also
        /// null-targeted.
        /// </summary>
        internal bool Compare(Delegate d) {
            object target = null;
            if (Target != null) {
                target = Target.Target;
            }
            if (!IsAlive) {
                return false;
            }
            // Matching is by method and target instance, so two different delegate objects for the
            // same method on the same object count as equal.
            return Method == d.Method && target == d.Target;
        }

        /// <summary>
        /// A null list or null items never match.
        /// </summary>
        internal bool IsOneOf(IEnumerable<Delegate> listeners) {
            if (listeners != null) {
                foreach (var listener in listeners) {
                    if (listener != null && Compare(listener)) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// An object that is built for recording a speial event.
    /// </summary>
    /// <remarks>
    /// Use generated event for a full information of past.
    /// For example, Record.Recorded event.
    /// </remarks>
    [PublicUse]
    public class RecordedEvent {
        #region Global declaration

        /// <summary>
        /// The recorded event name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The sender of the recorded event.
        /// </summary>
        private Object m_Sender;

        /// <summary>
        /// The event arguments of the event.
        /// </summary>
        private EventArgs m_Args;

        /// <summary>
        /// The next event object that need to record.
        /// </summary>
        private RecordedEvent m_Next;

        #endregion

        /// <summary>
        /// Creates a instance of RecordedEvent.
        /// </summary>
        /// <param name="previous">Previous RecordedEvent instance.</param>
        /// <param name="name">Event name.</param>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        public RecordedEvent(RecordedEvent previous, string name, Object sender, EventArgs args) {
            // The constructor appends itself to the given previous event, so building events in
            // order forms a singly linked chain.
            m_Name = name;
            m_Sender = sender;
            m_Args = args;
            m_Next = null;
            if (previous != null) {
                previous.Next = this;
            }
        }

        /// <summary>
        /// Event name.
        /// </summary>
        public string Name {
            get { return m_Name; }
        }

        /// <summary>
        /// Event sender.
        /// </summary>
        public Object Sender {
            get { return m_Sender; }
        }

        /// <summary>
        /// Event arguments
        /// </summary>
        public EventArgs Args {
            get { return m_Args; }
        }

        /// <summary>
        /// Next event needing record
        /// </summary>
        public RecordedEvent Next {
            get { return m_Next; }
            set { m_Next = value; }
        }

    }

    /// <summary>
    /// The object (representing an event call) that may be put in a queue for later usage.
    /// </summary>
    [PublicUse]
    [System.Diagnostics.DebuggerDisplay("Sender = {Sender}, Args = {Args}")]
    public abstract class ScheduledEntry {
        /// <summary>
        /// The sender of the event.
        /// </summary>
        private object m_Sender;

        /// <summary>
        /// The arguments added to the event.
        /// </summary>
        private EventArgs m_Args;

        /// <summary>
        /// Creates a new instance of a ScheduledEntry object.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The event arguments of the event.</param>
        protected ScheduledEntry(Object sender, EventArgs args) {
            m_Sender = sender;
            m_Args = args;
        }

        /// <summary>
        /// Tells whether this object allows a merge.
        /// </summary>
        public bool IsMergeTarget {
            // Only entries whose args implement IMergeTarget can absorb other entries in the
            // queue.
            get { return m_Args is IMergeTarget; }
        }

        /// <summary>
        /// Merges the given entry into this one.
        /// </summary>
        /// <param name="entry">The entry to merge into this one.</param>
        /// <returns>True if the merge was successful, false otherwise.</returns>
        public abstract bool Merge(ScheduledEntry entry);

        /// <summary>
        /// Invokes the event.
        /// </summary>
        public abstract void Invoke();

        /// <summary>
        /// The sender of the event.
        /// </summary>
        public Object Sender {
            get { return m_Sender; }
        }

        /// <summary>
        /// The arguments of the event.
        /// </summary>
        public EventArgs Args {
            get { return m_Args; }
        }

    }  // public class ScheduledEntry

} // namespace Siemens.Automation.Basics.Events

namespace Siemens.Automation.Basics.Events {
    [PublicUse]
    public class ElapsedEventArgs : EventArgs {
        private DateTime m_SignalTime;

        public ElapsedEventArgs(DateTime signalTime) {
            m_SignalTime = signalTime;
        }

        public DateTime SignalTime {
            get { return m_SignalTime; }
        }
    }

    /// <summary>
    /// Event args which can be used to group event handlers.
    /// </summary>
    [PublicUse]
    public class GroupEventArgs : EventArgs {
        /// <summary>
        /// The original event args.
        /// </summary>
        private EventArgs m_OrgArgs;

        private string m_OrgEventName;

        /// <summary>
        /// Creates a new Instance.
        /// </summary>
        /// <param name="OrgEventName"></param>
        /// <param name="args">the original event args.</param>
        public GroupEventArgs(string OrgEventName, EventArgs args) {
            m_OrgArgs = args;
            m_OrgEventName = OrgEventName;
        }

        public EventArgs OrgArgs {
            get { return m_OrgArgs; }
        }

        public string OrgEventName {
            get { return m_OrgEventName; }
        }
    }  // public class GroupEventArgs

    /// <summary>
    /// Special class as an argument of the Event object "Record".
    /// </summary>
    [PublicUse]
    public class RecordedEventArgs : EventArgs {
        #region Global declaration

        /// <summary>
        /// The first event object needing to record.
        /// </summary>
        private RecordedEvent m_FirstEvent;

        #endregion

        /// <summary>
        /// Creates a instance of RecordedEventArgs.
        /// </summary>
        /// <param name="firstEvent">The first event object needing to record.</param>
        public RecordedEventArgs(RecordedEvent firstEvent) {
            m_FirstEvent = firstEvent;
        }

        /// <summary>
        /// First event object needed to record.
        /// </summary>
        public RecordedEvent FirstEvent {
            get { return m_FirstEvent; }
        }
    } //public class RecordedEventArgs

    /// <summary>
    /// An object that used as a argument for Scheduled event.
    /// </summary>
    /// <remarks>
    /// The scheduled event object provides this class as a container of original events passed to.
    /// The handler should iterate through here to find what event args and the sender belong together.
    /// The index of the collections are same.
    /// </remarks>
    [PublicUse]
    public class RecordEventArgs : EventArgs {
        #region Global declaration

        /// <summary>
        /// Event sender list.
        /// </summary>
        private System.Collections.ArrayList m_SenderList;
        /// <summary>
        /// Event argument list.
        /// </summary>
        private System.Collections.ArrayList m_ArgsList;

        #endregion

        /// <summary>
        /// Creates a new the instance of RecordEventArgs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public RecordEventArgs(object sender, EventArgs args) {
            // Both lists are created here through the getters, so AddRecord always appends to both
            // and senders and args keep matching indexes.
            Args.Add(args);
            Senders.Add(sender);
        }

        /// <summary>
        /// Event sender list.
        /// </summary>
        public System.Collections.IList Senders {
            get {
                if (m_SenderList == null) {
                    m_SenderList = new System.Collections.ArrayList();
                }
                return m_SenderList;
            }
        }

        /// <summary>
        /// Event args list.
        /// </summary>
        public System.Collections.IList Args {
            get {
                if (m_ArgsList == null) {
                    m_ArgsList = new System.Collections.ArrayList();
                }
                return m_ArgsList;
            }
        }

        /// <summary>
        /// Add event sender and args to list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void AddRecord(object sender, EventArgs args) {
            // A list that does not exist is not created here. Both lists already exist after
            // construction, so the indexes stay aligned.
            if (m_SenderList != null) {
                m_SenderList.Add(sender);
            }
            if (m_ArgsList != null) {
                m_ArgsList.Add(args);
            }
        }
    } //public class RecordEventArgs

} // namespace Siemens.Automation.Basics.Events
