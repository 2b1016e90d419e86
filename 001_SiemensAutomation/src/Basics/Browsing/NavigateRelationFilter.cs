using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Browsing filter that allow to check if a related object match a filter
	/// </summary>
	[PublicUse]
	public sealed class NavigateRelationFilter : GenericFilter
	{
		private string m_RelationName;
		private string[] m_TargetTypeNames;
		private RelationOperationFlags m_RelationOpFlags;

		private IBrowsingFilter m_Filter;
		private IBrowsingFilter m_NavigationFilter;


        /// <summary>
        /// Built on first access and then cached. The fields it reads are set only in constructors,
        /// so the cached filter stays valid for the life of this instance.
        /// </summary>
        private IBrowsingFilter NavigationFilter
        {
            get 
            {
                if (m_NavigationFilter == null)
                {
                    m_NavigationFilter = CreateNavigationFilter();
                }
                return m_NavigationFilter;
            }
        }
        
        /// <summary>
        /// Creates a new NavigateRelationFilter
        /// </summary>
        /// <param name="filter">The External filter to apply on related objects</param>
        /// <param name="relationName">The name of the relation to navigate</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="relationName"/> or <paramref name="filter"/> is null</exception>
        /// <exception cref="System.ArgumentException"><paramref name="relationName"/> is empty</exception>
        public NavigateRelationFilter(IBrowsingFilter filter, string relationName)
        {
            // throw exceptions if arguments are not valid
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            if (relationName == null)
            {
                throw new ArgumentNullException("relationName");
            }
            if (relationName.Length == 0)
            {
                throw new ArgumentException("relationName must not be empty", "relationName");
            }
            this.m_Filter = filter;
            this.m_RelationName = relationName;
        }

		
		
		/// <summary>
		/// Creates a new NavigateRelationFilter
		/// </summary>
		/// <param name="filter">The External filter to apply on related objects</param>
		/// <param name="relationName">The name of the relation to navigate</param>
		/// <param name="targetTypeNames">Array of types to navigate. The types can be none existing in the desired hierarchy level (the types will be just ignored)</param>
		/// <param name="flags">Specifies <see cref="RelationOperationFlags"/>, how related objects are filtered</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="relationName"/> or <paramref name="filter"/> is null</exception>
		/// <exception cref="System.ArgumentException"><paramref name="relationName"/> is empty or<br />
		/// <paramref name="targetTypeNames"/> is empty or<br />
		/// <paramref name="targetTypeNames"/> contains null or empty strings</exception>
		public NavigateRelationFilter(IBrowsingFilter filter, string relationName, string[] targetTypeNames, RelationOperationFlags flags)
            : this(filter, relationName)
        {
            // throw exceptions if arguments are not valid
            if (targetTypeNames != null)
            {
                // A null array is allowed and means no type restriction; see
                // CreateNavigationTypeFilter and EnsureNotDerivedType. An empty array is rejected.
                // The single-type constructor wraps its argument in a one-element array, so
                // passing a null type name there fails this check.
                if (targetTypeNames.Length == 0)
                {
                    throw new ArgumentException("targetTypeNames must not be empty", "targetTypeNames");
                }
                // Every entry is checked, so one null or empty name rejects the whole array.
                foreach (string targetTypeName in targetTypeNames)
                {
                    if (String.IsNullOrEmpty(targetTypeName))
                    {
                        throw new ArgumentException("targetTypeNames must not contain empty or null strings", "targetTypeNames");
                    }
                }
            }
            // The array is stored by reference. Clone passes the same array on to the clone.
            this.m_TargetTypeNames = targetTypeNames;
            this.m_RelationOpFlags = flags;
		}

		
		
		/// <summary>
		/// Creates a new NavigateRelationFilter
		/// </summary>
		/// <param name="filter">The External filter to apply on related objects</param>
		/// <param name="relationName">The name of the relation to navigate</param>
		/// <param name="targetTypeName">See also <see cref="NavigateRelationFilter(IBrowsingFilter, string, string[], RelationOperationFlags)"/> accepting multiple target types</param>
		/// <param name="flags">See <see cref="NavigateRelationFilter(IBrowsingFilter, string, string[], RelationOperationFlags)"/></param>
		public NavigateRelationFilter(IBrowsingFilter filter, string relationName, string targetTypeName, RelationOperationFlags flags)
			: this (filter, relationName, new string[] { targetTypeName }, flags)
		{ }





        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>True if the browsable is included, otherwise false</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            bool returnValue;
            // NavigationFilter already combines the target type test with m_Filter. So relObjects
            // holds only related objects that match m_Filter and are of a target type or derived
            // from one. The snapshot collection is disposed when the using block ends.
            using (IBrowsableCollection relObjects =  browsable.GetRelatedObjects(new string[] { m_RelationName }, NavigationFilter, null, null, BrowsableCollectionBehavior.Snapshot))
            {
                // check whether exact match is desired and that type specific relation names are provided
                if (relObjects != null && m_RelationOpFlags == RelationOperationFlags.NotDerived)
                {   // search using target type specific relation
    				// NotDerived additionally requires one related object whose type name equals a
    				// target name exactly. The navigation type filter alone also lets derived
    				// types through. Any other flag value keeps derived types.
    				returnValue = false;
                    foreach (IBrowsable relObject in relObjects)
                    {
                        if (this.EnsureNotDerivedType(relObject))
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
                else
                {   // find at least one related object
                    // A null collection counts as no match, the same as an empty one.
                    returnValue = (relObjects != null && relObjects.Count > 0);
                }
            }
            return returnValue;
        }
		
        /// <summary>
        /// Returns the expression tree presentation of the browsing filter.
        /// </summary>
        /// <param name="treeGenerator">The expression tree generator which is used for generating the expression tree</param>
        /// <returns>An expression tree node for this browsing filter</returns>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            object returnValue = null;
            // Constructors reject empty arrays, so Length > 0 always holds when the array is
            // non-null. Only null decides the branch.
            if (this.m_TargetTypeNames != null && this.m_TargetTypeNames.Length > 0)
            {
                returnValue = treeGenerator.RelationOperation(
                    this.m_RelationName,
                    m_Filter.GetExpressionTree(treeGenerator),
                    this.m_TargetTypeNames,
                    this.m_RelationOpFlags);
            }
            else
            {   // generate an expression tree without target type information
                returnValue = treeGenerator.RelationOperation(
                    this.m_RelationName,
                    m_Filter.GetExpressionTree(treeGenerator));
            }
            return returnValue;
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            // The nested filter is cloned and the type name array is shared. Going through the
            // validating constructor checks the array again. The cached navigation filter is not
            // copied; the clone builds its own on first use.
            NavigateRelationFilter clone = new NavigateRelationFilter(
                this.m_Filter.Clone(),
                this.m_RelationName,
                this.m_TargetTypeNames,
                this.m_RelationOpFlags);
            this.CloneGuid(clone);
            return clone;
        }




        /// <summary>
        /// Creates a new filter that also check the type of the related objects.
        /// </summary>
        /// <returns>New filter that also check the type</returns>
        private IBrowsingFilter CreateNavigationFilter()
        {
            IBrowsingFilter navigationFilter = null;
            // create a target type filter
            IBrowsingFilter typeFilter = this.CreateNavigationTypeFilter();
            // Without target types, navigation uses the caller's filter alone.
            if (typeFilter == null)
            {
                navigationFilter = this.m_Filter;
            }
            else
            {
                // A related object must pass both the type filter and the caller's filter.
                navigationFilter = new AndFilter(typeFilter, this.m_Filter);
            }
            return navigationFilter;
        }

        /// <summary>
        /// Creates a type filter which will be used while navigating the relation
        /// </summary>
        /// <returns>The requested type filter, null if no type filter is needed.</returns>
        private IBrowsingFilter CreateNavigationTypeFilter()
        {
            IBrowsingFilter returnValue = null;
            if (this.m_TargetTypeNames != null)
            {
                // create a list of filters. Each filter maps to one type name
                List<IBrowsingFilter> navigationFilters = new List<IBrowsingFilter>(this.m_TargetTypeNames.Length);
                foreach (string targetTypeName in this.m_TargetTypeNames)
                {
                    navigationFilters.Add(new TargetTypeFilter(targetTypeName));
                }

                // if more than one type is given create an OrFilter which combines all TargetTypeFilters
                // else create just one TargetTypeFilter
                if (navigationFilters.Count == 1)
                {
                    // A single type needs no OrFilter, and OrFilter rejects fewer than two
                    // operands anyway.
                    returnValue = navigationFilters[0];
                }
                else if (navigationFilters.Count > 1)
                {
                    // Example: targets "A" and "B" give an OrFilter over TargetTypeFilter("A") and
                    // TargetTypeFilter("B").
                    returnValue = new OrFilter(navigationFilters);
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Checks whether the browsable is exactly of one of the target types
        /// </summary>
        /// <param name="browsable">The browsable to check</param>
        /// <returns>True if the browsable are of the a correct type, otherwise false.</returns>
        private bool EnsureNotDerivedType(IBrowsable browsable)
        {
            // Without target types every related object passes.
            bool returnValue = true;
            if (this.m_TargetTypeNames != null)
            {
                returnValue = false;
                string browsableType = browsable.GetBrowsableType().TypeName;
                foreach (string targetTypeName in this.m_TargetTypeNames)
                {
                    // Ordinal, case-sensitive comparison of the object's own type name. Base types
                    // are not walked here, unlike TargetTypeFilter. So an object of a type derived
                    // from "A" does not satisfy target "A" in this check.
                    if (targetTypeName == browsableType)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }
    }
}
