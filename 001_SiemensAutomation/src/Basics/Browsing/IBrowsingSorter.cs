using System.Collections;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Sorter extending the IComparer - compares two browsable
	/// </summary>
	[PublicImplements]
	public interface IBrowsingSorter : IComparer
	{
        /// <summary>
        /// As an IComparer it orders browsables; GetSortOrders lists the sort orders.
        /// </summary>
        SortOrder[] GetSortOrders();
        IBrowsingSorter Clone();
    }
}
