using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Encapsulates parameters for the browsable method <see cref="IBrowsable.GetRelatedObjects"/>.
    /// </summary>
    [PublicImplements]
    public sealed class GetRelatedObjectsParams
    {
        private readonly bool m_Union;
        private readonly IBrowsingSorter m_Sorter;
        private readonly BrowsableCollectionBehavior m_CollectionBehavior;
        private readonly ReadOnlyCollection<string> m_PreloadAttributes;
        private readonly List<string> m_RelationNames;
        private readonly List<IBrowsingFilter> m_Filters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="union"><code>true</code> if all objects should be returned in one collection,
        /// or <code>false</code> if it should return one collection by query.</param>
        /// <param name="sorter">The sorting order of the result set(s).</param>
        /// <param name="collectionBehavior">True if the collections should be snapshots of the data at the time of the query,
        /// or false if the collections should be dynamic and update the results by certain criteria</param>
        /// <param name="preloadAttributes">Additional attributes of the result set to preload.
        /// Preloaded attributes avoid callbacks to the collection's owner.</param>
        public GetRelatedObjectsParams(bool union, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior, IList<string> preloadAttributes)
        {
            this.m_Union = union;
            this.m_Sorter = sorter;
            this.m_CollectionBehavior = collectionBehavior;
            // The list is wrapped, not copied. Later changes the caller makes to it show through
            // PreloadAttributes. Null stays null.
            this.m_PreloadAttributes = (preloadAttributes != null) ? new ReadOnlyCollection<string>(preloadAttributes) : null;
            // Relation names and filters are kept as two parallel lists. AddQuery appends to both,
            // so index i in each list describes the same query.
            this.m_RelationNames = new List<string>(4);
            this.m_Filters = new List<IBrowsingFilter>(4);
        }

        /// <summary>
        /// Get if all objects should be returned in one collection or if one collection by query should return.
        /// </summary>
        public bool Union
        {
            get
            {
                return this.m_Union;
            }
        }

        /// <summary>
        /// Get the sorting order of the result set(s).
        /// </summary>
        public IBrowsingSorter Sorter
        {
            get
            {
                return this.m_Sorter;
            }
        }

        /// <summary>
        /// Get if the collections should be snapshots of the data at the time of the query, or if the collections should be dynamic and update the results by certain criteria
        /// </summary>
        public BrowsableCollectionBehavior CollectionBehavior
        {
            get
            {
                return this.m_CollectionBehavior;
            }
        }

        /// <summary>
        /// Get additional attributes of the result set to preload. Preloaded attributes avoid callbacks to the collection's owner.
        /// </summary>
        public IList<string> PreloadAttributes
        {
            get
            {
                if (this.m_PreloadAttributes == null)
                {
                    return null;
                }
                return this.m_PreloadAttributes;
            }
        }

        /// <summary>
        /// Get the relations to retrieve
        /// </summary>
        public IList<string> RelationNames
        {
            get
            {
                // This is a read-only view over the live list. Queries added later also appear in
                // views already handed out.
                return this.m_RelationNames.AsReadOnly();
            }
        }

        /// <summary>
        /// Get the filters to apply at each query.
        /// </summary>
        public IList<IBrowsingFilter> Filters
        {
            get
            {
                // A live read-only view, aligned by index with RelationNames.
                return this.m_Filters.AsReadOnly();
            }
        }

        /// <summary>
        /// Add a query to execute with the given relation name and filter.
        /// </summary>
        /// <param name="relationName">The relation name to query for.</param>
        /// <param name="filter">The filter to execute with the query.</param>
        /// <exception cref="ArgumentNullException"><paramref name="relationName"/> is empty or null</exception>
        public void AddQuery(string relationName, IBrowsingFilter filter)
        {
            // An empty name is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(relationName))
            {
                throw new ArgumentNullException("relationName");
            }
            this.m_RelationNames.Add(relationName);
            // The filter is not checked and may be null. It is stored at the same index as its
            // relation name.
            this.m_Filters.Add(filter);
        }
    }
}
