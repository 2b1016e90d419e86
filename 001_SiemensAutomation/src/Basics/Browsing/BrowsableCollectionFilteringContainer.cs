using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// This class contains a collection of IBrowsableCollection. It filteres each contained collection
    /// by applying a filter on it, when the ApplyFilter method is called. This class is very useful when
    /// different data basses are presented and only a subset should be presented.
    /// </summary>
    [PublicUse]
    public sealed class BrowsableCollectionFilteringContainer : IBrowsableCollection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BrowsableCollectionFilteringContainer()
            : this(new BrowsableCollectionSimpleContainer(BrowsableCollectionBehavior.Dynamic))
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="derivedFromContainerBase">The container base that gives the behavior and propagates all
        /// events and functions provides the same kind of interface for our simple container. That allows the
        /// derived container to switch between both simple methods.
        /// The provided base container must be empty.</param>
        public BrowsableCollectionFilteringContainer(BrowsableCollectionContainerBase derivedFromContainerBase)
        {
            if(null == derivedFromContainerBase)
            {
                throw new ArgumentNullException("derivedFromContainerBase");
            }
            // The container must start empty because m_AddedCollections and m_EligibleForFiltering
            // track only collections added through this class, so any collection already inside
            // the base would have no eligibility flag.
            if(0 != derivedFromContainerBase.CountCollections)
            {
                throw new ArgumentException("Provided container is not empty.", "derivedFromContainerBase");
            }

            // The wrapper forwards most members to this base container and keeps only the filter,
            // the eligibility flags and the list of added collections itself.
            m_CollectionContainer = derivedFromContainerBase;
        }

        /// <summary>
        /// See IBrowsableCollection.CollectionChangedEvent.
        /// </summary>
        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent
        {
            add
            {
                ((IBrowsableCollectionEvents)m_CollectionContainer).CollectionChangedEvent += value;
            }
            remove
            {
                ((IBrowsableCollectionEvents)m_CollectionContainer).CollectionChangedEvent -= value;
            }
        }

        /// <summary>
        /// See IBrowsableCollection.ObjectChangedEvent.
        /// </summary>
        [Obsolete("Will be removed when someone has the balls to do it. Use IPropertyContainer.ObjectChanged and IPropertyAdapter.PropertyChanged instead.")]
        public event BrowsableChangedEventHandler ObjectChangedEvent;

        /// <summary>
        /// See IBrowsableCollection.TypeChangedEvent.
        /// </summary>
        public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent
        {
            add
            {
                ((IBrowsableEvents)m_CollectionContainer).TypeChangedEvent += value;
            }
            remove
            {
                ((IBrowsableEvents)m_CollectionContainer).TypeChangedEvent -= value;
            }
        }

        /// <summary>
        /// See IBrowsableCollection.Dispose.
        /// </summary>
        public void Dispose()
        {
            // The flag is set first, so every later call that checks it throws
            // ObjectDisposedException, even if disposing the base container throws.
            m_Disposed = true;
            m_CollectionContainer.Dispose();
            // Both lists are cleared together, so the index pairing between them stays valid.
            m_EligibleForFiltering.Clear();
            m_AddedCollections.Clear();
        }

        /// <summary>
        /// Gets the IBrowsable element at the specified index.
        /// </summary>
        public IBrowsable this[int index]
        {
            get
            {
                return m_CollectionContainer[index];
            }
        }
        
        /// <summary>
        /// Gets or sets the number of objects the browsing engine reads per collection each time.
        /// </summary>
        public int PageSize
        {
            get
            {
                return m_CollectionContainer.PageSize;
            }
            set
            {
                m_CollectionContainer.PageSize = value;
            }
        }

        /// <summary>
        /// Gets the behavior of the container - static or dynamic.
        /// </summary>
        public BrowsableCollectionBehavior Behavior
        {
            get
            {
                return m_CollectionContainer.Behavior;
            }
        }

        /// <summary>
        /// Gets the total number of objects in the container.
        /// </summary>
        public int Count
        {
            get
            {
                return m_CollectionContainer.Count;
            }
        }

        /// <summary>
        /// Gets an object which is used for synchronizing the collection from several threads
        /// </summary>
        public Object SyncRoot
        {
            get
            {
                return m_CollectionContainer.SyncRoot;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the container is synchronized, i.e. whether it is thread-safe.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return m_CollectionContainer.IsSynchronized;
            }
        }

        /// <summary>
        /// Sorts the container
        /// </summary>
        /// <param name="sorter">The sorter object that manages the order</param>
        /// <returns>Returns true if the container is sortable</returns>
        public bool ApplySorter(IBrowsingSorter sorter)
        {
            return m_CollectionContainer.ApplySorter(sorter);
        }

        /// <summary>
        /// Creates a clone of the sorter used by the collection.
        /// </summary>
        /// <returns>A clone of the sorter. Changes to the clone do not affect the original sorter.</returns>
        public IBrowsingSorter CloneSorter()
        {
            return m_CollectionContainer.CloneSorter();
        }

        /// <summary>
        /// Determines whether an element is in the container
        /// </summary>
        /// <param name="value">The object to look for in the container</param>
        /// <returns>Returns true if the object has been found</returns>
        public bool Contains(IBrowsable value)
        {
            return m_CollectionContainer.Contains(value);
        }

        /// <summary>
        /// Copys the contents of a container to an array
        /// </summary>
        /// <param name="array">The destination array</param>
        /// <param name="index"> The start index in the array</param>
        public void CopyTo(Array array, int index)
        {
            m_CollectionContainer.CopyTo(array, index);
        }

        /// <summary>
        /// Checks if the container describes the provided collection in one or more compounds.
        /// </summary>
        /// <param name="collection">The collection of which the containment shall be checked.</param>
        /// <returns>Returns true if the container handles the provided collection internally.</returns>
        public bool ContainsCollection(IBrowsableCollection collection)
        {
            return m_CollectionContainer.ContainsCollection(collection);
        }

        /// <summary>
        /// Gets an enumerator for the container to iterate through it
        /// </summary>
        /// <returns>Returns the enumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_CollectionContainer.GetEnumerator();
        }

        /// <summary>
        /// Returns the collection at the specified index. Does not consider the total number of elements in the container,
        /// but the number of collections! This means that this method can be used to iterate over all collections.
        /// </summary>
        /// <param name="index">Index of the collection to be returned. Must not be out of bounds.</param>
        /// <returns>Returns the matching collection.</returns>
        public IBrowsableCollection GetCollection(int index)
        {
            return m_CollectionContainer.GetCollection(index);
        }

        /// <summary>
        /// Gets the preload attributes of the underlying container.
        /// </summary>
        /// <returns>Returns the preload attributes of the underlying container</returns>
        public string[] GetPreloadAttributes()
        {
            return m_CollectionContainer.GetPreloadAttributes();
        }

        /// <summary>
        /// Gets the index of an element in the container.
        /// </summary>
        /// <param name="value">The element in the container to look for.</param>
        /// <returns>Returns the matching index or -1 if the element hasn't been found.</returns>
        public int IndexOf(IBrowsable value)
        {
            return m_CollectionContainer.IndexOf(value);
        }

        /// <summary>
        /// Refreshs the container
        /// </summary>
        public void Refresh()
        {
            m_CollectionContainer.Refresh();
        }

        /// <summary>
        /// Sets the preload attributes of the underlying container.
        /// </summary>
        /// <param name="value">The list of names of preload attributes</param>
        public void SetPreloadAttributes(string[] value)
        {
            m_CollectionContainer.SetPreloadAttributes(value);
        }

        /// <summary>
        /// <see cref="IBrowsableCollectionBulkSupport.CollapseBulkEvents"/>
        /// </summary>
        public bool CollapseBulkEvents(bool collectBrowsableCollectionHints = false, IBrowsableCollection parentBrowsableCollection = null)
        {
            return m_CollectionContainer.CollapseBulkEvents(collectBrowsableCollectionHints, parentBrowsableCollection);
        }

        /// <summary>
        /// Adds a collection of IBrowsable types to the container
        /// </summary>
        /// <param name="collection">The collection added to the container</param>
        /// <param name="sorted">Indicates wether the specified collection is already sorted, if not the collection is sorted</param>
        /// <param name="allowFilters">If true the filter is applyed to the collection, but this allowance can be revoked by setting it to false, 
        ///                            e.g. making a default view (would break display).</param>
        public void AddCollection(IBrowsableCollection collection, bool sorted, bool allowFilters = true)
        {
            CheckDisposed();

            //WE DON'T PASS THE ALLOW FILTER BECAUSE SIMPLE CONTAINER IS FILTERING (NOT THE USER).
            m_CollectionContainer.AddCollection(collection, sorted);
            // m_AddedCollections and m_EligibleForFiltering are parallel lists: entry i of one
            // belongs to entry i of the other. They must be added to and removed from at the same
            // position.
            m_AddedCollections.Add(collection);
            // A collection added with allowFilters false is never filtered by ApplyFilter, so it
            // always shows its full content.
            m_EligibleForFiltering.Add(allowFilters);
        }

        /// <summary>
        /// Creates a clone of the filter. The clone can be applied to any instance of BrowsableCollectionFilteringContainer.
        /// </summary>
        /// <returns>Clone of the applied filter. Null if there is no filter.</returns>
        public IBrowsingFilter CloneFilter()
        {
            CheckDisposed();  // shall not be used after Dispose()

            IBrowsingFilter browsingFilter = null;

            // a null-reference is returned if there is no sub filter. 
            if (null != m_BrowsingFilter)
            {
                // The stored filter is cloned rather than returned, so a caller that changes the
                // result cannot alter the filter held by this container.
                browsingFilter = m_BrowsingFilter.Clone();
            }

            return browsingFilter;
        }

        /// <summary>
        /// Filters the current view.
        /// </summary>
        /// <param name="filter">The filter description.</param>
        /// <returns>Returns true if the current view is filterable.</returns>
        public bool ApplyFilter(IBrowsingFilter filter)
        {
            CheckDisposed(); // operations not possible after Dispose()

            // The filter is stored before it is applied, so CloneFilter returns it even when no
            // sub collection accepts it.
            m_BrowsingFilter = filter;
            return ApplyFilterToAllEligibleSubCollections();
        }

        /// <summary>
        /// Removes the specified collection.
        /// </summary>
        /// <param name="collection">The collection that shall be removed.</param>
        public void RemoveCollection(IBrowsableCollection collection)
        {
            CheckDisposed();  // shall not be used after Dispose()
            // The position is looked up before removal because the same index is needed to drop
            // the matching eligibility flag.
            int index = m_AddedCollections.IndexOf(collection);
            // A collection that was not added through this wrapper is ignored without error.
            if (index > -1)
            {
                m_AddedCollections.Remove(collection);        
                m_CollectionContainer.RemoveCollection(collection);
                // Removing at the looked-up index keeps the eligibility list aligned with
                // m_AddedCollections.
                m_EligibleForFiltering.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the collection at the specified position.
        /// </summary>
        /// <param name="index">The index position of the collection that shall be removed.</param>
        public void RemoveCollectionAt(int index)
        {
            CheckDisposed();  // shall not be used after Dispose()
            // The index refers to the base container's order, which can differ from the order of
            // m_AddedCollections once a sorter reorders collections, so the collection is resolved
            // first and then removed by reference.
            RemoveCollection(m_CollectionContainer.GetCollection(index));
        }

        private void CheckDisposed()
        {
            if(m_Disposed)
            {
                throw new ObjectDisposedException("BrowsableCollectionFilteringContainer");
            }
        }

        #region private

        private readonly BrowsableCollectionContainerBase m_CollectionContainer;
        private readonly List<IBrowsableCollection> m_AddedCollections = new List<IBrowsableCollection>();
        private readonly List<bool> m_EligibleForFiltering = new List<bool>();
        private IBrowsingFilter m_BrowsingFilter;
        private bool m_Disposed = false;

        private bool ApplyFilterToAllEligibleSubCollections()
        {
            // A difference in count means the parallel lists have drifted apart, and the flags
            // would then refer to the wrong collections.
            Debug.Assert(m_EligibleForFiltering.Count == m_AddedCollections.Count);

            // The result is true if at least one eligible collection accepted the filter. With no
            // collections, or none eligible, it is false.
            bool success = false;

            for (int index = 0; index < m_EligibleForFiltering.Count; index++)
            {
                if(m_EligibleForFiltering[index] == true)
                {
                    // Non-short-circuit OR is used so every eligible collection receives the
                    // filter even after one has already returned true.
                    success |=  m_AddedCollections[index].ApplyFilter(m_BrowsingFilter);
                }
            }

            return success;
        }

        #endregion
    }
}
