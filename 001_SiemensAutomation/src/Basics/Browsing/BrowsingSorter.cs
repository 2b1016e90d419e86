using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// The BrowsingSorter is an IComparer for sorting Browsable object collections.
    /// This implementation is the default when no sorter is supplied with Browsing queries.
    /// </summary>
    [PublicImplements]
    public class BrowsingSorter : IBrowsingSorter, IComparer
    {
        private SortOrder[] m_SortOrders;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sortOrders">Array of multiple SortOrder instances</param>
        public BrowsingSorter(SortOrder[] sortOrders)
        {
            // throw exceptions if arguments are not valid
            if (sortOrders == null || sortOrders.Rank > 1 || sortOrders.Length < 1)
            {
                // An empty array is rejected too, also as ArgumentNullException. NullSorter is the
                // sorter that has no sort orders.
                throw new ArgumentNullException("sortOrders");
            }
            // The array is kept by reference. GetSortOrders and Clone hand out copies of it.
            this.m_SortOrders = sortOrders;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sortOrders">Array of multiple SortOrder instances</param>
        public BrowsingSorter(IEnumerable<SortOrder> sortOrders)
        {
            // throw exceptions if arguments are not valid
            if (sortOrders == null)
            {
                throw new ArgumentNullException("sortOrders");
            }

            // Materialized once, so the sequence is enumerated only one time. Emptiness can only
            // be checked after that.
            this.m_SortOrders = sortOrders.ToArray();
            if (this.m_SortOrders.Length < 1)
            {
                throw new ArgumentNullException("sortOrders");
            }
        }

        #region IBrowsingSorter Members

        /// <summary>
        /// Returns this sorter's sorting methods.
        /// </summary>
        /// <returns>This sorter's sorting methods.</returns>
        public SortOrder[] GetSortOrders()
        {
            // A new array is returned on every call. Changing it does not affect this sorter.
            return (SortOrder[])this.m_SortOrders.Clone();
        }

        /// <summary>
        /// Create a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public IBrowsingSorter Clone()
        {
            // DeepCopy for array of primitives
            BrowsingSorter clonedObject = (BrowsingSorter)this.MemberwiseClone();
            // MemberwiseClone would share the array, so the clone is given its own copy.
            clonedObject.m_SortOrders = (SortOrder[])this.m_SortOrders.Clone();
            return clonedObject;
        }

        #endregion IBrowsingSorter Members

        #region IComparer Members

        /// <summary>
        /// Implementation of the IComparer interface.
        /// </summary>
        /// <param name="x">first Browsable</param>
        /// <param name="y">second Browsable</param>
        /// <returns>Result of comparison according to IComparer</returns>
        public int Compare(object x, object y)
        {
            IBrowsable a = x as IBrowsable;
            IBrowsable b = y as IBrowsable;
            if (a == null)
            {
                throw new ArgumentException("x must be IBrowsable");
            }
            if (b == null)
            {
                throw new ArgumentException("y must be IBrowsable");
            }

            // Do sorting
            int ret = 0;
            // Orders are applied in sequence until one gives a non-zero result. Example: orders
            // Name then Size, so objects with equal names are ordered by Size.
            for (int i = 0; i < this.m_SortOrders.Length && ret == 0; i++)
            {
                ret = this.Compare(this.m_SortOrders[i], a, b);
            }
            return ret;
        }

        #endregion IComparer Members

        private int Compare(SortOrder order, IBrowsable x, IBrowsable y)
        {
            object valueX = SortOrderHelper.TryEvaluateSortAttribute(x, order);
            object valueY = SortOrderHelper.TryEvaluateSortAttribute(y, order);
            // Descending reverses the sign of this one order's result only.
            int result = this.CompareValues(order, valueX, valueY);
            if (order.Direction == SortDirection.Descending)
            {
                result = -1 * result;
            }

            return result;
        }

        /// <summary>
        /// Allows for custom string comparisons to change the sort order.
        /// </summary>
        /// <param name="order">Sort criteria referred to first parameter.</param>
        /// <param name="valueX">The value to compare.</param>
        /// <param name="valueY">The value to compare.</param>
        /// <returns>Comparison output. If valueX is in collating sequence before valueY, less than zero. If the values are equal, zero. If valueX is in sorting sequence after valueY, greater than zero.</returns>
        protected virtual int CompareValues(SortOrder order, object valueX, object valueY)
        {
            // Overriding changes the comparison for every order of this sorter.
            // BrowsingSortHelper.Sort builds its own row comparer and does not call this method.
            return BrowsingComparer.CurrentCultureNatural.Compare(valueX, valueY);
        }
    }
}
