using System;
using System.Collections;
using System.Diagnostics;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.ComponentContracts;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Utilities;

namespace Siemens.Automation.Basics.Browsing
{
   /// <summary>
   /// UI-less component for browsing lists of objects. No user interface is
   /// provided by this class. For visual control of lists of objects, use
   /// the <see cref="BrowsableList"/> control.
   /// Each element contained in a BrowsableCollection must implement the
   /// <see cref="IBrowsable"/> interface.
   /// </summary>
   /// <seealso cref="IBrowsing"/>
   /// <seealso cref="IBrowsable"/>
   [PublicUse]
   [DebuggerTypeProxy(typeof(DebugViewForBrowsableCollection))]
   public class BrowsableCollection : IBrowsableCollection, IBrowsableCollectionEvents, IBrowsableEvents, IServiceProvider
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="BrowsableCollection"/>
      /// class with a sorted and dynamic behavior.
      /// </summary>
      public BrowsableCollection()
         : this(BrowsableCollectionBehavior.SortedDynamic)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BrowsableCollection"/>
      /// class with the specified collection and the default behavior
      /// <see cref="BrowsableCollectionBehavior.SortedDynamic"/>.
      /// </summary>
      public BrowsableCollection(ICollection collection)
         : this(collection, BrowsableCollectionBehavior.SortedDynamic)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BrowsableCollection"/>
      /// class with an empty collection and the specified behavior.
      /// </summary>
      /// <param name="behavior">Behavior.</param>
      /// <remarks>If you specify <paramref name="behavior"/> as
      /// <see cref="BrowsableCollectionBehavior.SortedDynamic"/>
      /// or as <see cref="BrowsableCollectionBehavior.Dynamic"/> the collection will not update, add, remove or
      /// replace its elements when one of those elements changes. This is because
      /// there is no way to guarantee the correct completion of this
      /// operation with all possible objects. The initial state of collection is 
      /// retained.
      /// </remarks>
      public BrowsableCollection(BrowsableCollectionBehavior behavior)
         : this(s_EmptyCollection, behavior)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BrowsableCollection"/>
      /// control with the specified collection, sorter and filter, and the
      /// specified behavior.
      /// </summary>
      /// <param name="collection">Collection item.</param>
      /// <param name="sorter">Sorter.</param>
      /// <param name="filter">Filter.</param>
      /// <param name="behavior">Behavior.</param>
      /// <remarks>If you specify <paramref name="behavior"/> as
      /// <see cref="BrowsableCollectionBehavior.SortedDynamic"/>
      /// or as <see cref="BrowsableCollectionBehavior.Dynamic"/> the collection will not update, add, remove or
      /// replace its elements when one of those elements changes. This is because
      /// there is no way to guarantee the correct completion of this
      /// operation with all possible objects. The initial state of <paramref name="collection"/> is 
      /// retained.
      /// </remarks>
      public BrowsableCollection(ICollection collection, IBrowsingSorter sorter,
         IBrowsingFilter filter, BrowsableCollectionBehavior behavior)
         : this(collection, behavior)
      {
         m_Sorter = sorter;
         m_Filter = filter;

         // Filter and sorter are set only after the chained constructor has run, so element
         // observation is started here. StaticNoSorting, or having neither a filter nor a sorter,
         // leaves the elements unobserved.
         if (NeedsObjectChangedEvent)
         {
            RegisterObjectChangedEvent();
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BrowsableCollection"/>
      /// control with the specified collection and the specified behavior.
      /// </summary>
      /// <param name="collection">Collection item.</param>
      /// <param name="behavior">Behavior.</param>
      /// <remarks>If you specify <paramref name="behavior"/> as
      /// <see cref="BrowsableCollectionBehavior.SortedDynamic"/>
      /// or as <see cref="BrowsableCollectionBehavior.Dynamic"/> the collection will not update, add, remove or
      /// replace its elements when one of those elements changes. This is because
      /// there is no way to guarantee the correct completion of this
      /// operation with all possible objects. The initial state of <paramref name="collection"/> is 
      /// retained.
      /// </remarks>
      public BrowsableCollection(ICollection collection, BrowsableCollectionBehavior behavior)
      {
         // A null collection throws ArgumentNullException. Behavior is fixed for the lifetime of
         // the instance.
         Contract.Requires<ArgumentNullException>(collection != null);
         m_Elements = new HashedArrayList(collection);
         m_EventManager = new EventManager(null, null);

         m_Behavior = behavior;
      }

      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value>
      /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
      /// </value>
      public bool IsDisposed
      {
         get
         {
            return m_Disposed;
         }
      }

      #region Dispose

      /// <summary>
      /// Releases the resources used by this instance.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing"><c>true</c> to release both managed and
      /// unmanaged resources; <c>false</c> to release only unmanaged resources.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         if (!IsDisposed)
         {
            if (disposing)
            {
               // Handlers must be detached before the list is cleared, because the unregister
               // loops walk m_Elements. The collection is marked disposed even when disposing is
               // false.
               UnregisterObjectChangedEvent();
               UnregisterTypeChangedEvent();
               m_Elements.Clear();
               m_Elements = null;
               m_BrowsableEventsLocator.Clear();
               m_EventManager.Dispose();
            }

            m_Disposed = true;
         }
      }

      #endregion Dispose

      #region IServiceProvider Members

      /// <summary>
      /// Gets a service object of type <see cref="Type"/> that is provided
      /// by this service provider.
      /// </summary>
      /// <param name="serviceType">Type that specifies the object to retrieve.</param>
      /// <returns>The value of a service object of serviceType and null 
      /// if there isn't a service object of the specified type available.</returns>
      public object GetService(Type serviceType)
      {
         if (serviceType == null)
         {
            throw new ArgumentNullException("serviceType");
         }

         // A new property container is created on every call. A null serviceType throws, and
         // disposal is not checked here.
         if (serviceType == typeof(IPropertyContainer))
         {
            return new BrowsableCollectionPropertyContainer(this);
         }

         // Returns this instance for any interface or base type it implements.
         if (serviceType.IsInstanceOfType(this))
         {
            return this;
         }

         return null;
      }

      #endregion

      #region IEnumerable members

      /// <summary>
      /// Gets an enumerator for the query result.
      /// </summary>
      public IEnumerator GetEnumerator()
      {
         CheckDisposed();
         return m_Elements.GetEnumerator();
      }
      #endregion

      #region ICollection members

      /// <summary>
      /// Gets a value indicating whether access to this instance
      /// is synchronized (thread safe).  <c>false</c> in all cases.
      /// </summary>
      public bool IsSynchronized
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Gets the number of next queried elements.
      /// </summary>
      public int Count
      {
         get
         {
            CheckDisposed();
            return m_Elements.Count;
         }
      }

      /// <summary>
      /// Copies next queried elements to an array.
      /// </summary>
      /// <param name="array">Target array.</param>
      /// <param name="index">Index to start copying.</param>
      public void CopyTo(Array array, int index)
      {
         CheckDisposed();
         m_Elements.CopyTo(array, index);
      }

      #endregion

      #region SyncRoot

      /// <summary>
      /// This method is not supported. This class is in general
      /// <b>not</b> thread safe.
      /// </summary>
      public Object SyncRoot
      {
         get { throw new NotImplementedException("This collection is not thread safe."); }
      }

      #endregion

      #region IBrowsableCollection Members
      /// <summary>
      /// Gets the element of the collection at the specified index.
      /// </summary>
      public IBrowsable this[int index]
      {
         get
         {
            CheckDisposed();
            return (IBrowsable)m_Elements[index];
         }
      }

      /// <summary>
      /// Has no effect.
      /// </summary>
      public int PageSize
      {
         get
         {
            CheckDisposed();
            // Always 0. The setter ignores the value.
            return 0;
         }
         set
         {
            // nothing
         }
      }

      /// <summary>
      /// Sets preload attributes of browsable objects.
      /// </summary>
      /// <param name="value">An array of the preloaded attributes.</param>
      public void SetPreloadAttributes(string[] value)
      {
         CheckDisposed();
         m_Preloaded = value;
      }

      /// <summary>
      /// Gets the preloaded attributes of the objects to be browsed.
      /// </summary>
      /// <returns>An array containing all attributes that should be preloaded.</returns>
      public string[] GetPreloadAttributes()
      {
         CheckDisposed();
         return m_Preloaded;
      }

      /// <summary>
      /// Gets the behavior of the collection used to maintain its state.
      /// </summary>
      /// <value>A value of the enumeration <see cref="BrowsableCollectionBehavior"/>.</value>
      /// <remarks>This behavior is specified in the constructor of this class.</remarks>
      /// <seealso cref="BrowsableCollectionBehavior"/>
      public BrowsableCollectionBehavior Behavior
      {
         get
         {
            CheckDisposed();
            return m_Behavior;
         }
      }

      /// <summary>
      /// Determines whether the collection contains this element.
      /// </summary>
      /// <param name="value">Element that should be tested for.</param>
      /// <returns><c>true</c> if the collection contains <paramref name="value"/>,
      /// <c>false</c> otherwise.</returns>
      public bool Contains(IBrowsable value)
      {
         CheckDisposed();
         return m_Elements.Contains(value);
      }

      /// <summary>
      /// Returns the index of an element of the collection.
      /// </summary>
      /// <param name="value">Element that should be tested for.</param>
      /// <returns>The index of <paramref name="value"/> if the collection contains
      /// this element, <i>-1</i> otherwise.</returns>
      public int IndexOf(IBrowsable value)
      {
         CheckDisposed();
         return m_Elements.IndexOf(value);
      }

      /// <summary>
      /// This method has no effect.
      /// </summary>
      public void Refresh()
      {
         // do nothing
      }

      /// <summary>
      /// Gets a cloned copy of the filter applie to this control.
      /// </summary>
      /// <returns>The cloned filter or <c>null</c> if no filter is
      /// attached to this control.</returns>
      public IBrowsingFilter CloneFilter()
      {
         CheckDisposed();
         return m_Filter == null ? null : m_Filter.Clone();
      }

      /// <summary>
      /// Gets a cloned copy of the sorter applied to this control.
      /// </summary>
      /// <returns>The cloned sorter or <c>null</c> if no sorter is
      /// attached to this control.</returns>
      public IBrowsingSorter CloneSorter()
      {
         CheckDisposed();
         return m_Sorter == null ? null : m_Sorter.Clone();
      }

      /// <summary>
      /// Attaches a filter to this collection.
      /// </summary>
      /// <param name="filter">Filter that should be attached.</param>
      public bool ApplyFilter(IBrowsingFilter filter)
      {
         CheckDisposed();
         // Elements already in the list are not checked against the new filter. It applies to
         // later additions and to change notifications.
         m_Filter = filter;

         if (filter != null)
         {
            RegisterObjectChangedEvent();
         }

         return false;
      }

      /// <summary>
      /// Attaches a sorter to this collection.
      /// </summary>
      /// <param name="sorter">Sorter that should be attached.</param>
      public bool ApplySorter(IBrowsingSorter sorter)
      {
         CheckDisposed();
         m_Sorter = sorter;

         // A null sorter keeps the current order. Subscribers still get a change event without an
         // element.
         if (sorter != null)
         {
            m_Elements.Sort(sorter);
            RegisterObjectChangedEvent();
         }

         InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());

         return true;
      }

      /// <summary>
      /// Registers and unregisters event handlers for BrowsableCollectionChangedEvent.
      /// </summary>
      event BrowsableCollectionChangedEventHandler IBrowsableCollectionEvents.CollectionChangedEvent
      {
         add
         {
            CheckDisposed();
            m_EventManager.GetEvent(s_BrowsableCollectionChangedEventName, true, EventPromoteFlags.This).Targets += value;
            // Bulk events stay enabled only while every subscriber is marked as a bulk handler. A
            // single ordinary handler turns them off until all handlers are removed.
            if (m_UseBulkEvents && !EventStrategyAttribute.IsBulkHandler(value))
            {
               m_UseBulkEvents = false;
            }
         }
         remove
         {
            // Unsubscribing after disposal is ignored rather than throwing, so owners can detach
            // in any order.
            if (IsDisposed)
            {
               return;
            }

            // false is passed so that a never-created event yields null instead of being created
            // just to be removed from.
            var e = m_EventManager.GetEvent(s_BrowsableCollectionChangedEventName, false, EventPromoteFlags.This);
            if (e != null)
            {
               e.Targets -= value;
               if (!e.HasTargets)
               {
                  m_UseBulkEvents = true;
               }
            }
         }
      }

      /// <summary>
      /// Registers and unregisters event handlers for BrowsableChangedEvent.
      /// </summary>
      [Obsolete("Will be removed in V12. Use IPropertyContainer.ObjectChanged and IPropertyAdapter.PropertyChanged instead.")]
      event BrowsableChangedEventHandler IBrowsableEvents.ObjectChangedEvent
      {
         add
         {
            CheckDisposed();
            m_EventManager.GetEvent(s_BrowsableChangedEventName, true, EventPromoteFlags.This).Targets += value;
            RegisterObjectChangedEvent();
         }
         remove
         {
            if (IsDisposed)
            {
               return;
            }

            var e = m_EventManager.GetEvent(s_BrowsableChangedEventName, false, EventPromoteFlags.This);
            if (e != null)
            {
               e.Targets -= value;
               // Element handlers stay attached while the filter or sorter still depends on them,
               // even when nobody listens any more.
               if (!e.HasTargets && !NeedsObjectChangedEvent)
               {
                  UnregisterObjectChangedEvent();
               }
            }
         }
      }

      /// <summary>
      /// Registers and unregisters event handlers for TypeChanged.
      /// </summary>
      event EventHandler<BrowsableTypeChangedEventArgs> IBrowsableEvents.TypeChangedEvent
      {
         add
         {
            CheckDisposed();
            m_EventManager.GetEvent(s_TypeChangedEventName, true, EventPromoteFlags.This).Targets += value;
            RegisterTypeChangedEvent();
         }
         remove
         {
            if (IsDisposed)
            {
               return;
            }

            var e = m_EventManager.GetEvent(s_TypeChangedEventName, false, EventPromoteFlags.This);
            if (e != null)
            {
               e.Targets -= value;
               // Type changes are only observed while someone subscribes to them.
               if (!e.HasTargets)
               {
                  UnregisterTypeChangedEvent();
               }
            }
         }
      }

      /// <summary>
      /// Adds an element to this instance.
      /// </summary>
      public bool Add(IBrowsable element)
      {
         CheckDisposed();
         if (DebugCollection && Contains(element))
         {
            throw new DebugCollectionsException(DebugCollectionsException.CreateExceptionMessage(element));
         }

         // A rejected element is not added and raises no event.
         if ((m_Filter != null) && (!m_Filter.MatchesFilter(element)))
         {
            return false;
         }

         Add(element, 0);
         return true;
      }

      /// <summary>
      /// Adds a collection to this instance.
      /// </summary>
      public bool Add(ICollection collection, bool sorted)
      {
         CheckDisposed();
         var added = true;
         var minIndex = 0;
         if (collection == null)
         {
            throw new ArgumentNullException("collection");
         }

         // With sorted set, each element is searched for only from the previous insertion index
         // onward. The result is in the right order only when the input already follows the
         // sorter's order. Elements that are not IBrowsable fail the cast in the foreach.
         foreach (IBrowsable element in collection)
         {
            if ((m_Filter != null) && (!m_Filter.MatchesFilter(element)))
            {
               // One filtered-out element makes the return value false, but the remaining elements
               // are still added.
               added = false;
               continue;
            }

            if (DebugCollection && Contains(element))
            {
               throw new DebugCollectionsException(DebugCollectionsException.CreateExceptionMessage(element));
            }

            if (sorted)
            {
               minIndex = Add(element, minIndex);
            }
            else
            {
               Add(element, 0);
            }
         }

         return added;
      }

      /// <summary>
      /// Removes an element from this instance.
      /// </summary>
      public bool Remove(IBrowsable element)
      {
         CheckDisposed();
         // Returns false when the element is not in the list.
         var removed = false;
         var index = IndexOf(element);
         if (index > -1)
         {
            removed = RemoveAt(index);
         }

         return removed;
      }

      /// <summary>
      /// Removes an element from a specific position in this instance.
      /// </summary>
      public bool RemoveAt(int index)
      {
         CheckDisposed();
         return RemoveAt(index, false);
      }

      #endregion

      #region protected methods

      /// <summary>
      /// Suspends all event fire outs.
      /// </summary>
      protected void SuspendEvents()
      {
         m_EventsOn = false;
      }

      /// <summary>
      /// Resumes all event fire outs.
      /// </summary>
      protected void ResumeEvents()
      {
         m_EventsOn = true;
      }


      /// <summary>
      /// Determine wether or not the object changed event is needed
      /// according to the current behaviour.
      /// </summary>
      private bool NeedsObjectChangedEvent
      {
         // StaticNoSorting never needs element changes. The other behaviors need them only while a
         // filter or a sorter is set.
         get
         {
            return (m_Behavior != BrowsableCollectionBehavior.StaticNoSorting)
                   && (m_Filter != null || m_Sorter != null);
         }
      }

      /// <summary>
      /// Invokes the event <see cref="IBrowsingEvent.BrowsingChangedEvent"/>
      /// for all connected receivers.
      /// </summary>
      /// <param name="args">Arguments for the event.</param>
      protected void InvokeCollectionChangedEvent(EventArgs args)
      {
         // While events are suspended the notification is dropped, not queued.
         if (EventsOn)
         {
            ForceInvokeCollectionChangedEvent(args);
         }
      }

      /// <summary>
      /// Invokes the event <see cref="IBrowsingEvent.BrowsingChangedEvent"/>
      /// for all connected receivers no matter if <see cref="EventsOn"/> is
      /// <c>true</c> or <c>false</c>.
      /// </summary>
      /// <param name="args">Arguments for the event.</param>
      protected void ForceInvokeCollectionChangedEvent(EventArgs args)
      {
         // The event is looked up without being created, so nothing is allocated when there are no
         // subscribers.
         var e = m_EventManager.GetEvent(s_BrowsableCollectionChangedEventName, false, EventPromoteFlags.This);
         if (e != null && e.HasTargets)
         {
            e.Targets.Invoke(this, args);
         }
      }

      /// <summary>
      /// Invokes the event for all connected receivers.
      /// </summary>
      /// <param name="e">Arguments for the event.</param>
      protected void InvokeObjectChangedEvent(EventArgs e)
      {
         if (EventsOn)
         {
            ForceInvokeObjectChangedEvent(e);
         }
      }

      /// <summary>
      /// Invokes the event for all connected receivers no matter if 
      /// <see cref="EventsOn"/> is <c>true</c> or <c>false</c>.
      /// </summary>
      /// <param name="e">Arguments for the event.</param>
      protected void ForceInvokeObjectChangedEvent(EventArgs e)
      {
         var evt = m_EventManager.GetEvent(s_BrowsableChangedEventName, false, EventPromoteFlags.This);
         if (evt != null && evt.HasTargets)
         {
            evt.Targets.Invoke(this, e);
         }
      }

      /// <summary>
      /// Invokes the event for all connected receivers.
      /// </summary>
      /// <param name="e">Arguments for the event.</param>
      protected void InvokeTypeChangedEvent(EventArgs e)
      {
         if (EventsOn)
         {
            ForceInvokeTypeChangedEvent(e);
         }
      }

      /// <summary>
      /// Invokes the event for all connected receivers no matter if 
      /// <see cref="EventsOn"/> is <c>true</c> or <c>false</c>.
      /// </summary>
      /// <param name="e">Arguments for the event.</param>
      protected void ForceInvokeTypeChangedEvent(EventArgs e)
      {
         var evt = m_EventManager.GetEvent(s_TypeChangedEventName, false, EventPromoteFlags.This);
         if (evt != null && evt.HasTargets)
         {
            evt.Targets.Invoke(this, e);
         }
      }

      #endregion

      #region private methods

      /// <summary>
      /// Keeps the list consistent with the filter and sorter when an element reports a change,
      /// then forwards the change to subscribers with the element's old and new positions.
      /// StaticNoSorting skips all list maintenance and only forwards the change.
      /// </summary>
      private void HandleObjectChangedEvent(object sender, BrowsableChangedEventArgs e)
      {
         if (m_Disposed)
         {
            return;
         }

         BrowsableChangedEventArgsWithPosition args = null;

         if (Behavior != BrowsableCollectionBehavior.StaticNoSorting)
         {
            IBrowsable element = e.Object;
            // An element that no longer passes the filter is dropped. Its new position is reported
            // as -1, and Remove raises its own collection-changed event.
            if ((m_Filter != null) && (!m_Filter.MatchesFilter(element)))
            {
               args = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName,
                        e.OldValue, IndexOf(element), -1);

               Remove(element);
            }
            else if ((m_Sorter != null) && (Behavior == BrowsableCollectionBehavior.SortedDynamic))
            {
               var sortAffected = false;

               // If the element belongs to a changed SortOrder, we have to refresh
               // its position in the sorted collection.
               foreach (var order in m_Sorter.GetSortOrders())
               {
                  if (order.AttributeName == e.AttributeName)
                  {
                     sortAffected = true;
                     break;
                  }
               }
               if (sortAffected)
               {
                  var originalIndex = IndexOf(element);
                  // The element is taken out silently and re-added with events suspended.
                  // Subscribers then see one move event from originalIndex to index instead of a
                  // separate remove and add.
                  RemoveAt(originalIndex, true);
                  // EventsOn is true after this pair of calls, whatever it was before.
                  SuspendEvents();
                  // The element is re-inserted by binary search over the whole list, starting from
                  // 0.
                  var index = Add(e.Object, 0);
                  ResumeEvents();

                  InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(new BrowsableCollectionEventArgs(element, originalIndex, index)));
                  args = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, originalIndex, index);
               }
            }
         }

         // No move took place, so the old and new positions are the same. Both are -1 if the
         // element is not in the list.
         if (args == null)
         {
            var idx = IndexOf(e.Object);
            args = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName,
                    e.OldValue, idx, idx);
         }

         InvokeObjectChangedEvent(args);
      }

      private void HandleTypeChangedEvent(object sender, BrowsableTypeChangedEventArgs e)
      {
         if (m_Disposed)
         {
            return;
         }

         InvokeTypeChangedEvent(e);
      }

      /// <summary>
      /// The flag keeps each element from being subscribed twice. Elements for which the locator
      /// returns no event source are never observed.
      /// </summary>
      private void RegisterObjectChangedEvent()
      {
         if (m_ObjectChangedRegistered)
         {
            return;
         }

         foreach (IBrowsable browsable in m_Elements)
         {
            RegisterObjectChangedEvent(browsable);
         }

         m_ObjectChangedRegistered = true;
      }

      private void RegisterObjectChangedEvent(IBrowsable browsable)
      {
         var element = m_BrowsableEventsLocator.TryGetSameBrowsableEvents(browsable);
         if (element != null)
         {
            element.ObjectChangedEvent += HandleObjectChangedEvent;
         }
      }

      /// <summary>
      /// Does nothing unless the whole list was registered, which keeps this safe to call from
      /// Dispose in any state.
      /// </summary>
      private void UnregisterObjectChangedEvent()
      {
         if (!m_ObjectChangedRegistered)
         {
            return;
         }

         foreach (IBrowsable browsable in m_Elements)
         {
            UnregisterObjectChangedEvent(browsable);
         }

         m_ObjectChangedRegistered = false;
      }

      private void UnregisterObjectChangedEvent(IBrowsable browsable)
      {
         var element = m_BrowsableEventsLocator.Lookup(browsable);
         if (element != null)
         {
            element.ObjectChangedEvent -= HandleObjectChangedEvent;
         }
      }

      private void RegisterTypeChangedEvent(IBrowsable browsable)
      {
         var element = m_BrowsableEventsLocator.TryGetSameBrowsableEvents(browsable);
         if (element != null)
         {
            element.TypeChangedEvent += HandleTypeChangedEvent;
         }
      }

      private void RegisterTypeChangedEvent()
      {
         if (m_TypeChangedRegistered)
         {
            return;
         }

         foreach (IBrowsable browsable in m_Elements)
         {
            RegisterTypeChangedEvent(browsable);
         }

         m_TypeChangedRegistered = true;
      }

      private void UnregisterTypeChangedEvent(IBrowsable browsable)
      {
         var element = m_BrowsableEventsLocator.Lookup(browsable);
         if (element != null)
         {
            element.TypeChangedEvent -= HandleTypeChangedEvent;
         }
      }

      private void UnregisterTypeChangedEvent()
      {
         if (!m_TypeChangedRegistered)
         {
            return;
         }

         foreach (IBrowsable browsable in m_Elements)
         {
            UnregisterTypeChangedEvent(browsable);
         }

         m_TypeChangedRegistered = false;
      }

      /// <summary>
      /// Every insertion goes through here. The element is wired to the handlers that were already
      /// attached to the whole list, so per-element subscriptions stay in step with the
      /// registration flags.
      /// </summary>
      private int Add(IBrowsable element, int minIndex)
      {
         if (m_ObjectChangedRegistered)
         {
            RegisterObjectChangedEvent(element);
         }
         if (m_TypeChangedRegistered)
         {
            RegisterTypeChangedEvent(element);
         }

         int index;
         // Without SortedDynamic behavior or a sorter, the element is appended and the returned
         // index is its end position.
         if (Behavior != BrowsableCollectionBehavior.SortedDynamic || m_Sorter == null)
         {
            index = m_Elements.Add(element);
         }
         else
         {
            index = GetInsertionIndexConsideringSorter(element, minIndex);
            m_Elements.Insert(index, element);
         }

         // An old index of -1 marks this change as an insertion.
         InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(new BrowsableCollectionEventArgs(element, -1, index)));
         return index;
      }

      /// <summary>
      /// Binary search for where the element goes among the positions minIndex to Count, using the
      /// sorter's order. Example: with keys [1,3,5,7], inserting 4 from minIndex 0 probes index 2
      /// (5 &gt; 4, so max = 2), then index 1 (3 &lt; 4, so min = 1). The loop stops with min 1 and
      /// max 2, and the final comparison returns 2, giving [1,3,4,5,7].
      /// </summary>
      private int GetInsertionIndexConsideringSorter(IBrowsable element, int minIndex)
      {
         var min = minIndex;
         var max = m_Elements.Count;
         var idx = (min + max) / 2;
         // The loop keeps narrowing until at most one candidate, min, is left. The element at min
         // is never proved to sort at or before the new element, so the final comparison settles
         // it.
         while (max - min > 1)
         {
            var comp = m_Sorter.Compare(m_Elements[idx], element);
            // An equal element ends the search right away. The new element goes directly after
            // that one, which need not be after all equal elements.
            if (comp == 0)
            {
               // equal element found: narrow the range down to its position
               min = idx;
               max = idx + 1;
            }
            else if (comp > 0)
            {
               max = idx;
            }
            else
            {
               min = idx;
            }

            idx = (min + max) / 2;
         }

         // The range is empty only when nothing lies at or after minIndex, for example an empty
         // list. Then the element is appended at max.
         if (max - min != 1)
         {
            return max;
         }

         // An element that compares equal to the one at min is placed after it.
         return m_Sorter.Compare(m_Elements[min], element) <= 0 ? max : min;
      }

      /// <summary>
      /// Removes an object from a specific position in this instance.
      /// </summary>
      /// <param name="index">Element at this position will be removed.</param>
      /// <param name="silent">If silent the event will not be invoked.</param>
      /// <returns><c>true</c> if a valid index has been removed else <c>false</c>.</returns>
      protected bool RemoveAt(int index, bool silent)
      {
         if (index <= -1 || index >= m_Elements.Count)
         {
            return false;
         }

         IBrowsable element = (IBrowsable)m_Elements[index];
         m_Elements.RemoveAt(index);

         // Handlers are detached through the locator's Lookup before the element's cached entry is
         // removed from the locator.
         if (m_ObjectChangedRegistered)
         {
            UnregisterObjectChangedEvent(element);
         }
         if (m_TypeChangedRegistered)
         {
            UnregisterTypeChangedEvent(element);
         }
         m_BrowsableEventsLocator.RemoveCachedBrowsable(element);

         // Silent removal is used for re-sorting, where a single move event replaces the remove
         // event.
         if (!silent)
         {
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(new BrowsableCollectionEventArgs(element, index, -1)));
         }

         return true;
      }

      private void CheckDisposed()
      {
         if (IsDisposed)
         {
            throw new ObjectDisposedException("BrowsableCollection");
         }
      }

      #endregion

      #region private classes

      /// <summary>
      /// Debugger view of the private state. Elements returns the live list, not a copy.
      /// </summary>
      private sealed class DebugViewForBrowsableCollection
      {
         private readonly BrowsableCollection m_Bc;

         public DebugViewForBrowsableCollection(BrowsableCollection bc)
         {
            m_Bc = bc;
         }

         public bool IsSynchronized
         {
            get
            {
               return m_Bc.IsSynchronized;
            }
         }

         public BrowsableCollectionBehavior Behavior
         {
            get
            {
               return m_Bc.Behavior;
            }
         }

         public int Count
         {
            get
            {
               return m_Bc.Count;
            }
         }

         public ArrayList Elements
         {
            get
            {
               return m_Bc.m_Elements;
            }
         }

         public IBrowsingFilter Filter
         {
            get
            {
               return m_Bc.m_Filter;
            }
         }

         public IBrowsingSorter Sorter
         {
            get
            {
               return m_Bc.m_Sorter;
            }
         }

         public string[] PreloadAttributes
         {
            get
            {
               return m_Bc.GetPreloadAttributes();
            }
         }

         public bool EventsOn
         {
            get
            {
               return m_Bc.EventsOn;
            }
         }

         public bool DebugCollection
         {
            get
            {
               return m_Bc.DebugCollection;
            }
         }

         public bool NeedsObjectChangedEvent
         {
            get
            {
               return m_Bc.NeedsObjectChangedEvent;
            }
         }

         public bool ObjectChangedRegistered
         {
            get
            {
               return m_Bc.m_ObjectChangedRegistered;
            }
         }

         public bool TypeChangedRegistered
         {
            get
            {
               return m_Bc.m_TypeChangedRegistered;
            }
         }

         public bool UseBulkEvents
         {
            get
            {
               return m_Bc.m_UseBulkEvents;
            }
         }

         public EventManager EventManager
         {
            get
            {
               return m_Bc.m_EventManager;
            }
         }

         public bool IsDisposed
         {
            get
            {
               return m_Bc.IsDisposed;
            }
         }
      }

      #endregion

      private readonly BrowsableCollectionBehavior m_Behavior;
      private ArrayList m_Elements;
      private IBrowsingSorter m_Sorter;
      private IBrowsingFilter m_Filter;
      private string[] m_Preloaded;
      /// <summary>
      /// True while every collection-changed subscriber is a bulk handler or there are none.
      /// </summary>
      private bool m_UseBulkEvents = true;

      // event management
      private bool m_EventsOn = true;
      private readonly EventManager m_EventManager;
      private bool m_ObjectChangedRegistered;
      private bool m_TypeChangedRegistered;
      private readonly BrowsableEventsLocator m_BrowsableEventsLocator = new BrowsableEventsLocator(ServiceProviderHelper.AccessService<IBrowsableEvents>);

      // Guard
      private bool m_Disposed;

      // for browsable collection name
      private const string s_BrowsableCollectionChangedEventName =
         nameof(BrowsableCollection) + ".CollectionChangedEvent";
      // for browsable collection object changed name
      private const string s_BrowsableChangedEventName =
         nameof(BrowsableCollection) + ".ObjectChangedEvent";

      private const string s_TypeChangedEventName = nameof(BrowsableCollection) + ".TypeChangedEvent";

      /// <summary>
      /// Shared by all instances created without a collection.
      /// </summary>
      private static readonly ICollection s_EmptyCollection = new object[] {};

      /// <exclude/>
      private bool DebugCollection
      {
         get
         {
            return false;
         }
      }

      /// <exclude/>
      protected bool EventsOn
      {
         get
         {
            return m_EventsOn;
         }
      }
   }
}
