using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Helper class to sort and read an IBrowsableCollection using an IBrowsingSorter.
    /// </summary>
    [InternalUse]
    static class BrowsingSortHelper
    {
        #region IBrowsableCollection sorting.

        /// <summary>
        /// Sorts an collection of IBrowsable instances using the given sorter. 
        /// </summary>
        /// <param name="objects">The list to sort. This list will not be modified.</param>
        /// <param name="sorter">The sorter used for comparing list elements.</param>
        /// <returns>A sorted copy of the given collection.</returns>
        internal static IList Sort(ICollection objects, IBrowsingSorter sorter)
        {
            // throw exceptions if arguments are not valid
            if (objects == null)
            {
                throw new ArgumentNullException("objects");
            }
            if (sorter == null)
            {
                throw new ArgumentNullException("sorter");
            }
            // With no sort orders, as with NullSorter, the input order is kept in a plain copy.
            if (sorter.GetSortOrders().Length == 0)
            {                    
                return new ArrayList(objects);
            }

            // returnValue and sortRows are kept in step. Each browsable is inserted at the same
            // index as its sort row, so positions found in sortRows are valid for returnValue.
            // Each insert shifts later entries, so n objects cost up to about n²/2 element moves.
            List<IBrowsable> returnValue = new List<IBrowsable>(objects.Count);
            List<object[]> sortRows = new List<object[]>(objects.Count);
            BrowsingRowComparer rowComparer = GetRowComparer(sorter);
            
            // foreach casts every element to IBrowsable. An element of another type throws
            // InvalidCastException.
            foreach (IBrowsable browsable in objects)
            {
                int insertIndex = GetInsertionIndex(rowComparer, browsable, sortRows);
                returnValue.Insert(insertIndex, browsable);
            }
            return returnValue;
        }

        internal static int GetInsertionIndex(BrowsingRowComparer comparer, IBrowsable browsable, List<object[]> sortRows)
        {
            object[] sortRow = GetSortRow(browsable, comparer.Sorter);
            int index = sortRows.BinarySearch(sortRow, comparer);
            // A negative result is the bitwise complement of the insertion point. For an equal
            // row, BinarySearch returns the index of any equal row. So equal objects do not
            // necessarily keep their input order.
            index = (index < 0) ? ~index : index;
            sortRows.Insert(index, sortRow);
            return index;
        }

        internal static BrowsingRowComparer GetRowComparer(IBrowsingSorter sorter)
        {
            return new BrowsingRowComparer(sorter, BrowsingComparer.CurrentCultureNatural);
        }

        #endregion IBrowsableCollection sorting.

        #region Private functions

        private static object[] GetSortRow(IBrowsable browsable, IBrowsingSorter sorter)
        {
            int nColumnCount = sorter.GetSortOrders().Length;
            object[] asValues = new object[nColumnCount];
            for (int index = 0; index < nColumnCount; index++)
            {
                object value = SortOrderHelper.TryEvaluateSortAttribute(browsable, sorter.GetSortOrders()[index]);
                asValues[index] = value;
            }
            return asValues;
        }

        #endregion Private functions
    }
}
