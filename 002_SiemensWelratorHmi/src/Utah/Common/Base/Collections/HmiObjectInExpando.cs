using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Interfaces;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	/// <summary>
	/// Wrapper class to get a collection of hmiobjects which is stored in an expando
	/// </summary>
	public class HmiObjectInExpando : IGetHmiCollection, IHmiObjectHandleEnumerable
	{
		private IGenericAttributeSet expando;
		private IList<string> filteredKeys;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="expando">The expando</param>
		public HmiObjectInExpando(IGenericAttributeSet expando)
		{
			this.expando = expando;
			// A null key filter is passed on to the dictionary wrapper as it is.
			filteredKeys = null;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="expando">The expando</param>
		/// <param name="filteredKeys">The keys, which shall be returned</param>
		public HmiObjectInExpando(IGenericAttributeSet expando, IList<string> filteredKeys)
		{
			this.expando = expando;
			this.filteredKeys = filteredKeys;
		}

		/// <summary>
		/// Gets the linked objects.
		/// </summary>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjects()
		{
			return GetLinkedObjects(false);
		}

		/// <summary>
		/// Gets the linked objects.
		/// </summary>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjects(bool returnBase)
		{
			ISimpleDictionary linkedObjects = null;
			if (expando != null)
			{
				// This overload uses the key filter given to the constructor. The overload taking
				// filteredKeys ignores that filter and uses its own argument.
				linkedObjects = new ExpandoInDictionaryWrapper(expando, false, returnBase, filteredKeys);
			}

			return linkedObjects;
		}

		/// <summary>
		/// Gets the linked objects.
		/// </summary>
		/// <param name="returnBase">if set to <c>true</c> base objects will be returned.</param>
		/// <param name="filteredKeys">The filtered keys to be returned</param>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjects(bool returnBase, IList<string> filteredKeys)
		{
			ISimpleDictionary linkedObjects = null;
			if (expando != null)
			{
				linkedObjects = new ExpandoInDictionaryWrapper(expando, false, returnBase, filteredKeys);
			}

			return linkedObjects;
		}

		/// <summary>
		/// Gets the linked objects.
		/// </summary>
		/// <param name="returnBase">if set to <c>true</c> base objects will be returned.</param>
		/// <param name="filterExpression">The regular expression used to filter the objects.</param>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjects(bool returnBase, string filterExpression)
		{
			// A null expression gives a null key list, which the overload passes on as its filter.
			return GetLinkedObjects(returnBase, GetFilteredKeys(filterExpression));
		}

		/// <summary>
		/// Gets the linked object handles.
		/// </summary>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjectHandles()
		{
			ISimpleDictionary linkedObjects = null;
			if (expando != null)
			{
				linkedObjects = new ExpandoInDictionaryWrapper(expando, true, false, filteredKeys);
			}

			return linkedObjects;
		}

		/// <summary>
		/// Gets the linked object handles.
		/// </summary>
		/// <param name="filteredKeys">The keys to be filtered.</param>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjectHandles(IList<string> filteredKeys)
		{
			ISimpleDictionary linkedObjects = null;
			if (expando != null)
			{
				linkedObjects = new ExpandoInDictionaryWrapper(expando, true, false, filteredKeys);
			}

			return linkedObjects;
		}

		/// <summary>
		/// Gets the linked object handles.
		/// </summary>
		/// <param name="filterExpression">The filter expression.</param>
		/// <returns></returns>
		public ISimpleDictionary GetLinkedObjectHandles(string filterExpression)
		{
			return GetLinkedObjectHandles(GetFilteredKeys(filterExpression));
		}

		/// <summary>
		/// Function is used to establish a link to the HmiObject
		/// </summary>
		public void AddLink(string key, object objectToAdd)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			// Any object that cannot be resolved to a core object is rejected with
			// ArgumentNullException, even when it is not null.
			ICoreObject coreObject = HmiObjectConstants.GetCoreObjectFromObject(objectToAdd, false);
			if (coreObject == null)
			{
				throw new ArgumentNullException("objectToAdd");
			}
			if ((coreObject != null) && (expando != null))
			{
				expando.SetAttribute(key, coreObject);
			}
		}

		/// <summary>
		/// Function is used to remove a link to the HmiObject
		/// </summary>
		/// <param name="key">The key of the expando entry.</param>
		public void RemoveLink(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			// A link is removed by setting its value to null. This throws if the object was built
			// with a null expando.
			expando.SetAttribute(key, null);
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection of hmi object handles.
		/// </summary>
		/// <returns>
		/// An IEnumerator that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator GetHmiObjectHandleEnumerator()
		{
			// Unlike the other getters, this does not check for a null expando before creating the
			// wrapper.
			ExpandoInDictionaryWrapper w = new ExpandoInDictionaryWrapper(expando, true, false, filteredKeys);
			return w.GetExpandoValuesAsHmiObjectHandles().GetEnumerator();
		}

		/// <summary>
		/// Returns an Object-collection containing the hmiobjects according to the passed <see cref="IHmiObjectCollectionParams"/>.
		/// </summary>
		/// <param name="collectionParams">The <see cref="IHmiObjectCollectionParams"/>.</param>
		/// <returns>An object-collection containing hmicoreobjects.</returns>
		public ICollection GetHmiObjects(IHmiObjectCollectionParams collectionParams)
		{
			if (collectionParams == null)
			{
				throw new ArgumentNullException("collectionParams", "Parameter IHmiObjectCollectionParams collectionParams is null");
			}
			// The Device, PageSize and LoadParams settings are ignored; only ReturnBase is used.
			// Returns null when there is no expando, so accessing Values then throws.
			return GetLinkedObjects(collectionParams.ReturnBase).Values;
		}

		/// <summary>
		/// Gets the hmi objects (deprecated use IHmiObjectCollectionParams instead).
		/// </summary>
		/// <param name="returnBase">if set to <c>true</c> base objects will be returned.</param>
		/// <returns></returns>
		public ICollection GetHmiObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
		{
			// preloadAttributeSets is accepted but not used.
			return GetLinkedObjects(returnBase).Values;
		}

		/// <summary>
		/// Gets the hmi object handles.
		/// </summary>
		/// <returns></returns>
		public ICollection GetHmiObjectHandles()
		{
			return GetLinkedObjectHandles().Values;
		}

		/// <summary>
		/// Gets the filtered keys.
		/// </summary>
		/// <returns></returns>
		private IList<string> GetFilteredKeys(string filterExpression)
		{
			IList<string> filteredKeys = null;

			if ((filterExpression != null) && (expando != null))
			{
				filteredKeys = new List<string>();

				// The filter is a regular expression rather than a literal key. An invalid pattern
				// throws ArgumentException, and an unanchored pattern matches any key that
				// contains it.
				Regex regex = new Regex(filterExpression);

				foreach (AttributeSetEntry setEntry in expando)
				{
					if (regex.IsMatch(setEntry.Name))
					{
						filteredKeys.Add(setEntry.Name);
					}
				}
			}

			return filteredKeys;
		}
	}
}
