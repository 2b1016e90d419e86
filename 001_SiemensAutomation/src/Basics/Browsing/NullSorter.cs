/*
 * Supplies a sorter that imposes no order: every comparison reports equality and it exposes no
 * sort orders, so BrowsingSortHelper.Sort returns the input unchanged in order, copied into a new
 * ArrayList.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// An empty sorting implementation
    /// </summary>
    [PublicUse]
    public sealed class NullSorter : IBrowsingSorter, IComparer
    {
        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            return 0;
        }

        #endregion IComparer Members
        
        #region IBrowsingSorter Members
        
        SortOrder[] IBrowsingSorter.GetSortOrders()
        {
            return new SortOrder[0];
        }

        IBrowsingSorter IBrowsingSorter.Clone()
        {
            // The sorter holds no state, so a new instance is a full copy.
            return new NullSorter();
        }

        #endregion IBrowsingSorter Members
    }
}
