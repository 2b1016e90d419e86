using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Implements a dictionary that containes the default values of a existing device.
	/// The values are read from a global dictionary; values set on this dictionary are stored locally and
	/// override the global values. The local values are not shared between differents dictionary instances.
	/// It is recommended that each dictionary should be ussed by only one consumer.
	/// 
	/// This dictionary is not thread save. 
	/// </summary>
	public class DeviceDefaultsDictionary : IDictionary<string, Object>, IDictionary
	{
		/// <summary>
		/// Used to read the values.
		/// </summary>
		private readonly IDictionary<string, object> m_GlobalDictionary;


		/// <summary>
		/// Used to store cached and localized values.
		/// </summary>
		private readonly IDictionary<string, object> m_LocalDictionary = new Dictionary<string, object>();

		/// <summary>
		/// Initialize the dictionary.
		/// </summary>
		/// <param name="globalDictionary">The global value provider.</param>
		public DeviceDefaultsDictionary(IDictionary<string, Object> globalDictionary)
		{
			// A null global dictionary becomes an empty one, so every later lookup can skip null
			// checks.
			m_GlobalDictionary = globalDictionary ?? new Dictionary<string, object>();
		}

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsLocalCachedValue(string key)
		{
			return m_LocalDictionary.ContainsKey(key);
		}

		#region IDictionary<string, Object> Members

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(string key, object value)
		{
			// The add goes only to the local layer, and it throws when the key is already local
			// even if the global layer also holds it.
			m_LocalDictionary.Add(key, value);
		}

		/// <summary>
		/// Determines whether the dictionary contained a value with the specified key.
		/// </summary>
		/// <param name="key">Specifies the key.</param>
		/// <returns>True if the dictionary contained a value for the specified key.</returns>
		public bool ContainsKey(string key)
		{
			// A key counts as present if either layer has it, and the local layer is checked
			// first.
			return m_LocalDictionary.ContainsKey(key) || 
				m_GlobalDictionary.ContainsKey(key);		 
		}
		
		/// <summary>
		/// Gets a list with all keys that contains a value.
		/// </summary>
		/// <returns>A List that contains all keys that contains a value.</returns>
		public ICollection<string> Keys
		{
			get { return GetKeys(); }
		}

		/// <summary>
		/// Removes the specified key.
		/// </summary>
		/// <param name="key">Specifies the key of the dictionary-entry to remove.</param>
		/// <returns>True if the key exsists and has removed successfully.
		/// 
		/// This dictionary is not thread save. 
		/// </returns>
		public bool Remove(string key)
		{
			// Only local overrides are removed. Removing a key that exists only globally returns
			// false, and after a local removal the global value shows through again.
			return m_LocalDictionary.Remove(key);
		}

		
		/// <summary>
		/// Gets data for the dictionary key.
		/// </summary>
		/// <param name="key">Specifies the key of the data to find.</param>
		/// <param name="value">When this method returns, contains the data for the key and the dictionary contained the key;
		/// otherwise this value is null.</param>
		/// <returns>True if the dictionary contained a value for the specified key, and the data could found.</returns>
		public bool TryGetValue(string key, out Object value)
		{
			// The local value takes priority. The global lookup runs only when there is no local
			// entry, and a miss in both leaves value null.
			return m_LocalDictionary.TryGetValue(key, out value) || 
				m_GlobalDictionary.TryGetValue(key, out value);
		}

		/// <summary>
		/// Gets a list with all values.
		/// </summary>
		/// <returns>A list with all values.</returns>
		public ICollection<object> Values
		{
			get { return GetValues(); }
		}

		/// <summary>
		/// Gets and sets the value associated with the specified key.
		/// </summary>
		/// <param name="key">Specifies the key of the value to get.</param>
		public object this[string key]
		{
			get
			{
				object retVal;
                // A key missing from both layers gives null instead of KeyNotFoundException, so a
                // missing key and a stored null look the same.
                if (!m_LocalDictionary.TryGetValue(key, out retVal) && !m_GlobalDictionary.TryGetValue(key, out retVal))
				{
					return null;
                }

                return retVal;
			}

			set
			{
				// Setting a value never changes the global dictionary. It adds or replaces a local
				// override only.
				m_LocalDictionary[key] = value;
			}

		}

		#endregion

		#region ICollection<KeyValuePair<string, object>> Members

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="item"></param>
		public void Add(KeyValuePair<string, object> item)
		{
            Add(item.Key, item.Value);
        }

		/// <summary>
		/// Clears the locally stored values of the dictionary.
		/// </summary>
		public void Clear()
		{
			// Global defaults survive Clear, so Count can still be above zero afterwards.
			m_LocalDictionary.Clear();
        }

		/// <summary>
		/// Returns true if the dictionary contained and entry with that key-value-pair.
		/// </summary>
		/// <param name="item">The key-value-pair of the item to find.</param>
		public bool Contains(KeyValuePair<string, object> item)
		{
			// This matches on key and value in either layer, so a global pair whose key is
			// shadowed locally still counts as contained.
			return m_LocalDictionary.Contains(item) ||
				m_GlobalDictionary.Contains(item);
        }

        /// <summary>
        /// Copies all values to a typified array.
        /// </summary>
        /// <param name="array">the destination array.</param>
        /// <param name="arrayIndex">Specifies the starting index in the array <paramref name="array"/>.</param>
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{
			if(array == null)
				throw new ArgumentNullException("array");

			// The enumeration yields merged values, and the array's bounds and size are not
			// checked before writing.
			foreach(KeyValuePair<string, object> kvp in this)
			{
				array.SetValue(kvp, arrayIndex++);
			}
		}

		/// <summary>
		/// Gets the number of values of this dictionary.
		/// </summary>
		public int Count
		{
			get
			{
				// Each key is counted once: local keys that also exist globally are overrides, not
				// extra entries. For example, 3 global keys plus 2 local keys, one of them shared,
				// gives 4.
				int count = m_GlobalDictionary.Count;
				foreach(KeyValuePair<string, object> item in m_LocalDictionary)
				{
					if (!m_GlobalDictionary.ContainsKey(item.Key))
						count++;
				}
				
				return count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the local values of this dictionary are read-only.
		/// </summary>
		public bool IsReadOnly
		{
			// This reports only the local layer, because writes never go to the global layer.
			get { return m_LocalDictionary.IsReadOnly; }
		}

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="item"></param>
		public bool Remove(KeyValuePair<string, object> item)
		{
			return Remove(item.Key);
		}

		#endregion

		#region IEnumerable<KeyValuePair<string,object>> Members

		/// <summary>
		/// Gets a enumerator over all values of this dictionary.
		/// </summary>
		/// <returns>An enumerator over all values of this dictionary.</returns>
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			// The enumerator takes a snapshot of the keys when it is created, but it reads each
			// value when it reaches that key.
			return new DeviceDefaultsEnumerator(this, false);
		  }
		  #endregion

		#region IEnumerable Members

		/// <summary>
        /// Reserved for internal use
		/// </summary>
		/// <returns></returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<KeyValuePair<string, object>>)this).GetEnumerator();
		}
		#endregion

		#region IDictionary Members

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
        public void Add(object key, object value)
		{
			// The non-generic interface accepts any object, so the key is checked for string type
			// first. Note that Add throws InvalidCastException, while the other members throw
			// ArgumentException.
			if (!(key is string))
				throw new InvalidCastException("The given key is not a string.");
			
			Add((string)key, value);
        }

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="key"></param>
        public bool Contains(object key)
		{
			if(!(key is string))
				throw new ArgumentException("The given key is not a string.");
	
			return ContainsKey((string)key);
        }

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <returns></returns>
        IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return new DeviceDefaultsEnumerator(this, true);
        }

		/// <summary>
		/// This dictionary hasn't got a fixed size.
		/// </summary>
        public bool IsFixedSize
		{
			get { return false; }
        }
		
		/// <summary>
		/// Gets a list with all keys.
		/// </summary>
        ICollection IDictionary.Keys
		{
			get{ return GetKeys(); }
        }

		/// <summary>
		/// Removes the specified key.
		/// </summary>
		/// <param name="key">Specifies the key of the dictionary-entry to remove.</param>
        public void Remove(object key)
		{
			if(!(key is string))
				throw new ArgumentException("The given key is not a string.");
			Remove((string)key);
        }

		/// <summary>
		/// Gets a list with all values.
		/// </summary>
        ICollection IDictionary.Values
		{
			get{ return GetValues(); }
		}

		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public object this[object key]
		{
			get 
			{
				if (!(key is string))
					throw new ArgumentException("The given key is not a string.");
				
				return this[(string)key];
			}

			set
			{
				if (!(key is string))
					throw new ArgumentException("The given key is not a string.");
				
				this[(string)key] = value;
			}
		}
        #endregion

		#region ICollection Member
		/// <summary>
		/// Reserved for internal use
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
        public void CopyTo(Array array, int index)
		{
			if(array == null)
				throw new ArgumentNullException("array", "Parameter Array array is null");

            // Casting to IDictionary picks the DictionaryEntry enumerator, which yields
            // DictionaryEntry items instead of KeyValuePair.
            foreach (DictionaryEntry item in (IDictionary)this)
			{
                array.SetValue(item, index++);
			}
        }

		/// <summary>
		/// This dictionary is not synchronized.
		/// </summary>
        public bool IsSynchronized
		{
			get { return false;}
		}

		/// <summary>
		/// This dictionary is not thread save.
		/// </summary>
        public object SyncRoot
		{
			get { return this; }
		}
		#endregion
    

		/// <summary>
		/// Gets a list with all valid keys.
		/// </summary>
		/// <returns>A list with all keys that contains a value.</returns>
		private List<string> GetKeys()
		{
            // Global keys come first and local-only keys are appended after them. GetValues
            // depends on this order to line up its indexes.
            List<string> keys = new List<string>(m_GlobalDictionary.Keys);
			
			// add the locale keys
			foreach(string key in m_LocalDictionary.Keys)
			{
				if(!m_GlobalDictionary.ContainsKey(key))
				{
					keys.Add(key);
                }
            }

            return keys;
        }

		/// <summary>
		/// Gets a list with all valid values.
		/// </summary>
		/// <returns>A List with all values.</returns>
		private List<object> GetValues()
		{
            List<string> keys = null;
            // The values start in the same order as the global keys, so position i belongs to key
            // i of GetKeys.
            List<object> values = new List<object>(m_GlobalDictionary.Values);

            // add the locale keys
            foreach (KeyValuePair<string, object> item in m_LocalDictionary)
			{
                if (!m_GlobalDictionary.ContainsKey(item.Key))
				{
                    values.Add(item.Value);
				}
				else
				{
					// Local value must overwrite the global value
					if (keys == null)
					{
						// The key list is built only once, and only when a local override of a
						// global key actually occurs.
						keys = GetKeys();
                    }

                    // The index comes from GetKeys, and it falls within the global part because
                    // the key exists globally. For example, with globals [a, b] and a local b,
                    // values[1] is replaced.
                    values[keys.IndexOf(item.Key)] = item.Value;
                }
			}

            return values;
        }
	} // class
} // namespace 
