using System.Collections.Generic;
using System.Resources;

using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	#region MemberSelectorHelpers
	/// <summary>
	/// A class that contains helper methods for filter and sorter classes.
	/// </summary>
	public class MemberSelectorHelpers
	{
		#region Iterators, StartObjects, SpecificTypes and Requirements

		/// <summary>
		/// Retrieve the iterators for the given filters and sorters.
		/// </summary>
		/// <param name="filters"></param>
		/// <param name="iterator"></param>
		/// <param name="manager"></param>
		/// <returns></returns>
		public static IList<Siemens.Automation.ObjectFrame.Filter.Iterator> GetIterators(IList<IMemberSelectorFilter> filters, Siemens.Automation.ObjectFrame.Filter.Iterator iterator, IHmiObjects manager)
		{
			// Iterators from all filters are merged in filter order with duplicates dropped. An
			// empty result becomes null, so callers test for null, not for an empty list.
			if (filters != null)
			{
				IList<Siemens.Automation.ObjectFrame.Filter.Iterator> iterators = new List<Siemens.Automation.ObjectFrame.Filter.Iterator>();
				for (int i = 0; i < filters.Count; i++)
				{
					IList<Siemens.Automation.ObjectFrame.Filter.Iterator> tmpIterators = filters[i].GetIterators(manager, iterator);
					if (tmpIterators != null)
					{
						for (int j = 0; j < tmpIterators.Count; j++)
						{
							if (!iterators.Contains(tmpIterators[j]))
							{
								iterators.Add(tmpIterators[j]);
							}
						}
					}
				}
				if (iterators.Count > 0)
				{
					return iterators;
				}
			}
			return null;
		}

		/// <summary>
		/// Retreives the start objects of the given filters.
		/// </summary>
		/// <param name="filters"></param>
		/// <param name="iterator"></param>
		/// <param name="manager"></param>
		/// <returns></returns>
		public static IList<ICoreObject> GetStartObjects(IList<IMemberSelectorFilter> filters, Siemens.Automation.ObjectFrame.Filter.Iterator iterator, IHmiObjects manager)
		{
			if (filters != null)
			{
				// Start objects are collected the same way: duplicates are dropped and an empty
				// result returns null. The iterator argument is not used.
				IList<ICoreObject> iterators = new List<ICoreObject>();
				for (int i = 0; i < filters.Count; i++)
				{
					IList<ICoreObject> tmpIterators = filters[i].GetStartObjects(manager);
					if (tmpIterators != null)
					{
						for (int j = 0; j < tmpIterators.Count; j++)
						{
							if (!iterators.Contains(tmpIterators[j]))
							{
								iterators.Add(tmpIterators[j]);
							}
						}
					}
				}
				if (iterators.Count > 0)
				{
					return iterators;
				}
			}
			return null;
		}

		/// <summary>
		/// Determines whether specific types are to be quered or all.
		/// </summary>
		/// <param name="filters"></param>
		/// <returns></returns>
		public static bool IterateOverSpecificTypes(IList<IMemberSelectorFilter> filters)
		{
			bool iterateOverSpecificTypes = false;

			if (filters != null)
			{
				// The increment part runs the call and advances i. The loop stops after the first
				// filter that returns true, so later filters are not asked.
				for (int i = 0; !iterateOverSpecificTypes && i < filters.Count; iterateOverSpecificTypes = filters[i].IterateOverSpecificTypes(), i++)
				{
				}
			}

			return iterateOverSpecificTypes;
		}
		#endregion

		#region meta model helper functions
		/// <summary>
		/// Gets the IAttributeInfo object of a property.
		/// </summary>
		/// <param name="typeInfo">The objecttypeinfo where to search.</param>
		/// <param name="attributeName">The name of the property.</param>
		/// <returns>The IAttributeInfo object for the property.</returns>
		public static IAttributeInfo GetAttributeInfo(IObjectTypeInfo typeInfo, string attributeName)
		{
			IAttributeInfo attributeInfo = null;
			if (typeInfo == null)
			{
				throw new System.ArgumentNullException("typeInfo");
			}

			// Go over the different attributesets.
			IAttributeSetInfoCollection attributesets = typeInfo.AttributeSets;
			// The first attribute set that defines the name wins. If none defines it, the result
			// is null rather than an exception.
			for (int i = 0; i < attributesets.Count && attributeInfo == null; i++)
			{
				attributeInfo = attributesets[i].Attributes[attributeName];
			}

			return attributeInfo;
		}

		/// <summary>
		/// Gets the relationinfo object of a relation.
		/// </summary>
		/// <param name="typeInfo">The objecttypeinfo where to search.</param>
		/// <param name="relationName">The name of the relation.</param>
		/// <returns>The relationinfo object for the property.</returns>
		public static IRelationInfo GetRelationInfo(IObjectTypeInfo typeInfo, string relationName)
		{
			if (typeInfo == null)
			{
				throw new System.ArgumentNullException("typeInfo");
			}
			return typeInfo.Relations[relationName];
		}

		/// <summary>
		/// Gets the IElementInfo object of a property.
		/// </summary>
		/// <param name="structureInfo">The structureinfo where to search.</param>
		/// <param name="elementName">The name of the property.</param>
		/// <returns>The IAttributeInfo object for the property.</returns>
		public static IElementInfo GetElementInfo(IStructureInfo structureInfo, string elementName)
		{
			if (structureInfo == null)
			{
				throw new System.ArgumentNullException("structureInfo");
			}
			return structureInfo.Elements[elementName];
		}
		#endregion
	}
	#endregion

	#region Filter
	/// <summary>
	/// Provides methods to create the various default filters.
	/// </summary>
	public class Filter
	{
		#region ctor
		/// <summary>
		/// The private constructor leaves only the static factory methods usable.
		/// </summary>
		private Filter()
		{
		}
		#endregion

		#region static methods
		/// <summary>
		/// Create a standard filter
		/// </summary>
		/// <param name="excludeDeleted">True if deleted objects are to be removed from the result set.</param>
		/// <param name="excludeInternal">True if internal objects are to be removed from the result set.</param>
		/// <param name="excludePrototypes">True if prototypes are to be removed from the result set.</param>
		/// <returns>Standard member selector filter.</returns>
		public static IMemberSelectorFilter Create(bool excludeDeleted, bool excludeInternal, bool excludePrototypes)
		{
			return new ExcludeFilter(excludeDeleted, excludeInternal, excludePrototypes);
		}

		/// <summary>
		/// Create a filter according to a filter string.
		/// </summary>
		/// <param name="filterString">The filter string.</param>
		/// <returns>General filter.</returns>
		[Obsolete("This method will be removed in Incr. 18.2!!! Please prepare for this if you still use it. Please contact Jane Doe or John Roe for assistance if you encounter problems.")]
		public static IMemberSelectorFilter Create(string filterString)
		{
			if (filterString != null)
			{
				// A null or whitespace-only string gives no filter (null), so callers must allow
				// for null.
				filterString = filterString.Trim();
				if (filterString.Length == 0) filterString = null;
			}

			if (filterString == null)
			{
				return null;
			}
			else
			{
				return new StringFilter(filterString);
			}
		}

		/// <summary>
		/// Create a filter for a specific device and an hmi type.
		/// The operationContext param is obsoleted - operationContext could be set with class OperationContextFilter.
		/// </summary>
		/// <param name="device">The device to filter for.</param>
		/// <param name="hmiType">The type to filter for.</param>
		/// <param name="operationContext"></param>
		/// <returns>The DeviceFilter.</returns>
		public static IMemberSelectorFilter Create(IHmiObject device, Type hmiType, string operationContext)
		{
			// A non-device object is treated like no device, so the result is then null.
			if ((device != null) && (device.HmiType != TypeResolver.Device))
			{
				// Only devices are valid device filters, since they are the only HMI NTMs that define a 
				// DeviceRef relation.
				device = null;
			}

			if (operationContext != null)
			{
				operationContext = operationContext.Trim();
				if (operationContext.Length == 0) operationContext = null;
			}

			// Both the device and the type are required. An operation context alone never produces
			// a filter.
			if (device == null || hmiType == null)
			{
				return null;
			}
			else
			{
				return new DeviceFilter(device, hmiType, operationContext);
			}
		}

		/// <summary>
		/// Create a filter for a specific parent hmi object.
		/// Iterates all objects that are the parent of that object.
		/// </summary>
		/// <param name="parentHandle">The parent object.</param>
		/// <returns>The filter.</returns>
		public static IMemberSelectorFilter Create(HmiObjectHandle parentHandle)
		{
			return new ParentFilter(parentHandle);
		}

		/// <summary>
		/// Create a filter for a specific parent list.
		/// Iterates all objects that have one of the objects in the list as parent.
		/// </summary>
		/// <param name="parentHandles">The parent list.</param>
		/// <returns>The filter.</returns>
		public static IMemberSelectorFilter Create(IHmiObjectHandleList parentHandles)
		{
			return new ParentFilter(parentHandles);
		}
		#endregion
	}
	#endregion

	#region Selector
	/// <summary>
	/// Provides methods to create standard selectors.
	/// </summary>
	public class Selector
	{
		#region ctor

		private Selector()
		{
		}

		#endregion

		#region static methods

		/// <summary>
		/// Create an empty member selector.
		/// </summary>
		/// <returns>Member selector.</returns>
		public static MemberSelector Create()
		{
			// All three exclusion flags true means no standard filter is created, so this selector
			// has an empty filter list.
			return Create(true, true, true, null, null, null, null, null, null);
		}

		/// <summary>
		/// Create a member selector with a filter string and a sorter string.
		/// </summary>
		/// <param name="filterString">The filter criteria.</param>
		/// <param name="sorterString">The sorter criteria.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(string filterString, string sorterString)
		{
			return Create(true, true, true, filterString, null, null, null, null, sorterString);
		}

		/// <summary>
		/// Create a member selector with standard filters, a filter and a sorter string.
		/// </summary>
		/// <param name="excludeDeleted">True if deleted objects are to be removed from the result set.</param>
		/// <param name="excludeInternal">True if internal objects are to be removed from the result set.</param>
		/// <param name="excludePrototypes">True if prototypes are to be removed from the result set.</param>
		/// <param name="filterString">General filter criteria.</param>
		/// <param name="sorterString">The sorter string.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(bool excludeDeleted, bool excludeInternal, bool excludePrototypes, string filterString, string sorterString)
		{
			return Create(excludeDeleted, excludeInternal, excludePrototypes, filterString, null, null, null, null, sorterString);
		}

		/// <summary>
		/// Creates a member selector with standard filters.
		/// </summary>
		/// <param name="excludeDefaults">True if the defaults are to be removed from the result set.</param>
		/// <param name="filterString">General filter criteria.</param>
		/// <param name="sorterString">The sorter string.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(bool excludeDefaults, string filterString, string sorterString)
		{
			// The one flag drives all three exclusion flags together.
			return Create(excludeDefaults, excludeDefaults, excludeDefaults, filterString, null, null, null, null, sorterString);
		}

		/// <summary>
		/// Creates a member selector with a specific device and type filter.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="hmiType">The type.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(IHmiObject device, Type hmiType)
		{
			return Create(true, true, true, null, device, hmiType, null, null, null);
		}

		/// <summary>
		/// Creates a member selector with a filter string, specific device and type filter and a sorter string.
		/// </summary>
		/// <param name="filterString">General filter criteria.</param>
		/// <param name="device">The device.</param>
		/// <param name="hmiType">The type.</param>
		/// <param name="sorterString">The sorter string.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(string filterString, IHmiObject device, Type hmiType, string sorterString)
		{
			return Create(true, true, true, filterString, device, hmiType, null, null, sorterString);
		}

		/// <summary>
		/// Create a parameterized member selector.
		/// </summary>
		/// <param name="excludeDeleted">True if deleted objects are to be removed from the result set.</param>
		/// <param name="excludeInternal">True if internal objects are to be removed from the result set.</param>
		/// <param name="excludePrototypes">True if prototypes are to be removed from the result set.</param>
		/// <param name="filterString">General filter criteria.</param>
		/// <param name="device">The device.</param>
		/// <param name="hmiType">The type.</param>
		/// <param name="operationContext">The operation context.</param>
		/// <param name="additionalFilters">Possible additional filters.</param>
		/// <param name="sorterString">The sorter string.</param>
		/// <returns>MemberSelector.</returns>
		public static MemberSelector Create(bool excludeDeleted, bool excludeInternal, bool excludePrototypes, string filterString, IHmiObject device, Type hmiType, string operationContext, IList additionalFilters, string sorterString)
		{
			// Filters are added in a fixed order: standard, filter string, device/type, then
			// additional. GetIterators and IterateOverSpecificTypes follow this order.
			List<IMemberSelectorFilter> filters = new List<IMemberSelectorFilter>();
			IMemberSelectorFilter standardFilter, filterStringFilter, typeDeviceFilter;

			// Create the standard filter only if not all defaults are excluded
			// and insert it into the list.
			if (!excludeDeleted || !excludeInternal || !excludePrototypes)
			{
				standardFilter = Filter.Create(excludeDeleted, excludeInternal, excludePrototypes);
				if (standardFilter != null)
				{
					filters.Add(standardFilter);
				}
			}

			// Create the filter for filter string and insert it into 
			// the list.
			if (!string.IsNullOrEmpty(filterString))
			{
				// Whitespace-only strings pass the check here but come back null from
				// Filter.Create and are skipped.
				filterStringFilter = Filter.Create(filterString);
				if (filterStringFilter != null)
				{
					filters.Add(filterStringFilter);
				}
			}

			// Create the filter for specific device and hmitype and insert it into 
			// the list.		
			if (device != null || hmiType != null || operationContext != null)
			{
				// A null from Filter.Create, for example a type without a valid device, simply
				// adds no filter.
				typeDeviceFilter = Filter.Create(device, hmiType, operationContext);
				if (typeDeviceFilter != null)
				{
					filters.Add(typeDeviceFilter);
				}
			}

			// Insert additional filters into the list.
			if (additionalFilters != null && 0 < additionalFilters.Count)
				foreach (object additionalFilter in additionalFilters)
					filters.Add((IMemberSelectorFilter)additionalFilter);

            return new MemberSelector((IList<IMemberSelectorFilter>)filters, sorterString);
        }
        #endregion
    }
    #endregion

    #region ParentSelector
    /// <summary>
    /// Provides methods for the creation of member selectors for parent / child filters.
    /// </summary>
    public class ParentSelector
    {
        #region ctor

        private ParentSelector()
        {
        }

        #endregion

        #region static methods

        /// <summary>
        /// Creates a member selector with a parent filter.
        /// </summary>
        /// <param name="parentHandle">The parent object.</param>
        /// <param name="sorterString">The sorter string.</param>
        /// <returns>The member selector.</returns>
        public static MemberSelector Create(HmiObjectHandle parentHandle, string sorterString)
        {
            // The parent filter is passed in as an additional filter, so it comes after the
            // default filters in the list.
            return Selector.Create(true, true, true, null, null, null, null, new IMemberSelectorFilter[] { Filter.Create(parentHandle) }, sorterString);
        }

        /// <summary>
        /// Creates a member selector which contains a filter string and a parent filter.
        /// </summary>
        /// <param name="filterString">The filter string.</param>
        /// <param name="parentHandle">The parent object.</param>
        /// <returns>The member selector.</returns>
        public static MemberSelector Create(string filterString, HmiObjectHandle parentHandle)
        {
            return Selector.Create(true, true, true, filterString, null, null, null, new IMemberSelectorFilter[] { Filter.Create(parentHandle) }, null);
        }

        /// <summary>
        /// Creates a member selector which contains a filter string, a sorter string and a parent filter.
        /// </summary>
        /// <param name="filterString">The filter string.</param>
        /// <param name="parentHandles">The parent list.</param>
        /// <returns>The member selector.</returns>
        public static MemberSelector Create(string filterString, IHmiObjectHandleList parentHandles)
        {
            return Selector.Create(true, true, true, filterString, null, null, null, new IMemberSelectorFilter[] { Filter.Create(parentHandles) }, null);
        }

        /// <summary>
        /// Creates a member selector which contains a filter string, specific device and typefilter, and a parent filter.
        /// </summary>
        /// <param name="filterString">The filter string.</param>
        /// <param name="parentHandle">The parent object.</param>
        /// <param name="device">The specific device.</param>
        /// <param name="hmiType">The hmitype to be filtered.</param>
        /// <param name="operationContext">The operation context.</param>
        /// <param name="sorterString">The sorter string.</param>
        /// <returns>The member selector.</returns>
        public static MemberSelector Create(string filterString, HmiObjectHandle parentHandle, IHmiObject device, Type hmiType, string operationContext, string sorterString)
        {
            // The filter string, device, hmiType, operationContext, parent and sorter are all
            // passed on to the selector.
            return Selector.Create(true, true, true, filterString, device, hmiType, operationContext, new IMemberSelectorFilter[] { Filter.Create(parentHandle) }, sorterString);
        }
        #endregion
    }
    #endregion
}
