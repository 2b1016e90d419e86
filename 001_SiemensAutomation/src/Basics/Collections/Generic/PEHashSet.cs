using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Represents a set of values.
    /// </summary>
    /// <remarks>Interface is similar to .NET's HashSet class. Implementation is not reentrant, hence
    /// thread-safe only for concurrent reading access.</remarks>
    /// <typeparam name="T">The type of the elements in the hash set.</typeparam>
    [PublicUse]
    public class PEHashSet<T> : ICollection<T>
    {
        /// <summary>
        /// Get the equality comparer that is used to determine equality of keys for the HashSet.
        /// </summary>
        public IEqualityComparer<T> Comparer
        {
            get { return m_PeDictionary.Comparer; }
        }

        /// <summary>
        /// Initializes a new instance of the PEHashSet class.
        /// </summary>
        public PEHashSet()
            : this(0, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PEHashSet class that uses a specified equality comparer for the set type.
        /// </summary>
        /// <param name="comparer">The comparer to use when comparing values in the set, or null to use the default comparer for the set type.</param>
        public PEHashSet(IEqualityComparer<T> comparer)
            : this(0, comparer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PEHashSet class that is empty but has reserved space for next the number
        /// of elements given.
        /// </summary>
        /// <param name="capacity">The lower limit of the number of elements that the hash set can initially store.</param>
        public PEHashSet(int capacity)
            : this(capacity, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PEHashSet class that uses a specified equality comparer for the set type
        /// and is empty but has reserved space for the number of elements given.
        /// </summary>
        /// <param name="capacity">The lower limit of the number of elements that the hash set can initially store.</param>
        /// <param name="comparer">The comparer to use when comparing values in the set, or null to use the default comparer for the set type.</param>
        public PEHashSet(int capacity, IEqualityComparer<T> comparer)
        {
            // The set is a dictionary whose keys are the elements; the bool value carries no
            // meaning and is always true.
            m_PeDictionary = new PEDictionary<T, bool>(capacity, comparer);
        }

        /// <summary>
        /// Tries to add the specified value to the hash set.
        /// </summary>
        /// <param name="item">The value to add to the hash set.</param>
        /// <returns>True if the specified value was added to the hash set; false if it was already in the hash set.</returns>
        public bool Add(T item)
        {
            // Checked first so that adding an existing element reports false instead of reaching
            // the dictionary's Add with a duplicate key.
            if (m_PeDictionary.ContainsKey(item))
            {
                return false;
            }

            m_PeDictionary.Add(item, true);
            return true;
        }

        /// <summary>
        /// ICollection&lt;T&gt;.Add has no result, so whether the element was new is dropped here.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        /// <summary>
        /// Removes all items from the hash set.
        /// </summary>
        public void Clear()
        {
            m_PeDictionary.Clear();
        }

        /// <summary>
        /// Determines whether the hash set contains the specified element.
        /// </summary>
        /// <param name="item">The value to look for in the hash set.</param>
        /// <returns>True if the specified value is in the hash set; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return m_PeDictionary.ContainsKey(item);
        }

        /// <summary>
        /// Copies the hash set values to an array, starting at the specified array index.
        /// </summary>
        /// <param name="array">The array that is the destination of the values copied from the hash set.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="ArgumentNullException">If array is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If arrayIndex is less than zero.</exception>
        /// <exception cref="ArgumentException">If arrayIndex is equal to or greater than the length of the array
        /// or the number of elements in the source HashSet is greater than the available space from arrayIndex to
        /// the end of the destination array.</exception>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copies only the keys, so the argument checks are those of the key collection's
            // CopyTo.
            m_PeDictionary.Keys.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the specified element from the hash set.
        /// </summary>
        /// <param name="item">The value to remove from the hash set.</param>
        /// <returns>True if the element is successfully found and removed; otherwise, false. This method returns false
        /// if item is not found in the hash set.</returns>
        public bool Remove(T item)
        {
            return m_PeDictionary.Remove(item);
        }

        /// <summary>
        /// Gets the number of elements that are contained in the hash set.
        /// </summary>
        public int Count
        {
            get { return m_PeDictionary.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the hash set is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the hash set.
        /// </summary>
        /// <returns>An enumerator that iterates through the hash set.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates keys only; the non-generic enumerator below yields the same elements.
            return m_PeDictionary.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Yields the same keys that the generic enumerator returns.
            return GetEnumerator();
        }

        private readonly PEDictionary<T, bool> m_PeDictionary;
    }
}
