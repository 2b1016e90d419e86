namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base class for classes that provide a filtered view on a collection of browsables.
    /// </summary>
    [ComponentContracts.Private]
    public abstract class FilteringBrowsableCollectionBase : IBrowsableCollection
    {
        #region Protected Members

        /// <summary>
        /// Gets the browsable collection that provides the filtered view.
        /// </summary>
        protected BrowsableCollection FilteredCollection { get; private set; }

        /// <summary>
        /// Gets the browsable collection view that provides access to the filtered browsables.
        /// </summary>
        protected BrowsableCollectionView FilteredCollectionView { get; private set; }

        /// <summary>
        /// Gets the sorter that is currently applied to the filtered collection.
        /// </summary>
        protected IBrowsingSorter Sorter { get; private set; }

        #endregion

        #region Private members

        /// <summary>
        /// Actions postponed because they were requested while a reentrancy-protected operation was
        /// running; they run once the protection level drops back to zero.
        /// </summary>
        ICollection<Action> m_DelayedDueToReentrancy = new List<Action>();

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteringBrowsableCollectionBase"/> class.
        /// </summary>
        /// <param name="sourceCollection">The source collection of a filtering collection.</param>
        /// <param name="behavior">The behavior of the filtering collection.</param>
        protected FilteringBrowsableCollectionBase(IBrowsableCollection sourceCollection, BrowsableCollectionBehavior behavior)
        {
            if (sourceCollection == null)
            {
                throw new ArgumentNullException(nameof(sourceCollection));
            }

            // The source view is created before anything else because the initial synchronization
            // reads from it.
            m_SourceCollectionView = new BrowsableCollectionView(sourceCollection);
            FilteredCollection = new BrowsableCollection(behavior);
            FilteredCollectionView = new BrowsableCollectionView(FilteredCollection);

            // The filtered collection is filled before attaching, so no source change event can
            // arrive while it is still empty.
            SynchronizeWithSourceCollectionCore();
            AttachToSourceCollection();

            // During a bulk operation the watcher detaches from the source, and once the operation
            // ends it calls HandleBulkOperationFinished, which resynchronizes and reattaches.
            m_BulkOperationWatcher = new BulkOperationWatcher(GetBulkService(), DetachFromSourceCollection, HandleBulkOperationFinished);
        }

        /// <summary>
        /// Suspends the synchronizing of the filter collection with its source in a well-defined way.
        /// </summary>
        /// <returns>
        /// The object to be disposed of to resume the synchronization with the source collection.
        /// </returns>
        public IDisposable Suspend()
        {
            return new Suspension(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // If Dispose is called from inside an event handler or a sync step, disposal is queued
            // and runs when the outermost protected operation leaves, so the collections are not
            // torn down while they are still in use.
            if (!DelayIfReentrant(Dispose))
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, because the views and collections are disposed only once.
            if (!m_IsDisposed)
            {
                if (disposing)
                {
                    // Detaching first means no source event can reach a handler while the views
                    // below are being disposed.
                    DetachFromSourceCollection();

                    m_BulkOperationWatcher.Dispose();
                    m_SourceCollectionView.Dispose();
                    FilteredCollectionView.Dispose();
                    FilteredCollection.Dispose();
                }

                m_IsDisposed = true;
            }
        }
        #endregion

        #region ICollection Members

        /// <summary>
        /// Returns an enumerator that iterates through the filtered browsables.
        /// </summary>
        /// <returns>An enumerator for the filtered browsables.</returns>
        public IEnumerator GetEnumerator()
        {
            return FilteredCollection.GetEnumerator();
        }

        /// <summary>
        /// Copies the filtered browsables to an array, starting at the specified index.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="index">The zero-based index in the array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            FilteredCollection.CopyTo(array, index);
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the filtered collection.
        /// </summary>
        public object SyncRoot => FilteredCollection.SyncRoot;

        /// <summary>
        /// Gets a value indicating whether access to the filtered collection is synchronized.
        /// </summary>
        public bool IsSynchronized => FilteredCollection.IsSynchronized;

        #endregion

        #region IBrowsableCollection Members

        /// <summary>
        /// Gets the number of elements contained in the filtered browsable collection.
        /// </summary>
        public int Count => FilteredCollection.Count;

        /// <summary>
        /// Gets an indexer that provides access to the filtered browsables at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the desired browsable.</param>
        /// <returns>The browsable at the specified <paramref name="index"/>.</returns>
        public IBrowsable this[int index] => FilteredCollection[index];

        /// <summary>
        /// Gets or sets the size of pages in this collection that are preloaded with attributes.
        /// </summary>
        public int PageSize
        {
            get
            {
                return FilteredCollection.PageSize;
            }
            set
            {
                FilteredCollection.PageSize = value;
            }
        }

        /// <summary>
        /// Sets the preload attributes for this collection.
        /// </summary>
        /// <param name="value">Array of preload attributes.</param>
        public void SetPreloadAttributes(string[] value)
        {
            FilteredCollection.SetPreloadAttributes(value);
        }

        /// <summary>
        /// Gets the preload attributes of this collection.
        /// </summary>
        /// <returns>Array of preload attributes.</returns>
        public string[] GetPreloadAttributes()
        {
            return FilteredCollection.GetPreloadAttributes();
        }

        /// <summary>
        /// Gets the behavior information of this collection.
        /// </summary>
        public BrowsableCollectionBehavior Behavior => FilteredCollection.Behavior;

        /// <summary>
        /// Determines whether the filtered browsable collection contains the specified browsable.
        /// </summary>
        /// <param name="value">
        /// The browsable object to look for.
        /// </param>
        /// <returns><c>true</c> if the browsable is contained; otherwise, <c>false</c>.</returns>
        public bool Contains(IBrowsable value) => FilteredCollection.Contains(value);

        /// <summary>
        /// Gets the index of the browsable object provided in the value.
        /// </summary>
        /// <param name="value">The browsable object for which to return the index</param>
        /// <returns>The index of the object or -1 if value is not in the list.</returns>
        public int IndexOf(IBrowsable value) => FilteredCollection.IndexOf(value);

        /// <summary>
        /// Gets and clones the current filter.
        /// </summary>
        /// <returns>The current filter or null if no filter is applied.</returns>
        public IBrowsingFilter CloneFilter() => FilteredCollection.CloneFilter();

        /// <summary>
        /// Gets and clones the current sorter.
        /// </summary>
        /// <returns>The current sorter or null if no sorter is applied.</returns>
        public IBrowsingSorter CloneSorter() => FilteredCollection.CloneSorter();

        /// <summary>
        /// Applies the provided filter to this collection.
        /// </summary>
        /// <param name="filter">Filter to be applied to this collection.</param>
        /// <returns>
        /// <c>true</c> if filter is applied successfully; otherwise, <c>false</c>.
        /// </returns>
        public bool ApplyFilter(IBrowsingFilter filter)
        {
            using (new ReentrancyProtection(this))
            {
                // A null filter lets every browsable of the source through (see MatchesFilter).
                m_Filter = filter;

                // Synchronizing removes elements that no longer match before it adds newly
                // matching ones.
                SynchronizeWithSourceCollection();
                // A change event with no hints is raised afterwards, so subscribers see the new
                // filter as a full reset and not just as individual adds and removes.
                HandleFilteredCollectionChanged(this, new BrowsableCollectionChangedEventArgs());
                return true;
            }
        }

        /// <summary>
        /// Applies the provided sorter to this collection.
        /// </summary>
        /// <param name="sorter">Sorter to be applied to this collection.</param>
        /// <returns>
        /// <c>true</c> if sorter is applied successfully; otherwise, <c>false</c>.
        /// </returns>
        public bool ApplySorter(IBrowsingSorter sorter)
        {
            using (new ReentrancyProtection(this))
            {
                // The sorter is remembered in Sorter before the filtered collection applies it,
                // even when applying fails.
                var result = FilteredCollection.ApplySorter(Sorter = sorter);
                return result;
            }
        }

        #endregion

        #region IServiceProvider

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">The type of the requested service.</param>
        /// <returns>The service object, or <c>null</c> if none is available.</returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException(nameof(serviceType));
            }

            // as most partners do not know their own type, they fail to provide the correct object if they do not check
            // for being the service...IServiceProvider. Therefore some of them might be able to use that service if they request it 
            // (even if they do not know their own type).
            if (serviceType.IsAssignableFrom(GetType()))
            {
                return this;
            }

            return FilteredCollection.GetService(serviceType);
        }

        #endregion

        #region IBrowsableCollectionEvents

        /// <summary>
        /// Event is raised if the content of the list changed.
        /// </summary>
        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent
        {
            add
            {
                if (value != null)
                {
                    // The forwarding handler on the filtered view is attached only for the first
                    // subscriber, so each event is forwarded once no matter how many subscribers
                    // there are.
                    if (m_CollectionChangedEvent == null)
                    {
                        FilteredCollectionView.CollectionChangedEvent += HandleFilteredCollectionChanged;
                    }

                    m_CollectionChangedEvent += value;
                }
            }

            remove
            {
                if (value != null)
                {
                    m_CollectionChangedEvent -= value;

                    // The forwarding handler is detached when the last subscriber leaves, so the
                    // view no longer holds a reference back to this instance.
                    if (m_CollectionChangedEvent == null)
                    {
                        FilteredCollectionView.CollectionChangedEvent -= HandleFilteredCollectionChanged;
                    }
                }
            }
        }

        #endregion  IBrowsableCollectionEvents

        #region IBrowsableEvents

        /// <summary>
        /// Event is raised when a browsable has been changed.
        /// </summary>
        public event BrowsableChangedEventHandler ObjectChangedEvent
        {
            add
            {
                if (value != null)
                {
                    if (m_ObjectChangedEvent == null)
                    {
                        FilteredCollectionView.ObjectChangedEvent += HandleFilteredCollectionObjectChanged;
                    }

                    m_ObjectChangedEvent += value;
                }
            }

            remove
            {
                if (value != null)
                {
                    m_ObjectChangedEvent -= value;

                    if (m_ObjectChangedEvent == null)
                    {
                        FilteredCollectionView.ObjectChangedEvent -= HandleFilteredCollectionObjectChanged;
                    }

                }
            }
        }

        /// <summary>
        /// Event is raised when a browsables type has been modified.
        /// </summary>
        public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent
        {
            add
            {
                if (value != null)
                {
                    if (m_TypeChangedEvent == null)
                    {
                        FilteredCollectionView.TypeChangedEvent += HandleFilteredCollectionObjectTypeChanged;
                    }

                    m_TypeChangedEvent += value;
                }
            }
            remove
            {
                if (value != null)
                {
                    m_TypeChangedEvent -= value;

                    if (m_TypeChangedEvent == null)
                    {
                        FilteredCollectionView.TypeChangedEvent -= HandleFilteredCollectionObjectTypeChanged;
                    }
                }
            }
        }

        #endregion IBrowsableEvents

        #region IBrowsableCollection

        /// <summary>
        /// Refreshes the entire filtered browsables collection and all contained browsables.
        /// </summary>
        public virtual void Refresh()
        {
            FilteredCollection.Refresh();
        }

        #endregion // IBrowsableCollection



        #region Protected Interface

        /// <summary>
        /// Gets a value indicating if this instance supports an optimization for the refresh of the target collection.
        /// </summary>
        /// <param name="e">Event arguments used for the decision.</param>
        /// <returns>True, if the target collection can try to perform optimizations; otherwise, false.</returns>
        protected virtual bool CanPartiallySynchronizeWithSourceCollection(BrowsableCollectionChangedEventArgs e)
        {
            // Partial sync needs hints, and every hint must name a concrete reason; a single
            // Unspecified hint forces a full resync. Null event args also count as not partial.
            return e?.HasHints == true && e.Hints.All(a => a.Reason != BrowsableCollectionEventReason.Unspecified);
        }

        /// <summary>
        /// Perform synchronization with the source collection.
        /// </summary>
        protected virtual void SynchronizeWithSourceCollection()
        {
            SynchronizeWithSourceCollectionCore();
        }

        /// <summary>
        /// Determines whether the specified <paramref name="browsable"/> matches
        /// the current filter exression.
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <returns>
        ///     <c>true</c> if the browsable matches the current expression; otherwise, <c>false</c>.
        /// </returns>
        protected bool MatchesFilter(IBrowsable browsable)
        {
            // A null filter matches every browsable.
            return m_Filter == null || m_Filter.MatchesFilter(browsable);
        }

        #endregion // Protected Interface

        #region Private Interface

        private void SynchronizeWithSourceCollectionCore()
        {
            // Removal runs before adding, so an element that is no longer in the source or no
            // longer matches is dropped before the add pass looks at the source.
            RemoveSuperfluousBrowsables();
            AddMissingBrowsables();
        }

        private void AddMissingBrowsables()
        {
            foreach (IBrowsable element in m_SourceCollectionView)
            {
                // The Contains check keeps an element that is already present from being added
                // twice. New elements are appended in source order.
                if (!FilteredCollection.Contains(element) && MatchesFilter(element))
                {
                    FilteredCollection.Add(element);
                }
            }
        }

        private void RemoveSuperfluousBrowsables()
        {
            // The loop runs backwards, so RemoveAt does not shift the indices that are still to be
            // visited.
            for (int i = FilteredCollection.Count - 1; i >= 0; i--)
            {
                var element = FilteredCollection[i];
                if (!m_SourceCollectionView.Contains(element) || !MatchesFilter(element))
                {
                    FilteredCollection.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Attach this collection to the source collection so that it is synchronized if changes in the
        /// source collection occur.
        /// </summary>
        private void AttachToSourceCollection()
        {
            // A collection with the default behavior never follows its source, so no handlers are
            // attached. DetachFromSourceCollection must use the same check so that attach and
            // detach stay paired.
            if (Behavior != default(BrowsableCollectionBehavior))
            {
                m_SourceCollectionView.CollectionChangedEvent += HandleSourceCollectionChanged;
                m_SourceCollectionView.ObjectChangedEvent += HandleSourceObjectChanged;
            }
        }

        /// <summary>
        /// Detach this collection from the source collection.
        /// </summary>
        private void DetachFromSourceCollection()
        {
            if (Behavior != default(BrowsableCollectionBehavior))
            {
                m_SourceCollectionView.CollectionChangedEvent -= HandleSourceCollectionChanged;
                m_SourceCollectionView.ObjectChangedEvent -= HandleSourceObjectChanged;
            }
        }

        void HandleBulkOperationFinished()
        {
            // The bulk operation may finish after this instance has been disposed; in that case
            // nothing is reattached.
            if (!m_IsDisposed)
            {
                using (new ReentrancyProtection(this))
                {
                    // The sync happens before attaching, so the changes made during the bulk
                    // operation are caught up before new events come in.
                    SynchronizeWithSourceCollection();
                    AttachToSourceCollection();
                }
            }
        }

        void HandleSourceObjectChanged(object sender, BrowsableChangedEventArgs e)
        {
            using (new ReentrancyProtection(this))
            {
                OnSourceObjectChanged(sender, e);
            }
        }

        void HandleSourceCollectionChanged(object sender, BrowsableCollectionChangedEventArgs e)
        {
            using (new ReentrancyProtection(this))
            {
                if (CanPartiallySynchronizeWithSourceCollection(e))
                {
                    PartiallySynchronizeWithSourceCollection(e);
                }
                else
                {
                    SynchronizeWithSourceCollection();
                }

                // This runs after either sync path; it has no effect for hinted events (see
                // ApplySortFromSourceCollection).
                ApplySortFromSourceCollection(e);
            }
        }

        private void ApplySortFromSourceCollection(BrowsableCollectionChangedEventArgs e)
        {
            // Hinted (incremental) changes keep the current order, and only unhinted full changes
            // copy the source's sorter.
            if (e.HasHints)
            {
                return;
            }

            var sorter = m_SourceCollectionView.CloneSorter();
            if (sorter == null)
            {
                return;
            }

            using (new ReentrancyProtection(this))
            {
                ApplySorter(sorter);
            }
        }

        private void PartiallySynchronizeWithSourceCollection(BrowsableCollectionChangedEventArgs e)
        {
            foreach (var hint in e.Hints)
            {
                var browsable = hint.Object;

                switch (hint.Reason)
                {
                    case BrowsableCollectionEventReason.Added:
                        OnSourceCollectionChangedBrowsableAdded(browsable);
                        break;
                    case BrowsableCollectionEventReason.Removed:
                        OnSourceCollectionChangedBrowsableRemoved(browsable);
                        break;
                    case BrowsableCollectionEventReason.PositionChanged:
                        OnSourceCollectionChangedBrowsablePositionChanged(browsable);
                        break;
                    case BrowsableCollectionEventReason.Unspecified:
                        // This is not expected here, because
                        // CanPartiallySynchronizeWithSourceCollection excludes Unspecified hints,
                        // unless a derived class overrides that check differently.
                        throw new InvalidOperationException(
                            "Unexpected unspecified event while trying to partially sync with the source collection.");
                }
            }
        }

        private static IBulkService GetBulkService()
        {
            var workingContext = WorkingContext.ApplicationWorkingContextInBusinessLogic;

            // Without an application working context, or without a registered bulk service, a null
            // service is used, so the watcher never reports bulk operations.
            if (workingContext == null ||
                !workingContext.DlcResolver.TryGet(out IBulkService result))
                return NullBulkService.Instance;

            return result;
        }

        void HandleFilteredCollectionChanged(object sender, BrowsableCollectionChangedEventArgs e)
        {
            using (new ReentrancyProtection(this))
            {
                // Events are re-raised with this instance as the sender, not the inner view.
                m_CollectionChangedEvent?.Invoke(this, e);
            }
        }

        void HandleFilteredCollectionObjectChanged(object sender, BrowsableChangedEventArgs e)
        {
            using (new ReentrancyProtection(this))
            {
                m_ObjectChangedEvent?.Invoke(this, e);
            }
        }

        void HandleFilteredCollectionObjectTypeChanged(object sender, BrowsableTypeChangedEventArgs e)
        {
            using (new ReentrancyProtection(this))
            {
                m_TypeChangedEvent?.Invoke(this, e);
            }
        }

        #endregion // Private Interface

        #region EventHandling

        private event BrowsableCollectionChangedEventHandler m_CollectionChangedEvent;
        private event BrowsableChangedEventHandler m_ObjectChangedEvent;
        private event EventHandler<BrowsableTypeChangedEventArgs> m_TypeChangedEvent;

        #endregion EventHandling

        #region Test

        private void EnterReentrancyProtection()
        {
            ++m_ReentrancyProtectionLevel;
        }

        private void LeaveReentrancyProtection()
        {
            --m_ReentrancyProtectionLevel;

            // Delayed actions run only when the outermost protection is left; nested protections
            // just decrement the level.
            if (m_ReentrancyProtectionLevel == 0)
            {
                foreach (Action action in m_DelayedDueToReentrancy)
                {
                    action();
                }

                // The list is cleared after all actions have run. An action that throws leaves the
                // rest in the list, and they run the next time the level reaches zero.
                m_DelayedDueToReentrancy.Clear();
            }
        }

        private bool DelayIfReentrant(Action actionToBeDelayed)
        {
            if (m_ReentrancyProtectionLevel > 0)
            {
                m_DelayedDueToReentrancy.Add(actionToBeDelayed);
                return true;
            }

            return false;
        }

        #endregion

        #region Reentrancy helpers

        /// <summary>
        /// While an instance exists, source changes are not followed. Disposing it reattaches and
        /// then fully resynchronizes, so changes made in the meantime are caught up.
        /// </summary>
        private sealed class Suspension : IDisposable
        {
            public Suspension(FilteringBrowsableCollectionBase instance)
            {
                m_Instance = instance ?? throw new ArgumentNullException(nameof(instance));
                m_Instance.DetachFromSourceCollection();
            }

            public void Dispose()
            {
                // Resuming happens only once. The flag is set in finally, so a sync that throws
                // still counts as resumed.
                if (!m_IsDisposed)
                {
                    try
                    {
                        using (new ReentrancyProtection(m_Instance))
                        {
                            m_Instance.AttachToSourceCollection();
                            m_Instance.SynchronizeWithSourceCollection();
                        }
                    }
                    finally
                    {
                        m_IsDisposed = true;
                    }
                }
            }

            private readonly FilteringBrowsableCollectionBase m_Instance;
            private bool m_IsDisposed;
        }

        /// <summary>
        /// Raises the reentrancy level for its lifetime. Disposing it lowers the level and may run
        /// delayed actions, such as a queued Dispose.
        /// </summary>
        private sealed class ReentrancyProtection : IDisposable
        {
            public ReentrancyProtection(FilteringBrowsableCollectionBase instance)
            {
                m_Instance = instance ?? throw new ArgumentNullException(nameof(instance));
                m_Instance.EnterReentrancyProtection();
            }

            public void Dispose()
            {
                if (!m_IsDisposed)
                {
                    try
                    {
                        m_Instance.LeaveReentrancyProtection();
                    }
                    finally
                    {
                        m_IsDisposed = true;
                    }
                }
            }

            private readonly FilteringBrowsableCollectionBase m_Instance;
            private bool m_IsDisposed;
        }

        #endregion

        #region Extensibility

        #region Source collection synchronization

        /// <summary>
        /// Called during a partial synchronization when a browsable has been added to the source collection.
        /// </summary>
        /// <param name="addedElement">The browsable that has been added.</param>
        /// <remarks>
        /// This method is only called if <see cref="CanPartiallySynchronizeWithSourceCollection" /> returns <c>true</c>
        /// for the change of the source collection.
        /// </remarks>
        protected abstract void OnSourceCollectionChangedBrowsableAdded(IBrowsable addedElement);

        /// <summary>
        /// Called during a partial synchronization when a browsable has been removed from the source collection.
        /// </summary>
        /// <param name="removedElement">The browsable that has been removed.</param>
        /// <remarks>
        /// This method is only called if <see cref="CanPartiallySynchronizeWithSourceCollection" /> returns <c>true</c>
        /// for the change of the source collection.
        /// </remarks>
        protected abstract void OnSourceCollectionChangedBrowsableRemoved(IBrowsable removedElement);

        /// <summary>
        /// Called during a partial synchronization when the position of a browsable in the source collection has changed.
        /// </summary>
        /// <param name="element">The browsable whose position has changed.</param>
        /// <remarks>
        /// This method is only called if <see cref="CanPartiallySynchronizeWithSourceCollection" /> returns <c>true</c>
        /// for the change of the source collection.
        /// </remarks>
        protected abstract void OnSourceCollectionChangedBrowsablePositionChanged(IBrowsable element);

        /// <summary>
        /// Called when a browsable of the source collection has been changed.
        /// </summary>
        /// <param name="sender">The sender of the change event.</param>
        /// <param name="e">The event args of the source collection's change event.</param>
        protected abstract void OnSourceObjectChanged(object sender, BrowsableChangedEventArgs e);
        #endregion

        #endregion

        #region Fields

        private readonly BrowsableCollectionView m_SourceCollectionView;
        private readonly BulkOperationWatcher m_BulkOperationWatcher;

        private IBrowsingFilter m_Filter;

        private bool m_IsDisposed;
        private uint m_ReentrancyProtectionLevel;

        #endregion
    }
}
