using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// A least recently used cache.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys with which items are associated.</typeparam>
    /// <typeparam name="TValue">The type of the value that is stored in the cache.</typeparam>
    [PublicUse]
    public class PELeastRecentlyUsedCache<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Creates an empty least recently used cache.
        /// </summary>
        /// <param name="capacity">Maximum number of logical items in the cache. The more items are added
        /// to the cache, the least used items are removed.</param>
        public PELeastRecentlyUsedCache(int capacity)
        {
            // A capacity of zero would make Add try to evict from an empty cache with no first
            // element.
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            m_Capacity = capacity;
            m_Cache = new PEDictionary<TKey, Element>(capacity);
        }

        /// <summary>
        /// Gets the number of items currently be stored in the cache.
        /// </summary>
        public int Count
        {
            get { return m_Cache.Count; }
        }

        /// <summary>
        /// Gets the maximum number of logical items that can be stored in the cache.
        /// </summary>
        public int Capacity
        {
            get { return m_Capacity; }
        }

        /// <summary>
        /// Obtains the item that is associated with the provided key in the cache. This marks the item in the
        /// cache as recently used.
        /// </summary>
        /// <param name="key">Key of item to be looked up.</param>
        /// <param name="value">Value of the item that was found in the cache.</param>
        /// <returns>True if an item was found associated with the given key; false otherwise.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            Element element;
            if (m_Cache.TryGetValue(key, out element))
            {
                // update item in cache
                if (m_LastElement != element)
                {
                    // mark item as the most recently used by moving it to the end
                    Remove(element);
                    Add(element);
                }

                value = element.Value;
                return true;
            }

            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Adds an item to the cache. If the cache has reached its maximum capacity, the least recently
        /// used item is removed from the cache.
        /// </summary>
        /// <param name="key">Key to associate with item to be added.</param>
        /// <param name="value">Value to be added to the cache.</param>
        public void Add(TKey key, TValue value)
        {
            // evict the least recently used item if the cache is full...
            if ((m_Cache.Count == m_Capacity) && m_Cache.Remove(m_FirstElement.Key))
            {
                // unlink the oldest element
                Element oldest = m_FirstElement;
                m_FirstElement = oldest.Successor;
                if (m_FirstElement != null)
                {
                    m_FirstElement.Predecessor = null;
                }
                // Clears links, key and value so the evicted element keeps no references alive.
                oldest.Remove();
            }

            // add new element to cache and to the end of the usage order
            var element = new Element(key, value);
            m_Cache.Add(element.Key, element);

            Add(element);
        }

        /// <summary>
        /// Appends the element as the most recently used. The caller must already have unlinked it,
        /// or it must be new.
        /// </summary>
        private void Add(Element element)
        {
            if (m_FirstElement == null)
            {
                // first item
                m_FirstElement = m_LastElement = element;
            }
            else
            {
                // add to the end...
                element.Predecessor = m_LastElement;
                element.Successor = null;
                m_LastElement.Successor = element;
                m_LastElement = element;
            }
        }

        /// <summary>
        /// Removes the item with the given key from the cache, if it was present.
        /// </summary>
        /// <param name="key">The key of the item to be removed.</param>
        /// <returns>True if an item with the given key was present in the cache and hence removed; false otherwise.</returns>
        public bool Remove(TKey key)
        {
            Element handler;

            if (m_Cache.TryGetValue(key, out handler))
            {
                // Removes the dictionary entry before unlinking; the Element's Remove clears the
                // key, so the order matters.
                if (m_Cache.Remove(handler.Key))
                {
                    Remove(handler);
                    handler.Remove();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes an element from the cache.
        /// </summary>
        /// <param name="element">The element to be removed.</param>
        private void Remove(Element element)
        {
            // Both neighbours are read before any pointer changes. A null successor only happens
            // for the last element, and a null predecessor only for the first, which the branches
            // handle.
            Element predecessor = element.Predecessor;
            Element successor = element.Successor;
            if (m_LastElement == element)
            {
                m_LastElement = predecessor;
            }
            else
            {
                successor.Predecessor = predecessor;
            }

            if (m_FirstElement == element)
            {
                m_FirstElement = successor;
            }
            else
            {
                predecessor.Successor = successor;
            }
        }

        /// <summary>
        /// Removes all the items from the cache.
        /// </summary>
        public void Clear()
        {
            m_Cache.Clear();
            m_FirstElement = m_LastElement = null;
        }

        /// <summary>
        /// Gets an enumerator instance that can be used to iterate over all the items in the cache.
        /// </summary>
        /// <returns>An enumerator instance that can be used to iterate over all the items in the cache.</returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumerates from most to least recently used. The predecessor is read before yielding
            // so that the step does not depend on the current element's links after the caller
            // resumes.
            for (Element element = m_LastElement; element != null; )
            {
                Element next = element.Predecessor;
                yield return new KeyValuePair<TKey, TValue>(element.Key, element.Value);
                element = next;
            }
        }

        /// <summary>
        /// Gets an enumerator instance that can be used to iterate over all the items in the cache.
        /// </summary>
        /// <returns>An enumerator instance that can be used to iterate over all the items in the cache.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A cache entry.
        /// </summary>
        private class Element
        {
            internal Element(TKey key, TValue value)
            {
                Key = key;
                Value = value;
            }

            internal TKey Key { get; private set; }

            internal TValue Value { get; private set; }

            internal Element Predecessor { get; set; }

            internal Element Successor { get; set; }

            /// <summary>
            /// Also clears Key and Value, so this may only run after the element's dictionary entry
            /// has been removed using its key.
            /// </summary>
            public void Remove()
            {
                Predecessor = null;
                Successor = null;
                Key = default(TKey);
                Value = default(TValue);
            }
        }

        private readonly PEDictionary<TKey, Element> m_Cache;
        private readonly int m_Capacity;

        private Element m_FirstElement; // oldest item in cache
        private Element m_LastElement; // most recently used item in cache
    }
}
