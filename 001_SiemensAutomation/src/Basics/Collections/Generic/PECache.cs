using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Cache with maximum number of entries using least recently used eviction.
    /// </summary>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    [Serializable]
    [DebuggerDisplay("PECache(Count = {Count})")]
    [PublicUse]
    public sealed class PECache<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PECache&lt;TKey, TValue&gt;"/> class.
        /// </summary>
        /// <param name="maxEntries">The maximum number of entries that can be stored simultaneously in the cache.</param>
        public PECache(int maxEntries)
        {
            // At least one entry is required so that eviction always has a tail to remove.
            if (maxEntries <= 0)
                throw new ArgumentException("expected number >= 1", "maxEntries");

            m_MaxEntries = maxEntries;
            m_Count = 0;
            m_Dictionary = new PEDictionary<TKey, PECacheEntry>(maxEntries);
        }

        #endregion

        #region implementation

        /// <summary>
        /// Gets the number of entries currently stored in the cache.
        /// </summary>
        public int Count
        {
            get { return m_Count; }
        }

        /// <summary>
        /// If the cache already contains a value for <paramref name="key"/>, the cached value is returned. Otherwise
        /// the result of calling <paramref name="createValue"/> is stored in the cache and returned.
        /// </summary>
        /// <param name="key">The key of the entry.</param>
        /// <param name="createValue">The function that is used to create the value for the specified <paramref name="key"/> on cache miss.</param>
        /// <returns>The cached or newly added value for the specified <paramref name="key"/>.</returns>
        public TValue TryCache(TKey key, Func<TValue> createValue)
        {
            if (createValue == null)
                throw new ArgumentNullException("createValue");

            TValue value;
            if (!TryGetValue(key, out value))
            {
                // createValue runs only on a miss. A hit moves the entry to the front instead. If
                // createValue throws, nothing is added.
                value = createValue();
                Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// Removes the entry for the given <paramref name="key"/> from the cache even if has not been the least recently
        /// used entry yet.
        /// </summary>
        /// <param name="key">The key of the entry to be invalidated.</param>
        public void Invalidate(TKey key)
        {
            Remove(key);
        }

        /// <summary>
        /// Marks the entry with the given <paramref name="key"/> as having been recently used. Returns false if no
        /// entry with the specified <paramref name="key"/> exists in the cache.
        /// </summary>
        /// <param name="key">The key of the entry.</param>
        /// <returns>True if the entry exists, otherwise false.</returns>
        public bool Touch(TKey key)
        {
            PECacheEntry entry;
            if (m_Dictionary.TryGetValue(key, out entry))
            {
                Touch(entry);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears all cache entries.
        /// </summary>
        public void Clear()
        {
            m_Dictionary.Clear();
            m_Head = null;
            m_Tail = null;
            m_Count = 0;
        }

        private void Add(TKey key, TValue value)
        {
            // Evicts before inserting so the count never exceeds m_MaxEntries. The constructor
            // requires maxEntries >= 1, so m_Tail is non-null whenever this branch runs. Example
            // with maxEntries 2: add A, add B gives B,A; reading A gives A,B; adding C evicts B
            // and gives C,A.
            if (m_Count >= m_MaxEntries)
                RemoveEntry(m_Tail);

            var newEntry = new PECacheEntry(key, value);
            // InsertBefore does not update m_Head, so the new entry is made the head explicitly;
            // an empty list leaves it as both head and tail.
            if (m_Head != null)
                newEntry.InsertBefore(m_Head);
            m_Head = newEntry;
            if (m_Tail == null)
                m_Tail = newEntry;
            ++m_Count;
            m_Dictionary.Add(key, newEntry);
        }

        private bool Remove(TKey key)
        {
            PECacheEntry entry;
            if (m_Dictionary.TryGetValue(key, out entry))
            {
                RemoveEntry(entry);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Head and tail are moved off the entry before entry.Remove(), because Remove clears Next
        /// and Previous and they could no longer be read afterwards.
        /// </summary>
        private void RemoveEntry(PECacheEntry entry)
        {
            if (entry == m_Tail)
                m_Tail = entry.Previous;
            if (entry == m_Head)
                m_Head = entry.Next;
            entry.Remove();
            m_Dictionary.Remove(entry.Key);
            --m_Count;

            System.Diagnostics.Debug.Assert(m_Count >= 0);
        }

        private bool TryGetValue(TKey key, out TValue value)
        {
            PECacheEntry entry;
            if (m_Dictionary.TryGetValue(key, out entry))
            {
                value = entry.Value;
                Touch(entry);
                return true;
            }
            else
            {
                value = default(TValue);
                return false;
            }
        }

        private void Touch(PECacheEntry entry)
        {
            if (entry == m_Head)
                return;

            // The tail is moved back before unlinking for the same reason; when the entry is the
            // tail, its predecessor becomes the new least recently used entry.
            if (entry == m_Tail)
                m_Tail = entry.Previous;
            // The early return above guarantees the entry is not the head, so the list holds at
            // least two entries and m_Head is non-null for InsertBefore.
            entry.Remove();
            entry.InsertBefore(m_Head);
            m_Head = entry;
        }

        #endregion

        #region internals

        [DebuggerDisplay("PECacheEntry(Key = {Key}, Value = {Value})")]
        internal sealed class PECacheEntry
        {
            public PECacheEntry(TKey key, TValue value)
            {
                m_Key = key;
                m_Value = value;
            }

            public TKey Key
            {
                get { return m_Key; }
            }

            public TValue Value
            {
                get { return m_Value; }
                set { m_Value = value; }
            }

            public void Remove()
            {
                if (m_Next != null)
                    m_Next.m_Previous = m_Previous;
                if (m_Previous != null)
                    m_Previous.m_Next = m_Next;
                m_Next = null;
                m_Previous = null;
            }

            /// <summary>
            /// Links this entry directly in front of the given entry, fixing the neighbours on both
            /// sides; the caller adjusts head and tail.
            /// </summary>
            public void InsertBefore(PECacheEntry entry)
            {
                m_Previous = entry.m_Previous;
                entry.m_Previous = this;
                if (m_Previous != null)
                    m_Previous.m_Next = this;
                m_Next = entry;
            }

            public void InsertAfter(PECacheEntry entry)
            {
                m_Next = entry.m_Next;
                entry.m_Next = this;
                if (m_Next != null)
                    m_Next.m_Previous = this;
                m_Previous = entry;
            }

            public PECacheEntry Next
            {
                get { return m_Next; }
            }

            public PECacheEntry Previous
            {
                get { return m_Previous; }
            }

            private PECacheEntry m_Previous;
            private PECacheEntry m_Next;
            private TKey m_Key;
            private TValue m_Value;
        }

        #endregion

        #region IDictionary<TKey,TValue> members

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            Add(key, value);
        }

        bool IDictionary<TKey, TValue>.ContainsKey(TKey key)
        {
            return m_Dictionary.ContainsKey(key);
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get { return m_Dictionary.Keys; }
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            return Remove(key);
        }

        bool IDictionary<TKey, TValue>.TryGetValue(TKey key, out TValue value)
        {
            return TryGetValue(key, out value);
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { throw new NotSupportedException(); }
        }

        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get
            {
                // Reading through the indexer also counts as a use and moves the entry to the
                // front.
                PECacheEntry entry = m_Dictionary[key];
                Touch(entry);
                return entry.Value;
            }
            // Replacing an existing value keeps the entry and marks it recently used without
            // evicting anything; only a new key can trigger eviction.
            set
            {
                PECacheEntry entry;
                if (m_Dictionary.TryGetValue(key, out entry))
                {
                    Touch(entry);
                    entry.Value = value;
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> members

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            Clear();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Only the key is compared; the stored value is ignored.
            return m_Dictionary.ContainsKey(item.Key);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        int ICollection<KeyValuePair<TKey, TValue>>.Count
        {
            get { return Count; }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            return Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> members

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            // Enumerates from most to least recently used and does not count as a use, so the
            // order is unchanged.
            PECacheEntry entry = m_Head;
            while (entry != null)
            {
                yield return new KeyValuePair<TKey, TValue>(entry.Key, entry.Value);
                entry = entry.Next;
            }
        }

        #endregion

        #region IEnumerable members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (this as IEnumerable<KeyValuePair<TKey, TValue>>).GetEnumerator();
        }

        #endregion

        private int m_MaxEntries;
        /// <summary>
        /// Tracked separately from the list and dictionary; it must change together with every link
        /// or unlink.
        /// </summary>
        private int m_Count;
        private PEDictionary<TKey, PECacheEntry> m_Dictionary;
        /// <summary>
        /// The list runs from most recently used at the head to least recently used at the tail;
        /// every entry in it is also in m_Dictionary under its key.
        /// </summary>
        private PECacheEntry m_Head;
        private PECacheEntry m_Tail;
    }
}
