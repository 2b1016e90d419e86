using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A comparer for multi-column BrowsingCollection sort.
    /// </summary>
    internal sealed class BrowsingRowComparer : IComparer<object[]>
    {
        private readonly IBrowsingSorter m_Sorter;
        private readonly BrowsingComparer m_ValueComparer;
        private readonly SortDirection[] m_SortDirections;

        /// <summary>
        /// Creates a new BrowsingComparer instance used for IBrowsingCollection sorting
        /// </summary>
        /// <param name="sorter">Sorter providing the SortOrder instances</param>
        /// <param name="valueComparer">Compare object(s)</param>
        internal BrowsingRowComparer(IBrowsingSorter sorter, BrowsingComparer valueComparer)
        {
            this.m_Sorter = sorter;
            this.m_ValueComparer = valueComparer;
            // Directions are captured once here, so Compare never calls GetSortOrders.
            // BrowsingSorter, for example, returns a new array copy on every call.
            this.m_SortDirections = new SortDirection[sorter.GetSortOrders().Length];
            for (int i = 0; i < sorter.GetSortOrders().Length; i++)
            {
                this.m_SortDirections[i] = sorter.GetSortOrders()[i].Direction;
            }
        }

        #region IComparer<object[]> ImplementationMembers
        /// <summary>
        /// Compare input objects
        /// </summary>
        /// <param name="x">Object sorted before y </param>
        /// <param name="y">Object sorted after x </param>
        /// <returns>Return values SmallerThan = -1, Equals = 0, LargerThan = +1 </returns>
        int IComparer<object[]>.Compare(object[] x, object[] y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            if (y == null)
            {
                throw new ArgumentNullException("y");
            }
            // Each row must hold one value for each sort order. Rows are built by
            // BrowsingSortHelper.GetSortRow from the same sorter.
            if (x.Length != y.Length || x.Length != this.m_SortDirections.Length)
            {
                throw new ArgumentException("Column count mismatch.");
            }
            int returnValue = 0;
            for (int i = 0; i < x.Length; i++)
            {
                // Columns are compared left to right, and the first unequal column decides. Only
                // that column's result is negated for descending. Example: directions {Ascending,
                // Descending} and rows (1, 5) and (1, 9). Column 0 ties, column 1 gives a negative
                // value, which becomes positive.
                returnValue = this.m_ValueComparer.Compare(x[i], y[i]);
                // Bail out if the columns are not equal.
                if (returnValue != 0)
                {
                    if (SortDirection.Descending == this.m_SortDirections[i])
                    {
                        returnValue *= -1;
                    }
                    break;
                }
            }
            return returnValue;
        }

        internal IBrowsingSorter Sorter
        {
            get
            {
                return this.m_Sorter;
            }
        }
        #endregion IComparer<object[]> ImplementationMembers
    }
}
