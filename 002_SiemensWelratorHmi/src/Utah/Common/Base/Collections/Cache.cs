/*
 * Keeps values by key up to a set number and, on a read, creates a missing value with the source
 * function. Three structures always hold the same keys: m_values holds the values, m_order ranks
 * the keys from first to drop to last to drop, and m_nodes finds a key's node in that list without
 * walking it. Every store ends with Trim, which drops keys from the front of m_order until Count
 * fits Capacity. Reads, writes, deletes and hits are counted for GetStatistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// A dictionary of bounded size that creates a missing value with its source function. When full,
    /// adding drops the oldest element or the one not used for the longest time (<see cref="Behavior"/>).
    /// </summary>
    public class Cache<TKey, TValue> : ICache
    {
        private readonly Func<TKey, TValue> m_source;
        private readonly Dictionary<TKey, TValue> m_values = new Dictionary<TKey, TValue>();
        // The keys from the one to drop first to the one to drop last.
        private readonly LinkedList<TKey> m_order = new LinkedList<TKey>();
        private readonly Dictionary<TKey, LinkedListNode<TKey>> m_nodes = new Dictionary<TKey, LinkedListNode<TKey>>();
        private int m_capacity;
        /// <summary>
        /// Clear leaves these counters as they are; only Reset zeroes them.
        /// </summary>
        private int m_reads, m_writes, m_deletes, m_hits;

        /// <summary>
        /// Creates a cache that holds up to <paramref name="capacity"/> values and creates a missing one
        /// with <paramref name="source"/>.
        /// </summary>
        public Cache(Func<TKey, TValue> source, int capacity)
        {
            // With a capacity of at least one, a value the getter has just created survives Trim,
            // because it is stored last and Trim removes from the front.
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            m_source = source;
            m_capacity = capacity;
            // In this mode, a read hit or a replacing store moves the key to the back. In any
            // other mode, keys stay in the order they were first stored, so the oldest is dropped.
            Behavior = CacheBehavior.RemoveLeastRecentUsedElement;
        }

        /// <summary>
        /// Gets or sets the number of values the cache holds; setting a lower one drops the values
        /// to drop first.
        /// </summary>
        public int Capacity
        {
            get
            {
                return m_capacity;
            }

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_capacity = value;
                // Dropping happens at once: lowering Capacity from 5 to 3 removes the two front
                // keys of m_order and counts two deletes.
                Trim();
            }
        }

        public CacheBehavior Behavior { get; set; }

        /// <summary>
        /// Gets the value, creating and keeping it when missing; sets or replaces it.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                m_reads++;
                TValue value;
                if (m_values.TryGetValue(key, out value))
                {
                    m_hits++;
                    Touch(key);
                    return value;
                }

                if (m_source == null)
                {
                    throw new KeyNotFoundException();
                }

                // A value created on a miss counts as a read but not as a write.
                value = m_source(key);
                Store(key, value);
                return value;
            }

            set
            {
                m_writes++;
                Store(key, value);
            }
        }

        private void Store(TKey key, TValue value)
        {
            // A replaced key keeps its node and is only moved back (in LRU mode); a new key gets a
            // node at the back.
            bool known = m_values.ContainsKey(key);
            m_values[key] = value;
            if (!known)
            {
                m_nodes[key] = m_order.AddLast(key);
            }
            else
            {
                Touch(key);
            }

            Trim();
        }

        /// <summary>
        /// Example with capacity 2 in LRU mode: store A, store B, read A (order B, A), then store C
        /// (order B, A, C). Count 3 exceeds 2, so B is removed; in the other mode, A would go
        /// instead.
        /// </summary>
        private void Trim()
        {
            while (m_values.Count > m_capacity)
            {
                TKey first = m_order.First.Value;
                Remove(first);
            }
        }

        /// <summary>
        /// Does nothing outside LRU mode, or for a key of another type, or for a key the cache does
        /// not hold.
        /// </summary>
        public void Touch(object key)
        {
            LinkedListNode<TKey> node;
            if (Behavior == CacheBehavior.RemoveLeastRecentUsedElement && key is TKey && m_nodes.TryGetValue((TKey)key, out node))
            {
                m_order.Remove(node);
                m_order.AddLast(node);
            }
        }

        /// <summary>
        /// Creates the value anew and stores it, which moves the key back in LRU mode; without a
        /// source, the held value stays.
        /// </summary>
        public void RefreshValue(object key)
        {
            if (m_source != null)
            {
                Store((TKey)key, m_source((TKey)key));
            }
        }

        /// <summary>
        /// Calls the source without storing the value or counting a read, and gives default(TValue)
        /// when there is no source.
        /// </summary>
        public object GetValueUncached(object key)
        {
            return m_source == null ? default(TValue) : m_source((TKey)key);
        }

        public void Reset()
        {
            m_reads = m_writes = m_deletes = m_hits = 0;
        }

        public ICacheStatistics GetStatistics()
        {
            return new Statistics(m_reads, m_writes, m_deletes, m_hits);
        }

        /// <summary>
        /// Removes the value of the key; false if the cache holds none.
        /// </summary>
        public bool Remove(TKey key)
        {
            LinkedListNode<TKey> node;
            if (!m_nodes.TryGetValue(key, out node))
            {
                return false;
            }

            // Trim drops keys through this method, so evicted values count as deletes too.
            m_deletes++;
            m_order.Remove(node);
            m_nodes.Remove(key);
            return m_values.Remove(key);
        }

        public void Clear()
        {
            m_values.Clear();
            m_nodes.Clear();
            m_order.Clear();
        }

        public int Count
        {
            get
            {
                return m_values.Count;
            }
        }

        object IDictionary.this[object key]
        {
            get
            {
                return this[(TKey)key];
            }

            set
            {
                this[(TKey)key] = (TValue)value;
            }
        }

        ICollection IDictionary.Keys
        {
            get
            {
                return m_values.Keys;
            }
        }

        ICollection IDictionary.Values
        {
            get
            {
                return m_values.Values;
            }
        }

        bool IDictionary.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        bool IDictionary.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return this;
            }
        }

        void IDictionary.Add(object key, object value)
        {
            // Goes through the setter, so adding a key the cache already holds replaces its value
            // instead of throwing as Dictionary.Add does.
            this[(TKey)key] = (TValue)value;
        }

        bool IDictionary.Contains(object key)
        {
            // Only checks the key; unlike a read, it neither counts nor moves it.
            return key is TKey && m_values.ContainsKey((TKey)key);
        }

        void IDictionary.Remove(object key)
        {
            if (key is TKey)
            {
                Remove((TKey)key);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)m_values).CopyTo(array, index);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            // Enumerates in the dictionary's order, not in the drop order of m_order.
            return m_values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_values.GetEnumerator();
        }

        private sealed class Statistics : ICacheStatistics
        {
            public Statistics(int reads, int writes, int deletes, int hits)
            {
                Reads = reads;
                Writes = writes;
                Deletes = deletes;
                Hits = hits;
            }

            public int Reads { get; private set; }

            public int Writes { get; private set; }

            public int Deletes { get; private set; }

            public int Hits { get; private set; }

            public float HitRate
            {
                get
                {
                    // Hits are divided by reads plus writes: 3 reads with 2 hits and 1 write give
                    // 2/4 = 0.5. With no reads or writes, the rate is 0 rather than NaN.
                    return Reads + Writes == 0 ? 0f : (float)Hits / (Reads + Writes);
                }
            }
        }
    }
}
