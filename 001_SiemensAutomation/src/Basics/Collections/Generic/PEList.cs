using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.CommonAttributes;


namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Represents a strongly typed list of objects that can be accessed by index. 
    /// Provides methods to search, sort and manipulate lists. Especially for large lists, it is efficiently increasing capacity on demand.
    /// </summary>
    /// <typeparam name="T"/>
    [DebuggerTypeProxy(typeof(CollectionDebugView<>))]
    [DebuggerDisplay("Count = {Count}")]
    [PublicUse]
    [Serializable]
    public class PEList<T> : IList<T>, IList
    {
        const ushort m_DefaultCapacity = 0;
        static readonly ushort s_MaxPageSize = CalculateMaxPageSize();
        static readonly ushort s_DefaultPageSize = CalculateDefaultPageSize();

        #region Constructors
        /// <summary>
        /// Creates an instance with a capacity of zero.
        /// </summary>
        public PEList()
        {
        }

        /// <summary>
        /// Creates an instance, insert all items of the given enumeration.
        /// </summary>
        /// <param name="collection"></param>
        /// <exception cref="ArgumentNullException">Collection must not be null</exception>
        [DebuggerNonUserCode]
        public PEList(IEnumerable<T> collection)
        {
            // Validated before any allocation, so a null argument leaves no partially built list.
            if (collection == null) throw new ArgumentNullException("collection");
            var iCol = collection as ICollection<T>;
            if (iCol != null)
            {
                if (iCol.Count > 0)
                {
                    // Capacity is set once from the known count, so the adds below never regrow.
                    Capacity = iCol.Count;
                    //replace the enumerator hiding behinde foreach in order to get better profiling results
                    using (var iter = iCol.GetEnumerator())
                    {
                        while (iter.MoveNext())
                        {
                            Add(iter.Current);
                        }
                    }
                }
            }
            else
            {
                //replace the enumerator hiding behinde foreach in order to get better profiling results
                using (var iter = collection.GetEnumerator())
                {
                    while (iter.MoveNext())
                    {
                        Add(iter.Current);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an instance with the given capacity.
        /// </summary>
        /// <param name="capacity"></param>
        /// <exception cref="ArgumentOutOfRangeException">Capacity out of range</exception>
        public PEList(int capacity)
        {
            // Negative capacities are rejected here. The Capacity setter itself only checks
            // against Count.
            if (capacity < 0) throw new ArgumentOutOfRangeException("capacity");
            Capacity = capacity;
        }

        #endregion

        /// <summary>
        /// Bumped on every change and compared by the enumerator.
        /// </summary>
        ushort m_Version = 0;
        ushort m_CurrentPageSize = 0;
        int m_Count = 0;
        /// <summary>
        /// Item count per page. null means single-page mode, with all items in m_SinglePage. Filled
        /// pages always come first, followed only by unallocated ones.
        /// </summary>
        ushort[] m_Counts = null;
        T[] m_SinglePage = null;
        T[][] m_Items = null;
        int m_Capacity;

        /// <summary>
        /// Returns the capacity, meaning the number of items this list can hold.
        /// </summary>
        /// <value>The capacity</value>
        public int Capacity
        {
            get
            {
                return m_Capacity;
            }

            // Setting the capacity decides the storage mode. A capacity that fits in one page
            // keeps m_Counts null and uses m_SinglePage. Otherwise it switches to the paged
            // layout, where m_Counts is non-null. Most methods branch on m_Counts == null for this
            // reason.
            set
            {
                // Shrinking below Count would drop items, so it is rejected before any state
                // changes.
                if (value < m_Count)
                {
                    throw new ArgumentOutOfRangeException("value", "Capacity can not be set to a value smaller than the current count");
                }

                m_Capacity = value;
                if (value > 0)
                {
                    int neededPages = CalculateAndSetPageSize(value);
                    // First allocation only. If no storage exists yet there is nothing to move, so
                    // the arrays are created directly. Otherwise SetCapacity repacks the existing
                    // items.
                    if (m_SinglePage == null && m_Items == null)
                    {
                        if (neededPages == 1)
                        {
                            m_SinglePage = new T[value];
                        }
                        else
                        {
                            m_Items = new T[neededPages][];
                            m_Counts = new ushort[neededPages];
                        }
                    }
                    else
                    {
                        SetCapacity(neededPages);
                    }
                }
                else
                {
                    // A capacity of 0 releases the paged structure. RecalculateCapacity then
                    // derives the capacity from whatever single page remains.
                    m_Items = null;
                    m_Counts = null;
                }
                // Recomputes from the actual layout, so Capacity may differ from the value just
                // requested.
                RecalculateCapacity();
            }
        }

        /// <summary>
        /// Returns the number of items the list currently contains.
        /// </summary>
        /// <value>Number of items</value>
        public int Count
        {
            get
            {
                return m_Count;
            }
        }

        /// <summary>
        /// Returns the item at the given zero bases index.
        /// </summary>
        /// <param name="index">Index to item</param>
        /// <returns>The item</returns>
        /// <exception cref="ArgumentOutOfRangeException">If index is out of bounds</exception>
        public T this[int index]
        {
            get
            {
                // The uint cast turns negative indexes into large values, so one comparison covers
                // both bounds.
                if ((uint)index >= (uint)m_Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                if (m_Counts == null)
                {
                    return m_SinglePage[index];
                }
                // Walks the pages subtracting each item count until the index falls inside a page.
                // For example, with counts {3,4}, index 5 ends on page 1 at offset 5 - 3 = 2. This
                // is linear in the number of pages, not constant time.
                for (int i = 0; i < m_Items.Length; i++)
                {
                    index -= m_Counts[i];
                    if (index < 0)
                    {
                        return m_Items[i][index + m_Counts[i]];
                    }
                }
                // Only reachable if the page counts sum to less than m_Count.
                throw new InvalidOperationException("PEList could not retrieve item for the given index at the current state");
            }
            set
            {
                if ((uint)index >= (uint)m_Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                if (m_Counts == null)
                {
                    m_SinglePage[index] = value;
                    return;
                }
                else
                {
                    for (int i = 0; i < m_Items.Length; i++)
                    {
                        index -= m_Counts[i];
                        if (index < 0)
                        {
                            m_Items[i][index + m_Counts[i]] = value;
                            return;
                        }
                    }
                }
                ++m_Version;
            }
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="item">Item to add</param>
        public void Add(T item)
        {
            // Growth happens only on an exactly full list. EnsureCapacity may switch to paged
            // mode, so m_Counts is read afterwards.
            if (m_Count == Capacity)
            {
                EnsureCapacity(m_Count + 1);
            }

            if (m_Counts == null)
            {
                m_SinglePage[m_Count] = item;
            }
            else
            {
                int pageIndex = GetLastPageToAdd();

                // Pages reserved by SetCapacity may still be unallocated. They are created on
                // first use at the current page size.
                if (m_Items[pageIndex] == null)
                {
                    //create page
                    m_Items[pageIndex] = new T[m_CurrentPageSize];
                }
                m_Items[pageIndex][m_Counts[pageIndex]] = item;
                m_Counts[pageIndex]++;
            }

            m_Count++;
            ++m_Version;
        }

        /// <summary>
        /// Add all items of the given collection to the list.
        /// </summary>
        /// <param name="collection"></param>
        public void AddRange(IEnumerable<T> collection)
        {
            InsertRange(m_Count, collection);
        }

        /// <summary>
        /// Returns a read only list  of the items.
        /// </summary>
        /// <returns>A read only list</returns>
        public ReadOnlyCollection<T> AsReadOnly()
        {
            return new ReadOnlyCollection<T>(this);
        }

        /// <summary>
        /// BinarySearch, performing a search on all items of the list.
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <returns>The index of the item if found</returns>
        public int BinarySearch(T item)
        {
            // A null comparer means Comparer<T>.Default. The list is assumed to be sorted by the
            // same comparer.
            return BinarySearch(0, m_Count, item, null);
        }

        /// <summary>
        /// BinarySearch, performing a search on all items of the list.
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <param name="comparer">The comparer implementation to be used</param>
        /// <returns>The index of the item if found</returns>
        public int BinarySearch(T item, IComparer<T> comparer)
        {
            return BinarySearch(0, m_Count, item, comparer);
        }

        /// <summary>
        /// Binary search
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="item"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException">If index or count are out of bounds</exception>
        /// <exception cref="ArgumentException">Given parameters invalid</exception>
        public int BinarySearch(int index, int count, T item, IComparer<T> comparer)
        {
            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }
            // Written as a subtraction so that index + count cannot overflow int.
            if (m_Count - index < count)
            {
                throw new ArgumentException("search parameters would look behind the existing items", "index");
            }

            if (m_Count == 0)
            {
                return -1;
            }

            if (comparer == null)
            {
                comparer = Comparer<T>.Default;
            }

            if (m_Counts == null)
            {
                return (PEList<T>.InternalBinarySearch(m_SinglePage, index, count, item, comparer));
            }

            // The search runs in three ways, depending on how many pages the range touches. The
            // two-page and multi-page searches first locate the page by comparing against each
            // page's first item, then search inside that one page.
            int lowPage = GetPageForIndex(index);
            int highPage = GetPageForIndex(index + count - 1);
            int numberPages = highPage - lowPage + 1;

            if (numberPages == 1)
            {
                return BinarySearchSinglePage(index, count, comparer, item, lowPage);
            }
            else if (numberPages == 2)
            {
                return BinarySearchTwoPages(index, count, comparer, item, highPage, lowPage);
            }
            return BinarySearchMultiplePages(index, count, comparer, item, highPage, lowPage);
        }

        /// <summary>
        /// Clear the list.
        /// </summary>
        public void Clear()
        {
            // Only the used slots of the single page are cleared, which releases references. In
            // paged mode the page arrays themselves are dropped, so capacity afterwards counts
            // those slots as unallocated pages.
            if (m_Counts == null && m_SinglePage != null)
            {
                Array.Clear(m_SinglePage, 0, m_Count);
            }
            else if (m_Items != null)
            {
                Array.Clear(m_Items, 0, m_Items.Length);
                Array.Clear(m_Counts, 0, m_Counts.Length);
            }

            ++m_Version;
            m_Count = 0;
            RecalculateCapacity();
        }

        /// <summary>
        /// Determines if the given item is included in the list.
        /// </summary>
        /// <param name="item">Item to search</param>
        /// <returns>True if found, otherwise false</returns>
        public bool Contains(T item)
        {
            var defaultComparer = EqualityComparer<T>.Default;
            if (m_Counts == null)
            {
                for (var i = 0; i < m_Count; ++i)
                {
                    if (defaultComparer.Equals(m_SinglePage[i], item))
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_Items.Length; i++)
                {
                    // Pages behind the first empty page hold no items, so the search can stop
                    // there.
                    if (m_Counts[i] == 0)
                    {
                        return false;
                    }
                    for (int j = 0; j < m_Counts[i]; j++)
                    {
                        if (defaultComparer.Equals(m_Items[i][j], item))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Converts the list to another list. 
        /// </summary>
        /// <typeparam name="TOutput"/>
        /// <param name="converter">Conversion method</param>
        /// <returns>Converted list</returns>
        /// <exception cref="ArgumentNullException">Converter must not be null</exception>
        public PEList<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
        {
            if (converter == null) throw new ArgumentNullException("converter");
            // The output is pre-sized to Count, so conversion never regrows it.
            var output = new PEList<TOutput>(m_Count);
            if (m_Counts == null)
            {
                for (int i = 0; i < m_Count; i++)
                {
                    output.Add(converter(m_SinglePage[i]));
                }
            }
            else
            {
                for (var i = 0; i < m_Items.Length; i++)
                {
                    if (m_Counts[i] == 0)
                    {
                        break;
                    }
                    for (var j = 0; j < m_Counts[i]; j++)
                    {
                        output.Add(converter(m_Items[i][j]));
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Copies all item to the given array.
        /// </summary>
        /// <param name="array">The array to copy to</param>
        public void CopyTo(T[] array)
        {
            CopyTo(array, 0);
        }

        /// <summary>
        /// Copies all item to the given array at the specified index.
        /// </summary>
        /// <param name="array">The array to copy to</param>
        /// <param name="arrayIndex">The index to start at</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // An empty list returns before any argument checks, so even a null array is accepted
            // when Count is 0.
            if (m_Count == 0)
            {
                return;
            }

            if (array == null)
            {
                throw new ArgumentNullException("array", "array must not be null");
            }

            if (array.GetLowerBound(0) != 0)
            {
                throw new ArgumentException("Lower bound has to be 0", "array");
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Multi dimensional arrays are not supported", "array");
            }

            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            // Written as a subtraction so arrayIndex + Count cannot overflow.
            if (array.Length - arrayIndex < m_Count)
            {
                throw new ArgumentException("Invalid index/count/array length", "array");
            }

            if (m_Counts == null)
            {
                Array.Copy(m_SinglePage, 0, array, arrayIndex, m_Count);
            }
            else
            {
                int index = arrayIndex;

                for (int i = 0; i < m_Items.Length; i++)
                {
                    if (m_Counts[i] == 0)
                    {
                        break;
                    }
                    if (m_Counts[i] > 0)
                    {
                        Array.Copy(m_Items[i], 0, array, index, m_Counts[i]);
                        index += m_Counts[i];
                    }
                }
            }
        }

        /// <summary>
        /// Copy the given number of items starting with index to the given array starting with arrayIndex.
        /// </summary>
        /// <param name="index">Index of first item</param>
        /// <param name="array">The array to copy to</param>
        /// <param name="arrayIndex">The array index to start at</param>
        /// <param name="count">The number of items</param>
        /// <exception cref="ArgumentNullException">Array must not be null</exception>
        /// <exception cref="ArgumentException">Lower bound of array must be 0</exception>
        /// <exception cref="ArgumentException">Array must be single dimensional</exception>
        /// <exception cref="ArgumentException">Search parameters can not exceed the count of the list</exception>
        public void CopyTo(int index, T[] array, int arrayIndex, int count)
        {
            if (m_Count == 0)
            {
                return;
            }

            if (array == null)
            {
                throw new ArgumentNullException("array", "array must not be null");
            }

            if (array.GetLowerBound(0) != 0)
            {
                throw new ArgumentException("Lower bound has to be 0", "array");
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Multi dimensional arrays are not supported", "array");
            }

            // Written as a subtraction to avoid overflow of index + count.
            if (m_Count - index < count)
            {
                throw new ArgumentException("search parameters would look behind the existing items", "index");
            }

            if (m_Counts == null)
            {
                Array.Copy(m_SinglePage, index, array, arrayIndex, count);
            }
            else
            {
                int pageIndex = GetPageForIndex(index);
                int inPageIndex = GetPagedIndex(index);
                int arrIndex = arrayIndex;
                while (count > 0)
                {
                    // Copies at most the rest of the current page. inPageIndex is non-zero only
                    // for the first page.
                    int single = Math.Min(m_Counts[pageIndex] - inPageIndex, count);
                    Array.Copy(m_Items[pageIndex], inPageIndex, array, arrIndex, single);
                    inPageIndex = 0;
                    arrIndex += single;
                    count -= single;
                    ++pageIndex;
                    // Skips empty pages so the next copy starts on a page that holds items.
                    for (; (pageIndex < m_Items.Length) && (m_Counts[pageIndex] == 0); ++pageIndex)
                    {
                        ;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if any item matches the condition given by the predicate or not.
        /// </summary>
        /// <param name="match">The predicate to be used for comparison</param>
        /// <returns>True, if item found which matches, otherwise false</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public bool Exists(Predicate<T> match)
        {
            return (FindIndex(match) != -1);
        }

        /// <summary>
        /// Searches for the first item matching the given predicate and returns it. 
        /// </summary>
        /// <param name="match">Predicate to search for</param>
        /// <returns>First item matching</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public T Find(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            if (m_Counts == null)
            {
                for (var i = 0; i < m_Count; ++i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        return m_SinglePage[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_Items.Length; ++i)
                {
                    for (int j = 0; j < m_Counts[i]; j++)
                    {
                        if (match(m_Items[i][j]))
                        {
                            return m_Items[i][j];
                        }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Searches for all items matching the given predicate, returning all of them as the result list.
        /// </summary>
        /// <param name="match">The predicate to search for</param>
        /// <returns>List with all items matching predicate</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public PEList<T> FindAll(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            var list = new PEList<T>();
            if (m_Counts == null)
            {
                for (var i = 0; i < m_Count; ++i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        list.Add(m_SinglePage[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_Items.Length; ++i)
                {
                    if (m_Counts[i] == 0)
                    {
                        break;
                    }

                    for (int j = 0; j < m_Counts[i]; j++)
                    {
                        if (match(m_Items[i][j]))
                        {
                            list.Add(m_Items[i][j]);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Find the index of the first item matching the predicate.
        /// </summary>
        /// <param name="match">The predicate to search for</param>
        /// <returns>The index of the first item matching</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public int FindIndex(Predicate<T> match)
        {
            return FindIndex(0, m_Count, match);
        }

        /// <summary>
        /// Find the index of the first item matching the predicate starting at the given index.
        /// </summary>
        /// <param name="startIndex">The index to start search at</param>
        /// <param name="match">The predicate to search for</param>
        /// <returns>The index of the first item matching</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public int FindIndex(int startIndex, Predicate<T> match)
        {
            // The count is taken as everything from startIndex to the end.
            return FindIndex(startIndex, m_Count - startIndex, match);
        }

        /// <summary>
        /// Determines the index of the first item matching the predicate 
        /// starting at the given index and including the given count of items.
        /// </summary>
        /// <param name="startIndex">The index to start search at</param>
        /// <param name="count">The number of items to include</param>
        /// <param name="match">The predicate to search for</param>
        /// <returns>The index of the first item matching</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Search parameter out of bounds</exception>
        public int FindIndex(int startIndex, int count, Predicate<T> match)
        {
            if (startIndex > m_Count)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            // startIndex > Count - count is the overflow-free form of startIndex + count > Count.
            if (count < 0 || startIndex > (m_Count - count))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            if (m_Count == 0)
            {
                return -1;
            }

            if (m_Counts == null)
            {
                for (var i = startIndex; i < startIndex + count; ++i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        return i;
                    }
                }
            }
            else
            {
                int pageIndex = GetPageForIndex(startIndex);
                int inPageIndex = GetPagedIndex(startIndex);
                while (count > 0)
                {
                    if (m_Counts[pageIndex] == 0)
                    {
                        break;
                    }
                    for (int i = inPageIndex; i < m_Counts[pageIndex]; i++)
                    {
                        if (match(m_Items[pageIndex][i]))
                        {
                            // Converts the page and offset back to an absolute index by adding the
                            // item counts of all earlier pages.
                            int index = 0;
                            for (int j = 0; j < pageIndex; j++)
                            {
                                index += m_Counts[j];
                            }
                            return index + i;
                        }
                        // count limits the number of items examined, not the index, so it is
                        // decremented per item across pages.
                        if (--count == 0)
                        {
                            break;
                        }
                    }
                    inPageIndex = 0;
                    pageIndex++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches for the first item matching the given predicate starting from last index to first index.
        /// </summary>
        /// <param name="match">The predicate to be used for comparison</param>
        /// <returns>First item matching predicate</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public T FindLast(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            if (m_Counts == null)
            {
                for (var i = m_Count - 1; i >= 0; --i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        return m_SinglePage[i];
                    }
                }
            }
            else
            {
                int index = FindLastIndex(match);
                if (index != -1)
                {
                    for (int i = 0; i < m_Items.Length; ++i)
                    {
                        index -= m_Counts[i];
                        if (index < 0)
                        {
                            return m_Items[i][index + m_Counts[i]];
                        }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Searches for the index of the first item matching the given predicate starting from last index to first index.
        /// </summary>
        /// <param name="match">The predicate to be used for comparison</param>
        /// <returns>The index of the first item matching the predicate</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public int FindLastIndex(Predicate<T> match)
        {
            var count = m_Count;
            // Searches backwards from the last item over all items. An empty list passes -1 and 0,
            // which the overload accepts.
            return FindLastIndex(count - 1, count, match);
        }

        /// <summary>
        /// Searches for the index of the first item matching the given predicate starting from startindex to first index.
        /// </summary>
        /// <param name="startIndex">The first index</param>
        /// <param name="match">The predicate to be used for comparison</param>
        /// <returns>The index of the first item matching the predicate</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public int FindLastIndex(int startIndex, Predicate<T> match)
        {
            if (startIndex >= Int32.MaxValue) //m_Count is < Int32.MaxValue the following function call would not be valid
            {
                return -1; 
            }

            return (FindLastIndex(startIndex, startIndex + 1, match));
        }

        /// <summary>
        /// Searches for the index of the first item matching the given predicate starting from startindex to last index and including maximum count items.
        /// </summary>
        /// <param name="startIndex">The first index</param>
        /// <param name="count">The max number of items to search</param>
        /// <param name="match">The predicate to be used for comparison</param>
        /// <returns>The index of the first item matching the predicate</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Search paramaeters exceeding list bounds</exception>
        public int FindLastIndex(int startIndex, int count, Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            var last = m_Count;
            if (last == 0)
            {
                // An empty list only accepts startIndex -1, the value produced by the
                // parameterless overload.
                if (startIndex != -1)
                {
                    throw new ArgumentOutOfRangeException("startIndex");
                }
            }
            else if (startIndex >= last)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            // The backwards range is startIndex - count + 1 .. startIndex, and it must not go
            // below 0.
            if (count < 0 || startIndex - count + 1 < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (m_Counts == null)
            {
                for (var i = startIndex; i > startIndex - count; --i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        return i;
                    }
                }
            }
            else
            {
                int pageIndex = GetPageForIndex(startIndex);
                int inPageIndex = GetPagedIndex(startIndex);
                while (count > 0)
                {
                    if (match(m_Items[pageIndex][inPageIndex]))
                    {
                        return startIndex;
                    }
                    count--;
                    --inPageIndex;
                    --startIndex;
                    if (inPageIndex < 0 && count > 0)
                    {
                        // Steps back to the previous page's last item, skipping any pages whose
                        // count is 0.
                        do
                        {
                            --pageIndex;
                            inPageIndex = m_Counts[pageIndex] - 1;
                        } while (inPageIndex < 0);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Perform an action for each item of the list.
        /// </summary>
        /// <param name="action">Action to be called for each item of the list</param>
        /// <exception cref="ArgumentNullException">Action must not be null</exception>
        public void ForEach(Action<T> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (m_Counts == null)
            {
                for (var i = 0; i < m_Count; ++i)
                {
                    action(m_SinglePage[i]);
                }
            }
            else
            {
                for (int pageIndex = 0; pageIndex < m_Items.Length; ++pageIndex)
                {
                    if (m_Counts[pageIndex] == 0)
                    {
                        break;
                    }
                    for (int inPageIndex = 0; inPageIndex < m_Counts[pageIndex]; ++inPageIndex)
                    {
                        action(m_Items[pageIndex][inPageIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a enumerator for iterating over the list.
        /// </summary>
        /// <returns>The enumerator</returns>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Retrieve all items of the given range into a new list.
        /// </summary>
        /// <param name="index">Start index</param>
        /// <param name="count">The number of items to retrieve</param>
        /// <returns>List with all items</returns>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters out of bounds</exception>
        /// <exception cref="ArgumentException">Search parameters exceed list bounds</exception>
        public PEList<T> GetRange(int index, int count)
        {
            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }
            if (m_Count - index < count)
            {
                throw new ArgumentException("given index and count exceed the existing item count", "index");
            }

            // The result is pre-sized to count, so it is filled without regrowing.
            PEList<T> result = new PEList<T>(count);
            if (m_Count == 0)
            {
                return result;
            }

            if (m_Counts == null)
            {
                for (int i = index; i < index + count; ++i)
                {
                    result.Add(m_SinglePage[i]);
                }
            }
            else
            {
                int firstPage = GetPageForIndex(index);
                int firstIndex = GetPagedIndex(index);
                int lastPage = GetPageForIndex(index + count - 1);
                for (int i = firstPage; i <= lastPage; i++)
                {
                    for (int j = (i == firstPage) ? firstIndex : 0; j < m_Counts[i]; j++)
                    {
                        result.Add(m_Items[i][j]);
                        // count limits the number of items copied, so the walk stops mid-page once
                        // count reaches 0.
                        if (--count == 0)
                        {
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Determines the index if the given item.
        /// </summary>
        /// <param name="item">Item to search for</param>
        /// <returns>The index of the item found, otherwise -1</returns>
        public int IndexOf(T item)
        {
            return IndexOf(item, 0);
        }

        /// <summary>
        /// Determines the index if the given item. Includes the index as start index for search.
        /// </summary>
        /// <param name="item">Item to search for</param>
        /// <param name="index">Start index</param>
        /// <returns>The index of the item found, otherwise -1</returns>
        public int IndexOf(T item, int index)
        {
            return IndexOf(item, index, m_Count - index);
        }

        /// <summary>
        /// Determines the index if the given item. Includes the index as start index and the count for the number of items to search for.
        /// </summary>
        /// <param name="item">Item to search for</param>
        /// <param name="index">Start index</param>
        /// <param name="count">Number of items</param>
        /// <returns>The index of the item found, otherwise -1</returns>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters out of bounds</exception>
        public int IndexOf(T item, int index, int count)
        {
            var size = m_Count;
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // index > size - count is the overflow-free form of index + count > size.
            if (count < 0 || index > (size - count))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count == 0)
            {
                return -1;
            }

            if (m_Counts == null)
            {
                // A null item is compared with == null, because calling Equals on it would throw.
                // For non-null items, the item's own Equals is called with each element.
                if (item == null)
                {
                    for (var i = index; i < (index + count); ++i)
                    {
                        if (m_SinglePage[i] == null)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    for (var i = index; i < (index + count); ++i)
                    {
                        if (item.Equals(m_SinglePage[i]))
                        {
                            return i;
                        }
                    }
                }
            }
            else
            {
                int firstPage = GetPageForIndex(index);
                int lastPage = GetPageForIndex(index + count - 1);
                int firstIndex = GetPagedIndex(index);
                if (item == null)
                {
                    for (int i = firstPage; i <= lastPage; i++)
                    {
                        if (m_Counts[i] == 0)
                        {
                            break;
                        }
                        while (firstIndex < m_Counts[i])
                        {
                            if (m_Items[i][firstIndex] == null)
                            {
                                // Converts the in-page offset to an absolute index by adding all
                                // earlier page counts to firstIndex.
                                for (int j = 0; j < i; j++)
                                {
                                    firstIndex += m_Counts[j];
                                }
                                return firstIndex;
                            }
                            firstIndex++;
                        }
                        // Only the first page starts at the in-page offset. Later pages start at
                        // 0.
                        firstIndex = 0;
                    }
                }
                else
                {
                    for (int i = firstPage; i <= lastPage; i++)
                    {
                        if (m_Counts[i] == 0)
                        {
                            break;
                        }
                        while (firstIndex < m_Counts[i])
                        {
                            if (item.Equals(m_Items[i][firstIndex]))
                            {
                                for (int j = 0; j < i; j++)
                                {
                                    firstIndex += m_Counts[j];
                                }
                                return firstIndex;
                            }
                            firstIndex++;
                        }
                        firstIndex = 0;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts an item at the given index.
        /// </summary>
        /// <param name="index">Index to insert item at</param>
        /// <param name="item">Item to insert</param>
        /// <exception cref="ArgumentOutOfRangeException">Index out of bounds</exception>
        public void Insert(int index, T item)
        {
            // Insert at index == Count is allowed and means append.
            if (index < 0 || index > m_Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            // Capacity is ensured first. This may switch the list from single-page to paged mode,
            // so the m_Counts check below must come after it.
            if (m_Count == Capacity)
            {
                EnsureCapacity(m_Count + 1);
            }

            if (m_Counts == null)
            {
                // The single page is never allowed to grow past s_MaxPageSize items.
                if (m_Count < s_MaxPageSize) //SinglePage must not exceed s_MaxPageSize
                {
                    if (index == m_Count)
                    {
                        m_SinglePage[index] = item;
                    }
                    else
                    {
                        Array.Copy(m_SinglePage, 0, m_SinglePage, 0, index);
                        Array.Copy(m_SinglePage, index, m_SinglePage, index + 1, m_Count - index);
                        m_SinglePage[index] = item;
                    }
                }
            }
            else
            {
                int pageIndex = 0;
                int inPageIndex = 0;

                if (index < m_Count)
                {
                    pageIndex = GetPageForIndex(index);
                    inPageIndex = GetPagedIndex(index);

                    if (m_Items[pageIndex] == null)
                    {
                        //create page
                        m_Items[pageIndex] = new T[m_CurrentPageSize];
                    }

                    // Capacity adjustment when the target page is not the last filled page.
                    if (pageIndex < m_Items.Length - 1 && m_Counts[pageIndex + 1] > 0)
                    {
                        m_Capacity += 1;
                    }

                    //Read number of items in current page
                    var countInPage = m_Counts[pageIndex];

                    // Three cases, in order of cost. If the page array has a free slot, the tail
                    // is shifted. If the page is full but below the maximum page size, it grows by
                    // one element. Otherwise the page is split in two.
                    if (countInPage < m_Items[pageIndex].Length)
                    {
                        //simple case, insert into existing page
                        Array.Copy(m_Items[pageIndex], inPageIndex, m_Items[pageIndex], inPageIndex + 1, countInPage - inPageIndex);
                        m_Counts[pageIndex]++;
                    }
                    else if (countInPage < s_MaxPageSize)
                    {
                        //resize page
                        var anotherArray = new T[countInPage + 1];

                        //copy first part 
                        Array.Copy(m_Items[pageIndex], 0, anotherArray, 0, inPageIndex);

                        //insert new item and copy end part 
                        Array.Copy(m_Items[pageIndex], inPageIndex, anotherArray, inPageIndex + 1, countInPage - inPageIndex);

                        //assign resized array to page (ushort) and adjust number of elements by 1
                        m_Items[pageIndex] = anotherArray;
                        m_Counts[pageIndex]++;
                    }
                    else
                    {
                        // Split case. The items from inPageIndex onward move to a new page
                        // inserted right after pageIndex. The original page keeps its head plus
                        // the new item. For example, a page holding 9559 items with an insert at
                        // offset 100 keeps 101 items, and the new page gets 9459.
                        var anotherPageTwo = new T[countInPage - inPageIndex];
                        Array.Copy(m_Items[pageIndex], inPageIndex, anotherPageTwo, 0, countInPage - inPageIndex);

                        T[][] anArrayToCopyItemsInto = new T[m_Items.Length + 1][];

                        int ic = 0;
                        for (int i = 0; i < anArrayToCopyItemsInto.Length; ++i)
                        {
                            if (i == pageIndex + 1)
                                anArrayToCopyItemsInto[i] = anotherPageTwo;
                            else
                                anArrayToCopyItemsInto[i] = m_Items[ic++];
                        }

                        //Clear the last part of the list.
                        Array.Clear(anArrayToCopyItemsInto[pageIndex], inPageIndex, anArrayToCopyItemsInto[pageIndex].Length - inPageIndex);

                        //set new array to points for pages
                        m_Items = anArrayToCopyItemsInto;

                        // Set before the counts array is rebuilt, so the copy below carries the
                        // reduced count into its slot pageIndex.
                        m_Counts[pageIndex] = (ushort)(inPageIndex + 1);

                        ushort[] anArrayToCopyCountInto = new ushort[m_Counts.Length + 1];
                        //Copy all elements that are up to pageIndex 
                        Array.Copy(m_Counts, 0, anArrayToCopyCountInto, 0, pageIndex + 1);
                        Array.Copy(m_Counts, pageIndex + 1, anArrayToCopyCountInto, pageIndex + 2, m_Counts.Length - pageIndex - 1);
                        anArrayToCopyCountInto[pageIndex + 1] = (ushort)(countInPage - inPageIndex);
                        m_Counts = anArrayToCopyCountInto;
                    }
                    // Written after all three cases, because the split case replaces m_Items and
                    // only then is the slot free.
                    m_Items[pageIndex][inPageIndex] = item;
                }
                else
                {
                    //append to the end of the list.

                    pageIndex = GetLastPageToAdd();
                    if (m_Items[pageIndex] == null)
                    {
                        //create page
                        m_Items[pageIndex] = new T[m_CurrentPageSize];
                    }
                    // Append path. The post-increment writes into the current last slot and grows
                    // the page count in one step.
                    m_Items[pageIndex][m_Counts[pageIndex]++] = item;
                }
            }
            ++m_Count;
            ++m_Version;
        }

        /// <summary>
        /// Inserts all elements of the given collection starting with index.
        /// </summary>
        /// <param name="index">Start index</param>
        /// <param name="collection">Collection of elements to insert</param>
        /// <exception cref="ArgumentNullException">Collection must not be null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters out of bounds</exception>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            // Validation happens before any state changes, so a failed call leaves the list as it
            // was.
            if (null == collection)
            {
                throw new ArgumentNullException("collection");
            }
            // The uint cast makes a negative index huge, so a single comparison rejects both
            // negative and too-large values. Index == Count is allowed and appends.
            if ((uint)index > m_Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var iCol = collection as ICollection<T>;
            if (iCol != null)
            {
                var count = iCol.Count;
                if (count > 0)
                {
                    // Inserting the list into itself cannot enumerate while inserting: the
                    // enumerator would throw on the version change and would also see its own new
                    // items. Both paths therefore work from the current layout instead of an
                    // enumerator.
                    if (ReferenceEquals(this, iCol)) //we are enumerating over the same list. Hence, we have to copy the elements first
                    {
                        if (index < m_Count)
                        {
                            InsertRangeFromThis(count, index, iCol);
                        }
                        else
                        {
                            AppendRangeFromThis(count);
                        }
                    }
                    else
                    {
                        // Capacity for the whole collection is reserved up front, so the inserts
                        // below do not regrow step by step.
                        EnsureCapacity(m_Count + count);
                        //replace the enumerator hiding behinde foreach in order to get better profiling results
                        using (IEnumerator<T> ie = collection.GetEnumerator())
                        {
                            while (ie.MoveNext())
                            {
                                // index is advanced after each insert, which keeps the inserted
                                // items in the collection's order.
                                Insert(index++, ie.Current);
                            }
                        }
                    }
                }
            }
            else
            {
                //replace the enumerator hiding behinde foreach in order to get better profiling results
                using (IEnumerator<T> ie = collection.GetEnumerator())
                {
                    while (ie.MoveNext())
                    {
                        Insert(index++, ie.Current);
                    }
                }
            }
            // Also covers the case of an empty collection, where nothing was inserted but the
            // version still changes.
            ++m_Version;
        }

        /// <summary>
        /// Find the index of the last item matching the given parameter
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <returns>The items index found, otherwise -1</returns>
        public int LastIndexOf(T item)
        {
            int index = m_Count;
            // An empty list passes -1 and 0 here. The overload returns -1 for an empty list before
            // checking them.
            return (this.LastIndexOf(item, index - 1, index));
        }

        /// <summary>
        /// Find the index of the last item matching the given parameter
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <param name="index">Start index</param>
        /// <returns>The items index found, otherwise -1</returns>
        public int LastIndexOf(T item, int index)
        {
            if (index >= m_Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return (LastIndexOf(item, index, index + 1));
        }

        /// <summary>
        /// Find the index of the last item matching the given parameter
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <param name="index">Start index</param>
        /// <param name="count">Maximum number of items to search</param>
        /// <returns>The items index found, otherwise -1</returns>
        public int LastIndexOf(T item, int index, int count)
        {
            var size = m_Count;
            if (size == 0)
            {
                return -1;
            }

            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }

            // count > index + 1 would reach before index 0 when searching backwards.
            if (index >= size || count > (index + 1))
            {
                throw new ArgumentOutOfRangeException(index >= size ? "index" : "count");
            }

            if (m_Counts == null)
            {
                if (item == null)
                {
                    for (var i = index; i > (index - count); --i)
                    {
                        if (m_SinglePage[i] == null)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    for (var i = index; i > (index - count); --i)
                    {
                        if (item.Equals(m_SinglePage[i]))
                        {
                            return i;
                        }
                    }
                }
            }
            else
            {
                if (item == null)
                {
                    for (int i = index; i > (index - count); i--)
                    {
                        // Each step maps the index through the pages again, so this loop costs
                        // items times pages.
                        int pageIndex = GetPageForIndex(i);

                        if ((m_Counts[pageIndex] != 0) && m_Items[pageIndex][GetPagedIndex(i)] == null)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    for (int i = index; i > (index - count); i--)
                    {
                        int pageIndex = GetPageForIndex(i);

                        if ((m_Counts[pageIndex] != 0) && item.Equals(m_Items[pageIndex][GetPagedIndex(i)]))
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Remove the first item that matches the given parameter.
        /// </summary>
        /// <param name="item">Item to remove</param>
        /// <returns>True, if found and removed, otherwise false</returns>
        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove the item at the given index.
        /// </summary>
        /// <param name="index">Index of item to remove</param>
        /// <exception cref="ArgumentOutOfRangeException">Index out of bounds</exception>
        public void RemoveAt(int index)
        {
            if ((uint)index >= (uint)m_Count)
            {
                throw new ArgumentOutOfRangeException("index", "index was too large");
            }

            // Single-page removal: the tail shifts down by one and the freed last slot is reset to
            // default(T) so it holds no reference.
            if (m_Counts == null)
            {
                //single list case
                m_Count--;
                if (index < m_Count)
                {
                    Array.Copy(m_SinglePage, index + 1, m_SinglePage, index, m_Count - index);
                }
                m_SinglePage[m_Count] = default(T);
                ++m_Version;
            }
            else
            {
                var pageIndex = GetPageForIndex(index);
                //shift all elements after the removed one by one
                if (index < m_Count)
                {
                    var inPageIndex = GetPagedIndex(index);
                    // Only the page holding the item is shifted, because later pages keep their
                    // own counts.
                    Array.Copy(m_Items[pageIndex], inPageIndex + 1, m_Items[pageIndex], inPageIndex, m_Counts[pageIndex] - inPageIndex - 1);
                }

                m_Counts[pageIndex]--;
                m_Items[pageIndex][m_Counts[pageIndex]] = default(T);
                --m_Count;
                ++m_Version;

                //hold the number of existing items as low as possible
                //do not hold pages with counter == 0 hence do not hold obsolete pages
                if (m_Counts[pageIndex] == 0)
                {
                    RemoveObsoletePages();
                }
                else
                {
                    RecalculateCapacity();
                }

            }
        }

        /// <summary>
        /// Remove all items matching the given predicate.
        /// </summary>
        /// <param name="match">Predicate to be used for comparison</param>
        /// <returns>The number of removed items</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public int RemoveAll(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            var resultCount = 0;
            if (m_Counts == null)
            {
                // Iterates from the end, so removing an item only shifts elements that were
                // already examined.
                for (int i = m_Count - 1; i >= 0; --i)
                {
                    if (match(m_SinglePage[i]))
                    {
                        if (i + 1 <= m_Count - 1)
                        {
                            // The shift runs to the end of the array, not only to m_Count. The
                            // cleared slots behind the items just move down.
                            Array.Copy(m_SinglePage, i + 1, m_SinglePage, i, m_SinglePage.Length - i - 1);
                        }

                        // The slot vacated at the end of the remaining items is reset. resultCount
                        // holds how many were already removed before this one.
                        m_SinglePage[m_Count - resultCount - 1] = default(T);
                        resultCount++;
                    }
                }
            }
            else
            {
                for (int i = m_Items.Length - 1; i >= 0; --i)
                {
                    for (int j = m_Counts[i] - 1; j >= 0; --j)
                    {
                        if (match(m_Items[i][j]))
                        {
                            if (j + 1 <= m_Counts[i] - 1)
                            {
                                Array.Copy(m_Items[i], j + 1, m_Items[i], j, m_Counts[i] - j - 1);
                            }

                            m_Items[i][m_Counts[i] - 1] = default(T);
                            m_Counts[i]--;
                            resultCount++;
                        }
                    }
                }
                // Pages emptied by the removal are dropped, keeping the rule that only unallocated
                // pages follow filled ones.
                RemoveObsoletePages();
            }
            ++m_Version;
            // Count is adjusted after the scan, because the single-page loop needs the original
            // count as its bound.
            m_Count -= resultCount;
            return resultCount;
        }

        /// <summary>
        /// Removes a number of items starting with the given index.
        /// </summary>
        /// <param name="index">Start index</param>
        /// <param name="count">The number of items to remove</param>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters exceed list size</exception>
        /// <exception cref="ArgumentException">Search parameters exceed list size</exception>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }
            if (m_Count - index < count)
            {
                throw new ArgumentException("given parameter is invalid", "index");
            }

            if (count == 0)
            {
                return;
            }

            if (m_Counts == null)
            {
                // The count is reduced first, so m_Count - index below is the number of items
                // behind the removed range.
                m_Count -= count;
                if (index < m_Count)
                {
                    Array.Copy(m_SinglePage, index + count, m_SinglePage, index, m_Count - index);
                }
                // Frees the now-unused slots behind the items so they hold no references.
                Array.Clear(m_SinglePage, m_Count, count);
            }
            else
            {
                m_Count -= count;
                int pageIndex = GetPageForIndex(index);
                int lastPage = GetPageForIndex(index + count - 1);
                while (count > 0)
                {
                    int removed = 0;
                    // index itself never moves. After a page is cut at index, the same absolute
                    // index maps to the start of the next page. For example, with counts {5,5},
                    // removing index 3, count 4: page 0 drops 2 items and becomes {3,5}, then
                    // index 3 maps to offset 0 of page 1, where 2 more are removed.
                    int inPageIndex = GetPagedIndex(index);

                    // On the last affected page the items after the range shift down. Earlier
                    // pages just lose their tail from inPageIndex.
                    if (pageIndex == lastPage)
                    {
                        //shift rest of page down
                        Array.Copy(m_Items[pageIndex], inPageIndex + count, m_Items[pageIndex], inPageIndex, m_Counts[pageIndex] - inPageIndex - count);
                        m_Counts[pageIndex] -= (ushort)count;
                        //clear the rest of the page
                        Array.Clear(m_Items[pageIndex], m_Counts[pageIndex], count);
                        removed += count;
                    }
                    else
                    {
                        Array.Clear(m_Items[pageIndex], inPageIndex, m_Counts[pageIndex] - inPageIndex);
                        //set count
                        removed += m_Counts[pageIndex] - inPageIndex;
                        m_Counts[pageIndex] = (ushort)inPageIndex;
                        pageIndex++;
                    }
                    count -= removed;
                }
                RemoveObsoletePages();
            }
            ++m_Version;
        }

        /// <summary>
        /// Reverse the complete list.
        /// </summary>
        public void Reverse()
        {
            Reverse(0, m_Count);
        }

        /// <summary>
        /// Reverses a portion of the list, starting with the given index and number of elements.
        /// </summary>
        /// <param name="index">Start index</param>
        /// <param name="count">Number of elements</param>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters exceed list size</exception>
        /// <exception cref="ArgumentException">Search parameters exceed list size</exception>
        public void Reverse(int index, int count)
        {
            if (m_Count == 0)
            {
                return;
            }

            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }
            if (m_Count - index < count)
            {
                throw new ArgumentException("given parameters are invalid", "index");
            }

            if (m_Counts == null)
            {
                Array.Reverse(m_SinglePage, index, count);
            }
            else
            {
                int idx = index;
                int endIndex = index + count - 1;
                // Each pass swaps one pair from the outside inwards until the middle is reached.
                // For an odd count the middle item stays in place.
                while (idx < index + count/2)
                {
                    bool firstPageFound = false;
                    bool secondPageFound = false;
                    bool thirdPageFound = false;
                    bool fourthPageFound = false;
                    // Both positions are located by a full walk over the pages for every pair.
                    // firstPage and secondPage become page numbers. firstPageIndex and
                    // secondPageIndex become offsets. Each value has its own found flag, so the
                    // walk stops only when all four are resolved.
                    int firstPage = idx;
                    int firstPageIndex = idx;
                    int secondPage = endIndex;
                    int secondPageIndex = endIndex;
                    int numPageFound = 0;
                    for (int j = 0; j < m_Items.Length; ++j)
                    {
                        int itemCount = m_Counts[j];
                        if (!firstPageFound)
                        {
                            firstPage -= itemCount;
                        }
                        if (!secondPageFound)
                        {
                            firstPageIndex -= itemCount;
                        }
                        if (!thirdPageFound)
                        {
                            secondPage -= itemCount;
                        }
                        if (!fourthPageFound)
                        {
                            secondPageIndex -= itemCount;
                        }
                        if (firstPage < 0)
                        {
                            firstPage = j;
                            firstPageFound = true;
                            ++numPageFound;
                        }
                        if (secondPage < 0)
                        {
                            secondPage = j;
                            thirdPageFound = true;
                            ++numPageFound;
                        }
                        if (firstPageIndex < 0)
                        {
                            firstPageIndex += itemCount;
                            secondPageFound = true;
                            ++numPageFound;
                        }
                        if (secondPageIndex < 0)
                        {
                            secondPageIndex += itemCount;
                            fourthPageFound = true;
                            ++numPageFound;
                        }
                        if (numPageFound == 4)
                        {
                            break;
                        }
                    }
                    T item = m_Items[firstPage][firstPageIndex];
                    m_Items[firstPage][firstPageIndex] = m_Items[secondPage][secondPageIndex];
                    m_Items[secondPage][secondPageIndex] = item;
                    idx++;
                    endIndex--;
                }
            }
        }

        /// <summary>
        /// Implements a quick sort algorithm with the default element comparer.
        /// Sorts the entire list.
        /// </summary>
        public void Sort()
        {
            Sort(0,m_Count,null);
        }

        /// <summary>
        /// Implements a quick sort algorithm with the given comparer.
        /// Sorts the entire list.
        /// </summary>
        /// <param name="comparer">Element comparer</param>
        public void Sort(IComparer<T> comparer)
        {
            Sort(0, m_Count, comparer);
        }

        /// <summary>
        /// Implements a quick sort algorithm with the given comparer.
        /// Sorts the entire list.
        /// </summary>
        /// <param name="comparison">Delegate to a method performing compare of objects</param>
        /// <exception cref="ArgumentNullException">Comparison must not be null</exception>
        public void Sort(Comparison<T> comparison)
        {
            if (comparison == null)
            {
                throw new ArgumentNullException("comparison");
            }
            if (m_Count > 1)
            {
                if (m_Counts == null)
                {
                    // Single-page sort is delegated to Array.Sort with the comparison wrapped as
                    // an IComparer<T>.
                    Array.Sort<T>(m_SinglePage, 0, m_Count, new PEListComparer(comparison));
                }
                else
                {
                    // The cursors cover absolute index 0 to Count - 1 over the paged storage.
                    var left = new QuickSortIterator(m_Items, m_Counts);
                    var right = left;
                    right.AdvanceForward(m_Count - 1);

                    PEList<T>.QuickSort(left, right, new PEListComparer(comparison));
                }
            }
        }

        /// <summary>
        /// Sort a portion of the list, starting from index for count number of items.
        /// Using the given comparer.
        /// </summary>
        /// <param name="index">Start index</param>
        /// <param name="count">Number of items</param>
        /// <param name="comparer">Comparer to be used</param>
        /// <exception cref="ArgumentOutOfRangeException">Search parameters exceed list bounds</exception>
        /// <exception cref="ArgumentException">Search parameters exceed list bounds</exception>
        public void Sort(int index, int count, IComparer<T> comparer)
        {
            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            }
            if (m_Count - index < count)
            {
                throw new ArgumentException("given parameters are invalid", "index");
            }

            if (m_Count > 1)
            {
                if (comparer == null)
                {
                    comparer = Comparer<T>.Default;
                }
                if (m_Counts == null)
                {
                    Array.Sort<T>(m_SinglePage, index, count, comparer);
                }
                else
                {
                    // The left cursor moves to index first, and the right cursor is copied from
                    // it, so the right cursor advances only count - 1 more items.
                    var left = new QuickSortIterator(m_Items, m_Counts);
                    left.AdvanceForward(index);
                    var right = left;
                    right.AdvanceForward(count - 1);
                    PEList<T>.QuickSort(left, right, comparer);
                }
            }
        }

        /// <summary>
        /// Returns all items as an array of elements.
        /// </summary>
        /// <returns>Array of all elements</returns>
        public T[] ToArray()
        {
            var result = new T[m_Count];
            if (m_Count == 0)
            {
                return result;
            }

            if (m_Counts == null)
            {
                Array.Copy(m_SinglePage, 0, result, 0, m_Count);
            }
            else
            {
                int index = 0;
                for (int i = 0; i < m_Items.Length; i++)
                {
                    int count = m_Counts[i];
                    if (count > 0)
                    {
                        Array.Copy(m_Items[i], 0, result, index, count);
                        index += count;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the capacity to the actual number of elements.
        /// </summary>
        public void TrimExcess()
        {
            var size = 0;//Capacity to be taken for pages
            if (m_Counts == null)
            {
                if (m_SinglePage != null)
                {
                    size = m_SinglePage.Length;
                }
            }
            else
            {
                for (int i = 0; i < m_Items.Length; ++i)
                {
                    if (m_Items[i] == null)
                    {
                        break;
                    }
                    size += m_Items[i].Length;
                }
            }
            // Storage is trimmed only when less than 90% of it is in use, to avoid reallocating
            // for little gain. For example, with 1000 slots, 899 items trims and 900 items does
            // not.
            int threshold = (int)(size * 0.9);
            if (m_Count < threshold)
            {
                if (m_Counts == null)
                {
                    T[] removeArray = new T[m_Count];
                    Array.Copy(m_SinglePage, removeArray, m_Count);
                    m_SinglePage = removeArray;
                }
                else
                {
                    int numOfItems = 0;
                    for (int i = 0; i < m_Items.Length; i++)
                    {
                        if (m_Items[i] == null)
                        {
                            break;
                        }
                        // Each partial page is shrunk to its exact item count. Later appends start
                        // a new page once the current one is full.
                        if (m_Counts[i] < m_Items[i].Length)
                        {
                            T[] removeArray = new T[m_Counts[i]];
                            Array.Copy(m_Items[i], removeArray, m_Counts[i]);
                            m_Items[i] = removeArray;
                        }
                        numOfItems++;
                    }
                    // Unallocated trailing page slots are removed from the page array.
                    if (numOfItems < m_Items.Length)
                    {
                        var ArrayTwo = new T[numOfItems][];
                        Array.Copy(m_Items, 0, ArrayTwo, 0, numOfItems);
                        m_Items = ArrayTwo;
                    }
                }
                m_Capacity = m_Count;
            }
        }

        /// <summary>
        /// Returns true if the predicate matches all items of the list, otherwise false.
        /// </summary>
        /// <param name="match">Predicate to test all elements</param>
        /// <returns>True, if all elements of the list match, otherwise false</returns>
        /// <exception cref="ArgumentNullException">Match must not be null</exception>
        public bool TrueForAll(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }
            if (m_Counts == null)
            {
                for (var i = 0; i < m_Count; ++i)
                {
                    if (!match(m_SinglePage[i]))
                    {
                        return false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_Items.Length; ++i)
                {
                    for (int j = 0; j < m_Counts[i]; j++)
                    {
                        if (!match(m_Items[i][j]))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The largest page length whose element storage stays under roughly 85,000 bytes, so each
        /// page stays out of the large object heap. Reference types count as one pointer. For
        /// example, on a 64-bit process 84983 / 8 = 10622 items.
        /// </summary>
        static ushort CalculateMaxPageSize()
        {
            Type itemType = typeof(T);
            int itemSize = IntPtr.Size;//4 \Architectur 32Bit 8 \Architectur 64 Bit
            if (itemType.IsValueType)
            {
                itemSize = PECollectionsHelper.SizeOf(itemType);
            }

            // The result is cast to ushort, which matches the ushort page counts in m_Counts. An
            // item size of 1 would give 84983, which still fits below 65535.
            return (ushort)(84983 / itemSize);
        }

        /// <summary>
        /// Pages are normally created at 90% of the maximum. This leaves room for Insert to grow a
        /// page one item at a time before it has to split. For example, on a 64-bit process with
        /// reference types, 10622 * 0.9 gives 9559.
        /// </summary>
        static ushort CalculateDefaultPageSize()
        {
            return (ushort)(PEList<T>.CalculateMaxPageSize() * 0.9);
        }

        #region Page Calculation

        /// <summary>
        /// Maps an index to a page by page array lengths, not item counts, and is used only for
        /// inserting a range from the list itself. An index exactly at a page's end maps to the
        /// next page. For example, with lengths {4,4}, index 4 gives page 1.
        /// </summary>
        int GetPageForInsert(int index)
        {
            if (m_Counts == null)
            {
                return 0;
            }

            for (var i = 0; i < m_Items.Length; ++i)
            {
                if (m_Items[i] != null)
                {
                    index -= m_Items[i].Length;
                    if (index < 0)
                    {
                        return i;
                    }
                    else if (index == 0)
                    {
                        return i + 1;
                    }
                }
            }
            throw new InvalidOperationException("PEList is unablee to recalculate the index to the paging index");
        }

        /// <summary>
        /// Maps an absolute index to its page by subtracting each page's item count. With counts
        /// {3,4}, index 5 gives 5 - 3 = 2, then 2 - 4 &lt; 0, so page 1. Indexes at or beyond Count
        /// throw, because no page absorbs them.
        /// </summary>
        int GetPageForIndex(int index)
        {
            if (m_Counts == null)
            {
                return 0;
            }
            ushort[] counts = m_Counts;
            for (var i = 0; i < m_Items.Length; ++i)
            {
                index -= counts[i];
                if (index < 0)
                {
                    return i;
                }
            }
            throw new InvalidOperationException("PEList is unablee to recalculate the index to the paging index");
        }

        /// <summary>
        /// Calculate the page index for the next index to be added.
        /// </summary>
        /// <returns></returns>
        int GetLastPageToAdd()
        {
            // Finds where Add writes next. The scan goes backwards to the last page with items. If
            // that page is full, the slot lies in the following page, which may not be allocated
            // yet. With no items at all it returns page 0.
            if (m_Counts == null)
            {
                return 0;
            }

            for (int i = m_Items.Length - 1; i >= 0; --i)
            {
                if (m_Counts[i] > 0 && m_Counts[i] != 0)
                {
                    if (m_Counts[i] < m_Items[i].Length)
                    {
                        return i;
                    }
                    else
                    {
                        return i + 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Calculates the zero based paging index for the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        int GetPagedIndex(int index)
        {
            if (m_Counts == null)
            {
                return index;
            }
            for (int i = 0; i < m_Items.Length; ++i)
            {
                index -= m_Counts[i];
                if (index < 0)
                {
                    return index + m_Counts[i];
                }
                else if (index == 0)
                {
                    return index;
                }
            }
            throw new InvalidOperationException("PEList is unable to recalculate the index to the paging index");
        }

        #endregion
        #region Capacity

        /// <summary>
        /// Picks the page size for a requested capacity and returns how many pages that capacity
        /// needs. The page size only ever grows (Math.Max), so existing full pages stay valid. For
        /// value 5000: Pager gives 1024 (32*1024 &gt; 5000), the value stays 1024 after both
        /// Math.Min steps, and pages = (4999 / 1024) + 1 = 5. For value 10 the page size becomes 10
        /// and one page is needed.
        /// </summary>
        int CalculateAndSetPageSize(int value)
        {
            var pageSize = Math.Min(Pager.GetNextPageSize(value), s_DefaultPageSize);
            pageSize = Math.Min(value, pageSize);
            m_CurrentPageSize = (ushort)Math.Max(m_CurrentPageSize, pageSize);
            // Ceiling division written without floating point. For example, value 2048 with page
            // size 1024 gives (2047 / 1024) + 1 = 2 pages, not 3.
            int pageCount = (((value - 1) / ((int)m_CurrentPageSize)) + 1);
            return pageCount;
        }

        /// <summary>
        /// Rebuilds the storage for newPageCount pages of m_CurrentPageSize, keeping item order.
        /// When going from one page to several, the old single page becomes page 0 as is, without
        /// copying, and its item count moves into newCounts[0].
        /// </summary>
        void SetCapacity(int newPageCount)
        {
            ushort[] newCounts = null;
            if (newPageCount == 1)
            {
                if (m_Count > 0)
                {
                    var oldPage = this.m_SinglePage;
                    this.m_SinglePage = new T[m_Capacity];
                    oldPage.CopyTo(m_SinglePage, 0);
                }
                else
                {
                    this.m_SinglePage = new T[m_Capacity];
                }
            }
            else
            {
                var localReference = new T[newPageCount][];
                bool copyPages = true;
                if (newPageCount > 1)
                {
                    newCounts = new ushort[newPageCount];
                    if (this.m_SinglePage != null)
                    {
                        localReference[0] = this.m_SinglePage;
                        newCounts[0] = (ushort)m_Count;
                        this.m_SinglePage = null;
                        copyPages = false;
                    }
                }
                if (copyPages)
                {
                    // When the page array grows, pages already at least a full page size are
                    // reused by reference. Partial pages are packed into fresh arrays, with offset
                    // tracking the fill position in the target page.
                    bool growing = m_Items.Length < newPageCount;
                    ushort offset = 0;
                    int index = 0;
                    for (int i = 0; i < m_Items.Length; i++)
                    {
                        if (m_Items[i] != null)
                        {
                            ushort itemCount = 0;
                            if (m_Counts == null)
                            {
                                itemCount = (ushort)m_Count;
                            }
                            else
                            {
                                itemCount = m_Counts[i];
                            }
                            if (growing && (itemCount >= m_CurrentPageSize))
                            {
                                if (localReference[index] != null)
                                {
                                    index++;
                                }
                                localReference[index] = m_Items[i];
                                if (newPageCount > 1)
                                {
                                    if (m_Counts == null)
                                    {
                                        newCounts[index] = (ushort)m_Count;
                                    }
                                    else
                                    {
                                        newCounts[index] = m_Counts[i];
                                    }
                                }
                            }
                            else
                            {
                                if (localReference[index] == null)
                                {
                                    localReference[index] = new T[m_CurrentPageSize];
                                }
                                // The source page holds more than the target page has room for.
                                // The target is filled to exactly m_CurrentPageSize, and the
                                // remainder continues in the following target page or pages.
                                if ((offset + itemCount) > m_CurrentPageSize)
                                {
                                    itemCount = (ushort)(m_CurrentPageSize - offset);
                                    Array.Copy(m_Items[i], 0, localReference[index], (offset + m_CurrentPageSize) % m_CurrentPageSize, itemCount);
                                    if (newPageCount > 1)
                                    {
                                        newCounts[index] += itemCount;
                                    }
                                    offset = 0;
                                    index++;
                                    itemCount = (ushort)(m_Counts[i] - itemCount);
                                    if (itemCount <= 0)
                                    {
                                        continue;
                                    }
                                    // The remainder alone exceeds one page, so it is cut into
                                    // page-size chunks, one new page each, until less than a page
                                    // is left.
                                    if (itemCount > m_CurrentPageSize)
                                    {
                                        ushort chunk = m_CurrentPageSize;
                                        while (chunk > 0)
                                        {
                                            localReference[index] = new T[m_CurrentPageSize];
                                            Array.Copy(m_Items[i], m_Counts[i] - itemCount, localReference[index], offset, chunk);
                                            newCounts[index] = chunk;
                                            if (itemCount < m_CurrentPageSize)
                                            {
                                                break;
                                            }
                                            index++;
                                            itemCount -= m_CurrentPageSize;
                                            chunk = Math.Min(itemCount, m_CurrentPageSize);
                                        }
                                        offset = chunk;
                                        continue;
                                    }
                                    localReference[index] = new T[m_CurrentPageSize];
                                    Array.Copy(m_Items[i], m_Counts[i] - itemCount, localReference[index], offset, itemCount);
                                    if (newPageCount > 1)
                                    {
                                        newCounts[index] += itemCount;
                                    }
                                    offset += itemCount;
                                    continue;
                                }
                                Array.Copy(m_Items[i], 0, localReference[index], (offset + m_CurrentPageSize) % m_CurrentPageSize, itemCount);
                                if (newPageCount > 1)
                                {
                                    newCounts[index] += itemCount;
                                }
                            }
                            offset += itemCount;
                            // The target page is full, so the next source items start at offset 0
                            // of the next target page.
                            if (offset >= m_CurrentPageSize)
                            {
                                offset = 0;
                                index++;
                            }
                        }
                    }
                }
                this.m_Items = localReference;
                this.m_Counts = newCounts;
            }
        }

        #endregion

        #region RemoveObsoletePages

        /// <summary>
        /// Remove pages that have zero items but valid page reference.
        /// </summary>
        void RemoveObsoletePages()
        {
            // Many loops stop at the first page whose count is 0. Allocated pages with a zero
            // count are therefore removed here, so that only unallocated pages can sit behind the
            // filled ones.
            if (m_Counts == null)
            {
                return;
            }

            int index = m_Items.Length - 1;
            var listHoldObsoleteIndex = new ushort[m_Items.Length];
            int obsoleteIndexCounter = 0;
            while (index >= 0)
            {
                // Only allocated but empty pages are dropped. Unallocated (null) trailing pages
                // are kept as reserved capacity.
                if (m_Items[index] != null && m_Counts[index] == 0)
                {
                    obsoleteIndexCounter += 1;
                    listHoldObsoleteIndex[index] = 1;
                }
                index--;
            }

            if (obsoleteIndexCounter > 0)
            {
                // When every page is empty, the paged layout is abandoned entirely. m_Counts
                // becomes null and the list behaves as single-page mode again.
                if (obsoleteIndexCounter == m_Items.Length)
                {
                    m_Items = null;
                    m_Counts = null;
                }
                else
                {

                    var validItems = new T[((int)m_Items.Length) - obsoleteIndexCounter][];
                    var validCount = new ushort[m_Items.Length - obsoleteIndexCounter];
                    index = m_Items.Length - 1;
                    while (index >= 0)
                    {
                        if (listHoldObsoleteIndex[index] == 0)
                        {
                            // The subtraction walks backwards while obsoleteIndexCounter still
                            // counts the dropped pages at or before this index. For pages A,
                            // B(empty), C: C goes to slot 2 - 1 = 1, then the counter falls to 0
                            // at B, and A goes to slot 0.
                            validItems[index - obsoleteIndexCounter] = m_Items[index];
                            validCount[index - obsoleteIndexCounter] = m_Counts[index];
                        }
                        else
                        {
                            obsoleteIndexCounter--;
                        }
                        index--;
                    }
                    m_Items = validItems;
                    m_Counts = validCount;
                }
            }
            RecalculateCapacity();
        }

        #endregion
        #region Ensure CapacityChecks

        /// <summary>
        /// Grows by doubling, but never adds more than one default page at a time. Very large lists
        /// therefore grow in page-sized steps instead of reallocating huge amounts. For example,
        /// capacity 4 becomes 8, while capacity 20000 becomes 20000 + 9559 on a 64-bit process with
        /// reference types. A capacity of 0 jumps straight to min.
        /// </summary>
        void EnsureCapacity(int min)
        {
            int capacity = this.Capacity;
            if (capacity < min)
            {
                int newCap = (capacity == 0) ? 0 : (capacity * 2);
                int difference = newCap - capacity;
                if (difference > s_DefaultPageSize)
                {
                    newCap = capacity + s_DefaultPageSize;
                }
                // Ensures a bulk request such as InsertRange is met in one step even when doubling
                // would fall short.
                if (newCap < min)
                {
                    newCap = min;
                }

                Capacity = newCap;
            }
        }

        /// <summary>
        /// Capacity is derived from the layout, not stored separately. Scanning from the last page,
        /// unallocated pages count as a full page size. The last allocated page counts its whole
        /// array length. Every page before it counts only its items, because items are never
        /// appended into earlier pages. For example, with page size 1024 and pages {full 1024, 6 of
        /// 1024, null, null}, the capacity is 1024 + 1024 + 1024 + 1024 = 4096.
        /// </summary>
        void RecalculateCapacity()
        {
            /* Recalculate list capacity. Follow this Idea
             * Known : | * |Page 6 | 0 | 0 
             *         
             *-> Move backward with pageSize until we have full page know |Pagesize| Pagesize | 6
             */
            if (m_Counts == null)
            {
                // In single-page mode the capacity is simply the array length, or 0 before any
                // storage exists.
                m_Capacity = (m_SinglePage == null) ? 0 : m_SinglePage.Length;
                return;
            }
            int counter = 0;
            int itemCount = 0;
            for (int i = m_Items.Length - 1; i >= 0; --i)
            {
                if (m_Items[i] == null)
                {
                    counter += m_CurrentPageSize;
                }
                else if (itemCount == 0)
                {
                    itemCount += m_Counts[i];
                    counter += m_Items[i].Length;
                }
                else
                {
                    counter += m_Counts[i];
                }
            }
            m_Capacity = counter;
        }
        #endregion

        #region QuickSort

        /// <summary>
        /// A cursor over the paged storage that tracks page, offset in page and absolute index
        /// together. It is a struct, so "var right = left" makes an independent cursor. Moving one
        /// never moves the other, and QuickSort relies on that.
        /// </summary>
        private struct QuickSortIterator
        {
            private readonly T[][] m_Items;
            private readonly ushort[] m_Counts;
            private int m_PageIndex;
            private int m_InPageIndex;
            private int m_ThroughIndex;

            public QuickSortIterator(T[][] items, ushort[] counts)
            {
                m_Items = items;
                m_Counts = counts;
                m_PageIndex = 0;
                m_InPageIndex = 0;
                m_ThroughIndex = 0;
            }

            public int Index
            {
                get
                {
                    return m_ThroughIndex;
                }
            }

            public T GetValue()
            {
                return m_Items[m_PageIndex][m_InPageIndex];
            }

            public void SetValue(T newValue)
            {
                m_Items[m_PageIndex][m_InPageIndex] = newValue;
            }

            /// <summary>
            /// Jumps delta items ahead, crossing page boundaries by subtracting each remaining page
            /// tail. With counts {3,4}, starting at absolute index 0 and advancing 5: the first
            /// page's 3 items are consumed, leaving delta 2, so the cursor lands on page 1, offset
            /// 2.
            /// </summary>
            public void AdvanceForward(int delta)
            {
                m_ThroughIndex += delta;

                var numbersOnPageToAdvance = m_Counts[m_PageIndex] - m_InPageIndex;
                // The "<=" moves to the next page when delta lands exactly one past the page's
                // last item, so the cursor never rests on offset == count.
                while (numbersOnPageToAdvance <= delta)
                {
                    m_InPageIndex = 0;
                    ++m_PageIndex;
                    delta -= numbersOnPageToAdvance;
                    numbersOnPageToAdvance = m_Counts[m_PageIndex];
                }
                m_InPageIndex += delta;
            }

            public void AdvanceForward()
            {
                ++m_ThroughIndex;
                // Single-step move. When the offset reaches the page's count, the cursor wraps to
                // offset 0 of the next page.
                if (++m_InPageIndex == m_Counts[m_PageIndex])
                {
                    m_InPageIndex = 0;
                    ++m_PageIndex;
                }
            }

            public void AdvanceBackward()
            {
                --m_ThroughIndex;
                // Stepping back from offset 0 moves to the last item of the previous page. At
                // absolute index 0 there is no previous page, so the page index is left unchanged.
                if (m_InPageIndex-- == 0 && m_ThroughIndex >= 0)
                {
                    m_InPageIndex = m_Counts[--m_PageIndex] - 1;
                }
            }

            /// <summary>
            /// Picks the middle element between two cursors by half the absolute distance. For
            /// example, Index 10 and 20 give a pivot at absolute index 15.
            /// </summary>
            public static QuickSortIterator GetPivot(QuickSortIterator left, QuickSortIterator right)
            {
                var middleIterator = left;
                middleIterator.AdvanceForward((right.Index - left.Index) >> 1);
                return middleIterator;
            }
        }

        /// <summary>
        /// Implements the quick sort algorithm as a recursive function.
        /// Slightly altered from MS version to support serializable PEList.
        /// </summary>
        static void QuickSort(QuickSortIterator left, QuickSortIterator right, IComparer<T> comparer)
        {
            // Quicksort with the larger partition handled by the loop and only the smaller one by
            // recursion. This keeps recursion depth proportional to log n even for bad pivots.
            do
            {
                //Save current Iterators
                var h = left;
                var j = right;

                //Swap Values
                var pivot = QuickSortIterator.GetPivot(h, j);
                // These three conditional swaps order left, middle and right (median of three).
                // Afterwards the pivot value sits in the middle and the outer elements act as
                // sentinels for the scanning loops below.
                Swap(comparer, h, pivot);
                Swap(comparer, h, j);
                Swap(comparer, pivot, j);
                // The pivot value is copied out before partitioning because the pivot cell itself
                // may be swapped during the scan.
                var x = pivot.GetValue();

                //Do the compare
                do
                {
                    var valueH = h.GetValue();
                    var valueJ = j.GetValue();
                    //already sorted, go on
                    while (comparer.Compare(valueH, x) < 0)
                    {
                        h.AdvanceForward();
                        valueH = h.GetValue();
                    }

                    //already sorted, go on
                    while (comparer.Compare(x, valueJ) < 0)
                    {
                        j.AdvanceBackward();
                        valueJ = j.GetValue();
                    }

                    //leave while loop
                    if (h.Index > j.Index)
                    {
                        break;
                    }

                    //swap values
                    if (h.Index < j.Index)
                    {
                        // Values already read into valueH and valueJ are written crosswise, so no
                        // further GetValue is needed for the swap.
                        h.SetValue(valueJ);
                        j.SetValue(valueH);
                    }
                    h.AdvanceForward();
                    j.AdvanceBackward();
                } while (h.Index <= j.Index);

                // Recurse into the shorter side first and continue with the longer side by moving
                // left or right. Swapping this choice would raise the worst-case stack depth to n.
                if (j.Index - left.Index <= right.Index - h.Index)
                {
                    if (left.Index < j.Index)
                    {
                        QuickSort(left, j, comparer);
                    }
                    left = h;
                }
                else
                {
                    if (h.Index < right.Index)
                    {
                        QuickSort(h, right, comparer);
                    }
                    right = j;
                }
            } while (left.Index < right.Index);
        }

        /// <summary>
        /// A compare-and-swap used only for the median-of-three step. Equal positions are skipped
        /// so an element is never compared with itself.
        /// </summary>
        static void Swap(IComparer<T> comparer, QuickSortIterator a, QuickSortIterator b)
        {
            if (a.Index == b.Index)
            {
                return;
            }
            var valueA = a.GetValue();
            var valueB = b.GetValue();
            if (comparer.Compare(valueA, valueB) > 0)
            {
                a.SetValue(valueB);
                b.SetValue(valueA);
            }
        }

        #endregion
        #region ValueType Checks

        /// <summary>
        /// A null value is accepted only when T is not a value type. A value of any other type is
        /// rejected.
        /// </summary>
        static bool IsCompatibleObject(object value)
        {
            return ((value is T) || ((value == null) && !typeof(T).IsValueType));
        }

        static void VerifyValueType(object value)
        {
            if (!IsCompatibleObject(value))
            {
                throw new ArgumentException("Wrong type", "value");
            }
        }

        #endregion 

        /// <summary>
        /// Add elements from within the same list. Expects einen count > 0.
        /// </summary>
        /// <param name="count">Number of elements</param>
        void AppendRangeFromThis(int count)
        {
            EnsureCapacity(m_Count + count);

            if (m_Counts == null)
            {
                Array.Copy(m_SinglePage, 0, m_SinglePage, m_Count, count);
                m_Count += count;
            }
            else
            {
                int page = 0;
                for (var j = 0; j < m_Counts.Length; ++j)
                {
                    if (m_Counts[j] == 0)
                    {
                        break;
                    }
                    page++;
                }

                // page holds the number of filled pages. Twice that many slots are needed to hold
                // the repeated page list.
                if (page * 2 > m_Items.Length)
                {
                    //NewList
                    int newSize = page * 2;
                    var ArrayPageToCopyItemsInto = new T[newSize][];

                    Array.Copy(m_Items, 0, ArrayPageToCopyItemsInto, 0, page);
                    for (var k = 0; k < page; ++k)
                    {
                        ArrayPageToCopyItemsInto[page + k] = (T[])m_Items[k].Clone();
                    }

                    m_Items = ArrayPageToCopyItemsInto;

                    var ArrayPageToCopyIntoCount = new ushort[newSize];

                    Array.Copy(m_Counts, 0, ArrayPageToCopyIntoCount, 0, page);
                    Array.Copy(m_Counts, 0, ArrayPageToCopyIntoCount, page, page);

                    m_Counts = ArrayPageToCopyIntoCount;
                }
                else
                {
                    for (var k = 0; k < page; ++k)
                    {
                        m_Items[page + k] = (T[])m_Items[k].Clone();
                    }
                    Array.Copy(m_Counts, 0, m_Counts, page, page);
                }
                m_Count += count;
                RecalculateCapacity();
            }
        }

        /// <summary>
        /// Add elements from within the same list starting with index.
        /// Expects count > 0.
        /// </summary>
        /// <param name="count">Number of elements</param>
        /// <param name="index"></param>
        /// <param name="iCol"></param>
        void InsertRangeFromThis(int count, int index, ICollection<T> iCol)
        {
            if (m_Counts == null)
            {
                if ((m_Count + count) <= m_SinglePage.Length)
                {
                    Array.Copy(m_SinglePage, index, m_SinglePage, index + count, m_Count - index);
                    iCol.CopyTo(m_SinglePage, index);
                }
                else
                {
                    T[] page = new T[m_Count + count];
                    Array.Copy(m_SinglePage, 0, page, 0, index);
                    iCol.CopyTo(page, index);
                    Array.Copy(m_SinglePage, index, page, index + count, m_Count - index);
                    m_SinglePage = page;
                }
            }
            else {
                //Create a new page for the elements to be inserted (3 additional pages needed) at max
                var pageIndex = GetPageForInsert(index);
                var inPageIndex = GetPagedIndex(index);
                var validItems = 0;
                for (var j = 0; j < m_Counts.Length; ++j)
                {
                    if (m_Counts[j] == 0)
                    {
                        break;
                    }
                    ++validItems;
                }

                int newSize = Math.Max(validItems * 2, m_Items.Length);
                bool needCopy = false;
                // An insert point inside a page, not at a page boundary, requires splitting that
                // page, which costs one extra page slot.
                if ((inPageIndex != 0) && (inPageIndex != m_Counts[pageIndex]))
                {
                    newSize++;
                    needCopy = true;
                }

                var copyToItems = new T[newSize][];
                var copyToCounts = new ushort[newSize];

                if (needCopy)
                {
                    Array.Copy(m_Items, 0, copyToItems, 0, pageIndex);
                    Array.Copy(m_Counts, 0, copyToCounts, 0, pageIndex);
                    // Slot of the page tail in the new layout: after the head part at pageIndex
                    // and after the validItems repeated pages.
                    var titem = pageIndex + validItems + 1;
                    var topCount = m_Counts[pageIndex] - inPageIndex;
                    copyToItems[pageIndex] = new T[inPageIndex];
                    copyToItems[titem] = new T[topCount];
                    Array.Copy(m_Items[pageIndex], 0, copyToItems[pageIndex], 0, inPageIndex);
                    Array.Copy(m_Items[pageIndex], inPageIndex, copyToItems[titem], 0, topCount);
                    copyToCounts[pageIndex] = ((ushort)inPageIndex);
                    copyToCounts[titem] = ((ushort)topCount);
                    for (var k = 0; k < validItems; ++k)
                    {
                        copyToItems[pageIndex + 1 + k] = (T[])m_Items[k].Clone();
                    }
                    Array.Copy(m_Counts, 0, copyToCounts, pageIndex + 1, validItems);
                    Array.Copy(m_Items, (pageIndex + 1), copyToItems, pageIndex + validItems + 2, validItems - pageIndex - 1);
                    Array.Copy(m_Counts, (pageIndex + 1), copyToCounts, pageIndex + validItems + 2, validItems - pageIndex - 1);
                }
                else
                {
                    Array.Copy(m_Items, 0, copyToItems, 0, pageIndex);
                    Array.Copy(m_Counts, 0, copyToCounts, 0, pageIndex);
                    for (var k = 0; k < validItems; ++k)
                    {
                        copyToItems[pageIndex + k] = (T[])m_Items[k].Clone();
                    }
                    Array.Copy(m_Counts, 0, copyToCounts, pageIndex, validItems);
                    Array.Copy(m_Items, (pageIndex), copyToItems, (pageIndex + validItems), validItems - pageIndex);
                    Array.Copy(m_Counts, (pageIndex), copyToCounts, (pageIndex + validItems), validItems - pageIndex);
                }

                m_Items = copyToItems;
                m_Counts = copyToCounts;
            }
            m_Count += count;
            RecalculateCapacity();
        }

        /// <summary>
        /// Binary Search extracted to help JIT.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="comparer"></param>
        /// <param name="item"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        int BinarySearchSinglePage(int index, int count, IComparer<T> comparer, T item, int pageIndex)
        {
            index = GetPagedIndex(index);//Calculate index within singe page
            int idxOfLastFullPage = 0;
            //Determine number of items in form of full pages to skip
            for (var i = 0; i < pageIndex; ++i)
            {
                idxOfLastFullPage += m_Counts[i];
            }

            //Reduce count if needed, m_Counts[lowPage] always >= count
            count -= idxOfLastFullPage;

            int index2 = InternalBinarySearch(m_Items[pageIndex], index, Math.Min(count, m_Counts[pageIndex]), item, comparer);
            if (index2 >= 0)
            {
                index2 += idxOfLastFullPage;
            }
            else
            {
                index2 -= idxOfLastFullPage;
            }

            return index2;
        }

        /// <summary>
        /// Binary Search extracted to help JIT.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="comparer"></param>
        /// <param name="item"></param>
        /// <param name="highPage"></param>
        /// <param name="lowPage"></param>
        /// <returns></returns>
        int BinarySearchTwoPages(int index, int count, IComparer<T> comparer, T item, int highPage, int lowPage)
        {
            // Checks the item against the first item of each page. A result of 0 means the item is
            // exactly a page's first item, so the answer is the sum of the counts of the earlier
            // pages.
            var value = comparer.Compare(item, m_Items[lowPage][0]);//Compare low and high first
            if (value < 0)
            {
                //lowest page not found, leave
                return -1;
            }
            else if (value > 0)
            {
                //high page differs from low page (so we can check again only for higher)
                value = comparer.Compare(item, m_Items[highPage][0]);
                if (value < 0)
                {
                    return BinarySearchSinglePage(index, count, comparer, item, lowPage); //do low search
                }
                else if (value > 0)
                {
                    return BinarySearchSinglePage(index, count, comparer, item, highPage); //do high search
                }
                else
                {
                    for (var i = 0; i < highPage; ++i)
                    {
                        value += m_Counts[i];
                    }
                    return value;
                }
            }
            else //Found in low
            {
                for (var i = 0; i < lowPage; ++i)
                {
                    value += m_Counts[i];
                }
                return value;
            }
        }

        /// <summary>
        /// Binary search over pages using each page's first item as the key. It then searches
        /// within the chosen page. When the key equals a page's first item, the result is the page
        /// start index found by summing earlier counts.
        /// </summary>
        int BinarySearchMultiplePages(int index, int count, IComparer<T> comparer, T item, int highPage, int lowPage)
        {
            int idx = (lowPage + highPage) / 2; //leave on low, 6/2=3
            int value;
            while (true)
            {
                value = comparer.Compare(item, m_Items[idx][0]);

                if (value < 0) //Still in low sector, underflow
                {
                    if (idx <= 0)//Definitely underflow
                    {
                        return -1;
                    }

                    if ((lowPage + 1) == highPage)//Only one step left, search within the page below
                    {
                        idx--;
                        return BinarySearchSinglePage(index, count, comparer, item, idx);
                    }
                    //try again in low sector
                    highPage = idx;
                    // Moves the search window to the lower half. The shift by 1 halves the sum,
                    // with the upper bound reduced by one page.
                    idx = ((lowPage + idx - 1) >> 1); //low 3, val 3, (lowPage+high-1)/2
                    continue;
                }
                else if (value > 0) //Higher Sector
                {
                    if ((highPage == (lowPage + 1))) //Are we at highest position but found greater value
                    {
                        return BinarySearchSinglePage(index, count, comparer, item, idx);
                    }

                    lowPage = idx;
                    // Moves to the upper half, rounding up so idx always advances past lowPage.
                    idx = ((highPage + idx + 1) >> 1); //high 5, val 3, (high-low)/2+1+val  
                    continue;
                }
                break;
            }

            for (var i = 0; i < idx; ++i)//Search start of next page and summarize it with page offset
            {
                value += m_Counts[i];
            }

            return value;
        }

        /// <summary>
        /// Classic binary search over array[index .. index+length-1]. On a hit it returns the
        /// position. On a miss it returns ~low, the bitwise complement of the insertion point,
        /// which is always negative. For example, searching 7 in {2,5,9} gives low = 2 and returns
        /// ~2 = -3.
        /// </summary>
        internal static int InternalBinarySearch(T[] array, int index, int length, T value, IComparer<T> comparer)
        {
            var low = index;
            var high = (index + length) - 1;
            while (low <= high)
            {
                // Written as low + half the distance rather than (low + high) / 2, so the sum
                // cannot overflow int for large indexes.
                int middle = low + ((high - low) >> 1);
                var result = comparer.Compare(array[middle], value);
                if (result == 0)
                {
                    return middle;
                }
                if (result < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return ~low;
        }

        #region IEnumerator interface implementation
        /// <summary>
        /// Implements the IEnumerable interface.
        /// Note: We are explicitly implementing this interface because it would cause ambiguity with 
        /// the GetEnumerator() method defined above.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Implements the IEnumerable interface.
        /// Note: We are explicitly implementing this interface because it would cause ambiguity with 
        /// the GetEnumerator() method defined above.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Enumerates the elements of a list.
        /// </summary>
        [PublicUse]
        [Serializable]
        public struct Enumerator : IEnumerator<T>
        {
            #region Fields

            /// <summary>
            /// m_Count and m_Version are captured at creation. Any change to the list afterwards
            /// makes MoveNext throw instead of reading a changed layout.
            /// </summary>
            PEList<T> m_List;
            int m_Count;
            int m_IndexLeft;
            /// <summary>
            /// In paged mode m_IndexLeft is the page and m_IndexRight the offset in that page. In
            /// single-page mode only m_IndexRight is used, as the index.
            /// </summary>
            int m_IndexRight;
            int m_Version;
            T m_Current;
            #endregion
            #region Constructor

            internal Enumerator(PEList<T> list)
            {
                m_List = list;
                m_IndexLeft = 0;
                m_IndexRight = 0;
                m_Version = list.m_Version;
                m_Current = default(T);
                m_Count = list.m_Count;
            }
            #endregion
            #region Methods

            /// <summary>
            /// Disposes the enumerator. The implementation does not do any action, but it works with the using keyword.
            /// </summary>
            public void Dispose()
            {
            }

            /// <summary>
            /// Moves to the next item.
            /// </summary>
            /// <exception cref="InvalidOperationException">If list has been modified while enumerating.</exception>
            public bool MoveNext()
            {
                if (m_Version != m_List.m_Version)
                {
                    throw new InvalidOperationException("List was modified");
                }

                // Count 0 at creation: the enumeration ends immediately, but the version check
                // still runs first.
                if (m_Count == 0)
                {
                    return MoveToInvalid();
                }

                if (m_List.m_Counts == null)
                {
                    if (m_IndexRight < m_Count)
                    {
                        m_Current = m_List.m_SinglePage[m_IndexRight];
                        m_IndexRight++;
                    }
                    else
                    {
                        return MoveToInvalid();
                    }
                }
                else
                {
                    if (m_IndexLeft >= 0)
                    {
                        m_Current = m_List.m_Items[m_IndexLeft][m_IndexRight];
                        m_IndexRight++;
                        // The page is finished, so the cursor moves to the next page. A missing or
                        // unallocated next page marks the end.
                        if (m_List.m_Counts[m_IndexLeft] == m_IndexRight)
                        {
                            m_IndexLeft++;
                            if (m_List.m_Items.Length == m_IndexLeft || m_List.m_Items[m_IndexLeft] == null)
                            {//return zero based index to from behind invalid value to loop back to the front 
                                // -1 is the end marker in paged mode. The next MoveNext sees it
                                // and reports the end.
                                m_IndexLeft = -1;
                            }
                            else
                            {
                                m_IndexRight = 0;
                            }
                        }
                    }
                    else
                    {
                        return MoveToInvalid();
                    }
                }
                return true;
            }

            private bool MoveToInvalid()
            {//return negative number to indicate invalid read
                if (m_Version != m_List.m_Version)
                {
                    throw new InvalidOperationException("List was modified");
                }

                // Both indexes are placed past Count, so later MoveNext calls keep returning false
                // until Reset.
                m_IndexRight = m_IndexLeft = m_Count + 1;
                m_Current = default(T);
                return false;
            }
            #endregion
            #region Properties

            /// <summary>
            /// Returns the current value of the iterator.
            /// </summary>
            public T Current
            {
                get
                {
                    return m_Current;
                }
            }

            /// <summary>
            /// Returns the current value of the iterator.
            /// </summary>
            object IEnumerator.Current
            {
                get
                {
                    return m_Current;
                }
            }

            /// <summary>
            /// Reset the iterator to its start value. If the list has been modified, an exception is thrown.
            /// </summary>
            void IEnumerator.Reset()
            {
                // Reset only rewinds the position. m_Count is not re-read, so the list must be
                // unchanged since creation, which the version check enforces.
                if (m_Version != m_List.m_Version)
                {
                    throw new InvalidOperationException("List was modified");
                }
                m_IndexLeft = 0;
                m_IndexRight = 0;
                m_Current = default(T);
            }
            #endregion
        }
        #endregion

        #region interfaces IList<T>, IList
        bool ICollection<T>.IsReadOnly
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
                return (this);
            }
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            if (m_Count == 0)
            {
                return;
            }

            if (array == null)
            {
                throw new ArgumentNullException("array", "array must not be null");
            }

            if (array.GetLowerBound(0) != 0)
            {
                throw new ArgumentException("Lower bound has to be 0", "array");
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Multi dimensional arrays are not supported", "array");
            }

            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            if (array.Length - arrayIndex < m_Count)
            {
                throw new ArgumentException("Invalid index/count/array length", "array");
            }

            try
            {
                if (m_Counts == null)
                {
                    Array.Copy(m_SinglePage, 0, array, arrayIndex, m_Count);
                }
                else
                {
                    for (int i = 0; i < m_Items.Length; i++)
                    {
                        if (m_Counts[i] == 0)
                            break;
                        Array.Copy(m_Items[i], 0, array, arrayIndex, m_Counts[i]);
                        arrayIndex += m_Counts[i];
                    }
                }
            }
            catch (ArrayTypeMismatchException)
            {
                // An element type the target array cannot store is reported as ArgumentException,
                // the exception ICollection.CopyTo callers expect.
                throw new ArgumentException("Type mismatch");
            }
        }

        int IList.Add(object item)
        {
            VerifyValueType(item);
            this.Add((T)item);
            // The new item is always appended, so its index is Count - 1.
            return m_Count - 1;
        }

        bool IList.Contains(object item)
        {
            return IsCompatibleObject(item) && Contains((T)item);
        }

        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        int IList.IndexOf(object item)
        {
            if (IsCompatibleObject(item))
            {
                // An incompatible type can never be in the list, so it returns -1 instead of
                // throwing.
                return IndexOf((T)item);
            }
            return -1;
        }

        void IList.Insert(int index, object item)
        {
            VerifyValueType(item);
            Insert(index, (T)item);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                VerifyValueType(value);
                this[index] = (T)value;
            }
        }

        void IList.Remove(object item)
        {
            if (IsCompatibleObject(item))
            {
                Remove((T)item);
            }
        }
        #endregion

        #region Paging Calculation
        /// <summary>
        /// Chooses a page size from the expected total size: 1024 while 32 pages of 1024 suffice
        /// (below 32768 items), 4096 while below 131072 items. Beyond that it returns int.MaxValue,
        /// which CalculateAndSetPageSize then caps at the default page size.
        /// </summary>
        static class Pager
        {
            internal const int PageCount = 32;
            static int[] s_PageSizes = new[] { 1024, 4096 };

            internal static int GetNextPageSize(int actualSize)
            {
                for (var i = 0; i < s_PageSizes.Length; ++i)
                {
                    var pageSize = s_PageSizes[i];
                    if ((pageSize * PageCount) > actualSize)
                    {
                        return pageSize;
                    }
                }

                return int.MaxValue;
            }
        }
        #endregion

        /// <summary>
        /// Comparer for PEList.
        /// </summary>
        internal sealed class PEListComparer : IComparer<T>
        {
            private Comparison<T> m_Comparison;

            public PEListComparer(Comparison<T> comparison)
            {
                m_Comparison = comparison;
            }

            public int Compare(T x, T y)
            {
                return m_Comparison(x, y);
            }
        }
    }
}
