///
/// The implementation of the interface IPropertyContainer for multiple object property container.
///
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	#region Using directives

	using System;
	using System.Collections;
	using System.Collections.Generic;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;

	using Common;
	using Utils.Helpers;
	
	#endregion

	/// <summary>
	/// This is a container that takes a collection of objects represented by an IMultiPropertyAdapter.
	/// 
	/// Please note that the members of IMultiPropertyContainer, that are not part of IPropertyContainer are
	/// not dependent on the multiselection setting (WorkingContext.Current.MultiSelection).
	/// </summary>
	/// <remarks>
	/// <para>This is an adapter class that adds multiselection behavior to IPropertyContainer and IPropertyAdapter<para/>. 
	///		In combination with IMultiPropertyAdapterFactory<para/>, the adapter could be implemented company specific<para/>
	///		In that case the return value of adapter.GetService(<para/>
	///		typeof(IMultiPropertyAdapterFactory)) has to contain an appropriate factory.<para/>
	/// </remarks>
	/// <seealso cref="IPropertyContainer"/>
	public class MultiPropertyContainer : IPropertyContainer, IMultiPropertyContainer
	{
		#region Fields
		object m_PrimarySelection;
		ICollection<object> m_SelectedObjects;
		IWorkingContext m_WorkingContext;
		Dictionary<string, IPropertyAdapter> m_AdapterCache;
		List<string> m_Properties;
		#endregion

		#region Constructors
		/// <summary>
		/// Create a new MultiPropertyContainer for the specified selected enumerable.
		///</summary>
		/// <param name="primarySelection">The first selected object.</param>
		/// <param name="selectedObjects">The list of selected objects.</param>
		/// <param name="workingContext">The working context.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="primarySelection"/> or
		/// <paramref name="selectedObjects"/> or
		/// <paramref name="workingContext"/> is <b>null</b>.
		/// </exception>
		public MultiPropertyContainer(object primarySelection, ICollection<object> selectedObjects, IWorkingContext workingContext)

		{
			// All three arguments are checked before any field is set, so a failed construction
			// never leaves a half-built container.
			if (primarySelection == null)
			{		
				throw new ArgumentNullException("primarySelection");
			}

			if (selectedObjects == null)
			{
				throw new ArgumentNullException("selectedObjects");
			}

			if (workingContext == null)
			{
				throw new ArgumentNullException("workingContext");
			}
	
			m_PrimarySelection = primarySelection;
			m_SelectedObjects = selectedObjects;
			m_WorkingContext = workingContext;
		}

		#endregion

		#region IPropertyContainer Members

		IPropertyAdapter IPropertyContainer.this[string name]
		{
			get
			{
				if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");

				IPropertyAdapter result = null;
				// The cache is created on first use; on that first call no lookup is tried because
				// the new dictionary is empty anyway.
				if (m_AdapterCache == null)
					m_AdapterCache = new Dictionary<string, IPropertyAdapter>();
				else if (m_AdapterCache.TryGetValue(name, out result))
					return result;

				
				// The lookup needs the sorted list that PrivateProperties builds; a name not on
				// the primary selection is neither resolved nor cached, so it is asked again on
				// every call and yields null.
				if (0 <= PrivateProperties.BinarySearch(name))
				{
					// Since the properties from the primary selection can only be edited
					// if it exists in all objects the adapters binding is based on the primary selection.
					// Obtain the adapter from the primary selection.
					IPropertyAdapter tmpPropertyAdapter = GetPrimaryAdapter(name);
					if (tmpPropertyAdapter != null)
					{
						// Check, if the adapter supports a MultiPropertyAdapter-Creator
						IMultiPropertyAdapterFactory creator = tmpPropertyAdapter.GetService(typeof(IMultiPropertyAdapterFactory)) as IMultiPropertyAdapterFactory;
						// A factory supplied by the primary adapter takes over creation, so the
						// multiselection behaviour can be replaced per adapter; without one the
						// default MultiPropertyAdapter is used.
						if (creator != null)
						{
							result = creator.GetMultiPropertyAdapter(this, name);
						}
						else
							result = new MultiPropertyAdapter(this, name);
					}
					else
						result = null;
					// A null result is cached too, so a property whose primary adapter was missing
					// stays null for the life of this container even if it appears later.
					m_AdapterCache.Add(name, result);
				}
				return result;
			}
		}

		IList<string> IPropertyContainer.Properties
		{
			get
			{
				return PrivateProperties;
			}
		}

		List<string> PrivateProperties
		{
			get
			{
				// The property list is built once and then frozen; later changes to the primary
				// selection's properties are not seen by this container.
				if (m_Properties != null)
					return m_Properties;

				// Only the primary selection supplies the property names, so the other selected
				// objects are assumed to carry them as well.
				IPropertyContainer primaryContainer = HmiObjectHelper.PropertyContainerFromObject(m_PrimarySelection);

				// We copy the list of properties to have full control over the sort order (undo-manager 
				// may change the order, since the properties are not sorted)
				m_Properties = new List<string>(primaryContainer.Properties);

				// Sorting is required because the indexer uses BinarySearch, which gives wrong
				// answers on an unsorted list.
				m_Properties.Sort();

				return m_Properties;
			}
		}

		event EventHandler IPropertyContainer.ObjectChanged
		{
			add
			{
				// Both add and remove throw, so code that subscribes generically to any
				// IPropertyContainer must not be handed this container.
				throw new NotSupportedException("Events are not supported for the MultiPropertyContainer class.");
			}
			remove
			{
				throw new NotSupportedException("Events are not supported for the MultiPropertyContainer class.");
			}
		}
		#endregion

		/// <summary>
		/// Gets adapter of prim selection which represents 
		/// <see cref="Siemens.Automation.Basics.DataBinding.IPropertyContainer.PropertyOwner"/>.
		/// </summary>
		/// <param name="propertyName">Name of property.</param>
		/// <returns>IPropertyAdapter</returns>
		public IPropertyAdapter GetPrimaryAdapter(string propertyName)
		{
			return HmiObjectHelper.PropertyAdapterFromObject(m_PrimarySelection, propertyName);
		}

		#region IMultiPropertyContainer Members

		/// <summary>
		/// Gets the selected objects.
		/// </summary>
		public ICollection<object> SelectedObjects
		{
			get { return m_SelectedObjects; }
		}

		/// <summary>
		/// Gets the primary selection.
		/// </summary>
		public object PropertyOwner
		{
			get { return m_PrimarySelection; }
		}

		/// <summary>
		/// Gets the working context.
		/// </summary>
		public IWorkingContext WorkingContext
		{
			get { return m_WorkingContext; }
		}
		#endregion
	}
}
