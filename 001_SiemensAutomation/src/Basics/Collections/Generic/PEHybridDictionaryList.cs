using System;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.Basics.CommonAttributes;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// A list that automatically creates a dictionary if it stores many items to speed up search operations.
    /// 
    /// The purpose is to get the quick insertion/deletion of lists combined with the fast lookup of dictionaries.
    /// 
    /// This class is a hybrid between a list and a dictionary. Elements can only be inserted
    /// at the end of list to minimize shifting operations and hence runtime overhead. Internally,
    /// each instance contains a list and optionally a dictionary. In case of large session lists it
    /// can be observed that most runtime is spent in contains operations. Typically, there are more contains operations
    /// than insert and delete operations. For this reason and because of the shifting operations that are needed for
    /// inserting or deleting elements in lists, we decided to create a dictionary in addition to the list upon
    /// building the session list. This way the contains operation can use the fast hashtable lookup.
    /// The add and delete operation in the list are still in O(n), in the dictionary in O(1). So overall all operations
    /// are in O(n) as before. However, observations in performance measurements show a clear speed-up.
    /// </summary>
    [DebuggerTypeProxy(typeof(CollectionDebugView<>))]
    [DebuggerDisplay("Count = {Count}")]
    [Serializable()]
    internal class PEHybridDictionaryList<T> : IList<T>
    {
        /// <summary>
        /// Creates a new empty PEHybridList.
        /// </summary>
        public PEHybridDictionaryList()
        {
            m_List = new PEList<T>();
        }

        /// <summary>
        /// Creates a new empty PEHybridList with some initial capacity for storing items.
        /// </summary>
        /// <param name="capacity">Initial capacity.</param>
        public PEHybridDictionaryList(int capacity)
        {
            m_List = new PEList<T>(capacity);
        }

        /// <summary>
        /// Creates a new PEHybridList that is prefilled with the given source items.
        /// </summary>
        /// <param name="source">Source to prefill the hybrid list with.</param>
        [DebuggerNonUserCode]
        public PEHybridDictionaryList(IEnumerable<T> source)
        {
            m_List = new PEList<T>(source);
        }

        /// <summary>
        /// Indexes into the underlying list with the given index.
        /// </summary>
        /// <param name="index">Index to retrieve item from underlying list.</param>
        /// <returns>Returns item from underlying list.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If index is invalid.</exception>
        T IList<T>.this[int index]
        {
            get
            {
                return m_List[index];
            }

            set
            {
                // The old item has to be read before it is overwritten so that its count in the
                // dictionary can be decremented.
                T item = m_List[index];

                // Removal is counted before the new value is added; if the removal drops the list
                // below the threshold, the dictionary is discarded and the add does nothing.
                OnItemRemoved(item);

                m_List[index] = value;

                OnItemAdded(value);
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the underlying list is read-only.
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the list.
        /// </summary>
        /// <param name="item">Determines index of this item.</param>
        /// <returns>Returns the index or -1 in case the item was not found.</returns>
        int IList<T>.IndexOf(T item)
        {
            // The dictionary is built lazily by lookups, not by adds, so a list that only grows
            // and is never searched never pays for it.
            TryBuildDictionary();

            // First check whether item is part of the underlying dictionary (if exists).
            // If it is not, return -1 right away.
            // Otherwise, if it is part of the underlying dictionary, fetch its index in the
            // underlying list.
            int counter;
            // A dictionary miss proves absence in O(1); a hit still needs the linear scan below to
            // find the position.
            if ((m_ContainedItems != null) && !m_ContainedItems.TryGetValue(item, out counter))
            {
                return -1;
            }

            // Either no underlying dictionary or it was determined that the item is part of the list.

            // Do NOT use the dictionary to determine the index because the dictionary might contain
            // duplicate entries (dictionary holds count for each element).
            return m_List.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the underlying list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the list.</param>
        /// <exception cref="ArgumentOutOfRangeException">If index is invalid.</exception>
        void IList<T>.Insert(int index, T item)
        {
            m_List.Insert(index, item);

            OnItemAdded(item);
        }

        /// <summary>
        /// Removes the item at the specified position from the underlying list.
        /// </summary>
        /// <param name="index">The zero-based index of the item to be removed.</param>
        /// <exception cref="ArgumentOutOfRangeException">If index is invalid.</exception>
        void IList<T>.RemoveAt(int index)
        {
            // The item is fetched before removal because the count update needs the value, not the
            // index.
            T item = m_List[index];

            m_List.RemoveAt(index);

            OnItemRemoved(item);
        }

        /// <summary>
        /// Adds item for storing it to the end of the underlying list.
        /// </summary>
        /// <param name="item">Item to add to the END of the underlying list</param>
        void ICollection<T>.Add(T item)
        {
            m_List.Add(item);

            OnItemAdded(item);
        }

        /// <summary>
        /// Clear all the items from the underlying list.
        /// </summary>
        void ICollection<T>.Clear()
        {
            // Remove all the existing items in one go, will not release any capacity.
            m_List.Clear();

            // Discard whole hash set, dictionary is no longer needed since content is empty.
            m_ContainedItems = null;
        }

        /// <summary>
        /// Determines whether the underlying list contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the underlying list.</param>
        /// <returns>True if item is found in the underlying list; otherwise, false.</returns>
        bool ICollection<T>.Contains(T item)
        {
            // Once the list has at least s_HashSetThreshold items, the lookup counts are built
            // here and then kept up to date by every add and remove.
            TryBuildDictionary();

            // return dictionary lookup or, in case threshold is not yet reached, view lookup.
            if (m_ContainedItems != null)
            {
                int
                    counter;

                return m_ContainedItems.TryGetValue(item, out counter);
            }

            return m_List.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the underlying list to an array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index at which the copying process should start.</param>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            m_List.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the underlying list.
        /// </summary>
        int ICollection<T>.Count
        {
            get
            {
                return this.Count;
            }
        }

        /// <summary>
        /// Removes value from the underlying list.
        /// </summary>
        /// <param name="item">Value to remove.</param>
        /// <returns>True if value was actually removed; false otherwise.</returns>
        bool ICollection<T>.Remove(T item)
        {
            // OnItemRemoved runs even when nothing was removed; this is harmless only if the item
            // has no entry in the dictionary, which holds when the list does not contain it.
            bool result = m_List.Remove(item);

            OnItemRemoved(item);

            return result;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the underlying list.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the underlying list.</returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        /// <summary>
        /// Changes the threshold for every instance, because the field is static; instances that
        /// already hold a dictionary keep it until a removal rechecks the size.
        /// </summary>
        [TestingOnly]
        internal static void SetHashTableThreshold(int threshold)
        {
            s_HashSetThreshold = threshold;
        }

        /// <summary>
        /// Adds item to hash set if it isn't there yet. If the item is already in the hash set,
        /// its count is incremented.
        /// </summary>
        /// <param name="item">Item to add to the hash set.</param>
        private void OnItemAdded(T item)
        {
            // Add item to set only if the latter exists,
            // otherwise hold up till the underlying list has enough items.
            if (m_ContainedItems != null)
            {
                int
                    counter;

                // increment count if item is already in hash set
                if (m_ContainedItems.TryGetValue(item, out counter))
                {
                    // The value is a count of equal items in the list, so removing one duplicate
                    // does not make the item look absent.
                    m_ContainedItems[item] = counter + 1;
                }
                else
                {
                    m_ContainedItems.Add(item, 1);
                }
            }
        }

        /// <summary>
        /// Removes item from underlying hash set, after decreasing its count.
        /// </summary>
        /// <param name="item">Item to remove from hash set.</param>
        private void OnItemRemoved(T item)
        {
            // If hash set has been created, decrease its count.
            // If count hits 0, remove item from the underlying hash set.
            if (m_ContainedItems != null)
            {
                int
                    counter;

                if (m_ContainedItems.TryGetValue(item, out counter))
                {
                    counter--;

                    if (counter == 0)
                    {
                        // The key is dropped at zero so that TryGetValue in Contains and IndexOf
                        // reports absence.
                        m_ContainedItems.Remove(item);
                    }
                    else
                    {
                        // Update counter
                        m_ContainedItems[item] = counter;
                    }
                }

                // (Over)write all the caches to make sure to discard cache needlessly hold in case of small
                // underlying lists
                TryDiscardDictionary();
            }
        }

        /// <summary>
        /// If it has not been build up and the list has become large enough,
        /// create the dictionary.
        /// </summary>
        private void TryBuildDictionary()
        {
            if (m_ContainedItems == null
                && m_List.Count >= s_HashSetThreshold)
            // enough items to justify caching
            {
                // The counts are rebuilt from the whole list, because adds that happened without a
                // dictionary were not tracked.
                m_ContainedItems = new PEDictionary<T, int>();

                foreach (T item in m_List)
                {
                    OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// Discard the dictionary in case the list has become small again because it
        /// doesn't pay to have it.
        /// </summary>
        private void TryDiscardDictionary()
        {
            if (m_ContainedItems != null
                && m_List.Count < s_HashSetThreshold) // back to small list, discard hash set
            {
                // After this the counts are stale; TryBuildDictionary has to rebuild them from
                // scratch rather than reuse them.
                m_ContainedItems = null;
            }
        }

        private readonly PEList<T> m_List;
        private PEDictionary<T, int> m_ContainedItems; // dictionary holder to speed up queries against underlying list.
        /// <summary>
        /// Lists with fewer than 11 items are searched linearly. The same limit is used to build
        /// the dictionary and to discard it, so a list that hovers around it may rebuild the
        /// dictionary repeatedly.
        /// </summary>
        private static int s_HashSetThreshold = 11;
    }
}
