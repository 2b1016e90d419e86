/*
 * Orders container items by resolving each item's collection and element indices to the browsable
 * they point to, then letting the given sorter compare those browsables.
 */
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Browsing
{
	internal sealed class ContainerItemComparer : IComparer<IContainerItem>
	{
		private readonly IList<IBrowsableCollection> m_Collections;
		private readonly IBrowsingSorter m_Sorter;

		internal ContainerItemComparer(IList<IBrowsableCollection> collections, IBrowsingSorter sorter)
		{
			m_Collections = collections;
			m_Sorter = sorter;
		}

		int IComparer<IContainerItem>.Compare(IContainerItem x, IContainerItem y)
		{
			return m_Sorter.Compare(GetBrowsable(x), GetBrowsable(y));
		}

		private IBrowsable GetBrowsable(IContainerItem item)
		{
			// Both indices must be valid when the comparison runs.
			var collection = m_Collections[item.CollectionIndex];
			return collection[item.BrowsableIndex];
		}
	}
}
