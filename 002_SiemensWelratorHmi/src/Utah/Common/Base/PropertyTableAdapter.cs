using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// A wrapper to give an IDictionary instance the IPropertyTable interface
	/// </summary>
	public class PropertyTableAdapter : IPropertyTable
	{
		/// <summary>
		/// The dictionary this wrapper is working for.
		/// </summary>
		IDictionary dictionary = null;

		/// <summary>
		/// Constructs a new instance of the property table adapter.
		/// </summary>
		/// <param name="dictionary">The dictionary to be adapted.</param>
		public PropertyTableAdapter(IDictionary dictionary)
		{
			// A null dictionary is accepted: reads then return null or false, and writes are
			// dropped silently.
			this.dictionary = dictionary;
		}

		/// <summary>
		/// Gets all keys from the dictionary.
		/// </summary>
		public ICollection Names
		{
			// Keys and Values are the dictionary's own live collections, not copies.
			get
			{
				if (dictionary == null) return null;
				return dictionary.Keys;
			}
		}

		/// <summary>
		/// Gets all values from the dictionary.
		/// </summary>
		public ICollection Values
		{
			get
			{
				if (dictionary == null) return null;
				return dictionary.Values;
			}
		}

		/// <summary>
		/// Gets or sets the value for the given property.
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				if (dictionary == null) return null;
				// The indexer reads through IDictionary, which returns null for a missing key for
				// Hashtable but throws for a generic Dictionary wrapped in IDictionary.
				return dictionary[propertyName];
			}
			set
			{
				if (dictionary != null)
				{
					// Assigning to an existing key replaces its value instead of throwing, unlike
					// IDictionary.Add.
					dictionary[propertyName] = value;
				}
			}
		}

		/// <summary>
		/// Checks if an element exists under the given name.
		/// </summary>
		public bool Contains(object key)
		{
			if (dictionary == null) return false;
			return dictionary.Contains(key);
		}
	}
}
