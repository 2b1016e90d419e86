using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Implements the enumerator for the DeviceDefaultsDictionary class.
	/// </summary>
	class DeviceDefaultsEnumerator : IEnumerator<KeyValuePair<string, object>>, IDictionaryEnumerator
	{
		/// <summary>
		/// The reference to the device deafults dictionary.
		/// </summary>
		private readonly DeviceDefaultsDictionary m_DeviceDefaultsDictionary;
				
		/// <summary>
		/// Get a value indicating whether this enumerator becomes used by a dictionary enumerator or not.
		/// </summary>
		private readonly bool m_IsDictionaryEnumerator;
		
		/// <summary>
		/// The list of the keys of the device defaults dictionary.
		/// </summary>
		private readonly ICollection<string> m_Keys;


		/// <summary>
		/// The enumerator that uses to enumerate the list of keys.
		/// </summary>
		private readonly IEnumerator<string> m_KeyEnumerator;
		
		/// <summary>
		/// Initializes a new instance of the DeviceDefaultsEnumerator class.
		/// </summary>
		/// <param name="deviceDefaultsDictionary">The device defaults dictionary to enumerate.</param>
		/// <param name="isDictionaryEnumerator">Specifies whether this instance is used by a dictionary enumerator.</param>
		internal DeviceDefaultsEnumerator(DeviceDefaultsDictionary deviceDefaultsDictionary, bool isDictionaryEnumerator)
        {
			if (deviceDefaultsDictionary == null)
				throw new ArgumentNullException("deviceDefaultsDictionary");
			
			m_DeviceDefaultsDictionary = deviceDefaultsDictionary;
			// The key list is taken once here, so changes to the dictionary during enumeration are
			// not seen in the keys, although the values are read live.
			m_Keys = m_DeviceDefaultsDictionary.Keys;
			m_KeyEnumerator = m_Keys.GetEnumerator();
			m_IsDictionaryEnumerator = isDictionaryEnumerator;
        }

		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		#region IEnumerator<KeyValuePair<string,object>>
		public KeyValuePair<string, object> Current
		{
			get
			{
				string key = m_KeyEnumerator.Current;
				// The value is read through the dictionary indexer, so a local override wins, and
				// a key removed after the snapshot gives null.
				return new KeyValuePair<string, object>(key, m_DeviceDefaultsDictionary[key]);
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			m_KeyEnumerator.Dispose();
		}
		#endregion
       
        #region IEnumerator Members

		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
        object IEnumerator.Current
		{
			get
			{
				// The same class serves both interfaces. The flag decides whether boxed Current is
				// a DictionaryEntry or a KeyValuePair.
				if (m_IsDictionaryEnumerator)
				{
					return Entry;
				}
				else
				{
					return ((IEnumerator<KeyValuePair<string, object>>)this).Current;
				}
			}
        }

		/// <summary>
		/// Advances the enumerator to the next element of the collection.
		/// </summary>
		/// <returns>True if the enumerator was sucessfully advanced to the next element;
		/// false if the enumerator has passed the end of the collection.</returns>
        public bool MoveNext()
        {
            return m_KeyEnumerator.MoveNext();
        }

		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element in the collection.
		/// </summary>
        public void Reset()
        {
            // This resets the underlying key enumerator. With a List-backed key collection, the
            // same snapshot is enumerated again.
            m_KeyEnumerator.Reset();
        }
        #endregion

        #region IDictionaryEnumerator Members
		/// <summary>
		/// Gets the key and value of the current dictionary entry.
		/// </summary>
        public DictionaryEntry Entry
        {
			get
			{
				string key = m_KeyEnumerator.Current;
				return new DictionaryEntry(key, m_DeviceDefaultsDictionary[key]);
			}
        }

		/// <summary>
		/// Gets the key of the current dictionary entry.
		/// </summary>
        public object Key
        {
			get { return m_KeyEnumerator.Current; }
        }
		/// <summary>
		/// Gets the value of the current dictionary entry.
		/// </summary>
		public object Value
		{
			get
			{
				string key = m_KeyEnumerator.Current;
				return m_DeviceDefaultsDictionary[key];
			}
		}
		#endregion
	}
}
