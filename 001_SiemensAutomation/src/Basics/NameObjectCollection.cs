using System;
using System.Collections;
using System.Collections.Specialized;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// A little plumbing class that overload base NameObject as
    /// of .NetFramework's support of 
    /// <see cref="System.Collections.Generic">generic class</see>
    /// </summary>
    [PublicUse]
    public class NameObjectCollection : NameObjectCollectionBase
    {
        #region Constructor

        /// <summary>
        /// A constructor.
        /// </summary>
        public NameObjectCollection()
        {
        }

        /// <summary>
        /// A constructor with a given capacity.
        /// </summary>
        /// <param name="capacity">
        /// The capacity of the collection.
        /// </param>
        public NameObjectCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// A constructor with a given <see cref="IDictionary">IDictionary
        /// </see> as initialization.
        /// </summary>
        /// <param name="dictionary">
        /// The dictionary to be added to the collection. The key of the
        /// dictionary will become the key value, while the value of the
        /// dictionary will become the valule of given collection.
        /// </param>
        /// <param name="isReadOnly">
        /// Tell whether the given collection is read only or not.
        /// </param>
        public NameObjectCollection(IDictionary dictionary, bool isReadOnly)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            foreach (DictionaryEntry entry in dictionary)
            {
                // A key that is not a string throws InvalidCastException.
                BaseAdd((String)entry.Key, entry.Value);
            }

            // Read-only is set only after filling, because BaseAdd throws on a read-only
            // collection.
            IsReadOnly = isReadOnly;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get a value of DictionaryEntry by given index.
        /// </summary>
        /// <param name="index">
        /// The index of the entry to be retrieved.
        /// </param>
        public DictionaryEntry this[int index]
        {
            get
            {
                // The shared field is overwritten on every call, but DictionaryEntry is a struct,
                // so each caller gets its own copy.
                m_De.Key = BaseGetKey(index);
                m_De.Value = BaseGet(index);
                return m_De;
            }
        }

        /// <summary>
        /// Get or set the entry by a given key.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return BaseGet(key);
            }
            set
            {
                BaseSet(key, value);
            }
        }

        /// <summary>
        /// Get all keys of the collection.
        /// </summary>
        public string[] AllKeys
        {
            get
            {
                return BaseGetAllKeys();
            }
        }

        /// <summary>
        /// Get all values of the collection.
        /// </summary>
        public Array AllValues
        {
            get
            {
                return BaseGetAllValues();
            }
        }

        /// <summary>
        /// Get all values of this collection as string array.
        /// </summary>
        public string[] AllStringValues
        {
            get
            {
                // This fails if any stored value is not a string.
                return (string[])BaseGetAllValues(typeof(string));
            }
        }

        /// <summary>
        /// Indicate there is a key contained in this collection.
        /// </summary>
        public bool HasKeys
        {
            get
            {
                return BaseHasKeys();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add an entry with a given key and value to this collection.
        /// </summary>
        public void Add(string key, object value)
        {
            BaseAdd(key, value);
        }

        /// <summary>
        /// Remove the element by a given key.
        /// </summary>
        public void Remove(string key)
        {
            BaseRemove(key);
        }

        /// <summary>
        /// Remove the element by a given index.
        /// </summary>
        public void Remove(int index)
        {
            BaseRemoveAt(index);
        }

        /// <summary>
        /// Clear all entries of this collection.
        /// </summary>
        public void Clear()
        {
            BaseClear();
        }

        /// <summary>
        /// Merge the entries of this collection to another collection.
        /// </summary>
        /// <param name="toCollection">
        /// The collection the entries of this collection will be
        /// merged.
        /// </param>
        public void MergeTo(NameObjectCollection toCollection)
        {
            if (toCollection == null)
            {
                toCollection = new NameObjectCollection(Count);
            }
            foreach (string key in BaseGetAllKeys())
            {
                // Keys already in the target keep their existing value; only missing keys are
                // copied.
                if (!toCollection.ContainsKey(key))
                {
                    toCollection.Add(key, BaseGet(key));
                }
            }
        }
        #endregion

        #region Private Member functions

        private bool ContainsKey(string key)
        {
            // This is a linear, exact-case comparison that ignores the comparer the base
            // collection uses for key lookups.
            foreach (string each in BaseGetAllKeys())
            {
                if (each == key)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Member Variables

        DictionaryEntry m_De;
        #endregion
    }
}
