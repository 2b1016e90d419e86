using System;
using System.Collections.Generic;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// The result of calling BuildFlatCollection; provides access to the contents 
	/// of all ItemCollections combined into one list.
	/// </summary>
	internal sealed class ContainerItemListFacade : IContainerItemListFacade
	{
		/// <summary>
		/// Items store a collection index and a browsable index rather than object references, so
		/// this list must stay in the same order as the one passed to BuildFlatCollection.
		/// </summary>
		private IList<IBrowsableCollection> m_CollectionList;
		private List<IContainerItem> m_List;

		private readonly IContainerItemFactory m_ContainerItemFactory;

		public ContainerItemListFacade()
		{
			m_ContainerItemFactory = BasicServiceLocator.CreateInstance<IContainerItemFactory>(null);
			m_List = new List<IContainerItem>();
			m_CollectionList = new List<IBrowsableCollection>();
		}

		public int Count => m_List.Count;

		public int Insert(IBrowsableCollection col,
			IBrowsable browsableObject,
			BrowsableCollectionBehavior behavior,
			IBrowsingSorter sorter)
		{
			if (col == null)
				throw new ArgumentNullException("col");
			if (browsableObject == null)
				throw new ArgumentNullException("browsableObject");

			return InsertItem(CreateItem(col, browsableObject), behavior, sorter);
		}

		public int Insert(int collectionIndex,
			int browsableIndex,
			BrowsableCollectionBehavior behavior,
			IBrowsingSorter sorter)
		{
			return InsertItem(CreateItem(collectionIndex, browsableIndex), behavior, sorter);
		}

		public void Clear()
		{
			m_List.Clear();
			// After Clear both lists are empty, so BuildFlatCollection must run again before any
			// other member is used.
			m_List = new List<IContainerItem>();
			m_CollectionList = new List<IBrowsableCollection>();
		}

		public int Replace(
			IBrowsable browsableObject,
			IBrowsingSorter sorter)
		{
			if (browsableObject == null)
				throw new ArgumentNullException("browsableObject");
			if (sorter == null)
				sorter = new NullSorter();

			// If the object is not found, IndexOf returns -1 and the RemoveAt call below throws.
			var index = IndexOf(browsableObject);
			var comparer = new ContainerItemComparer(m_CollectionList, sorter);
			// The new item is created before the old entry is removed, so a missing object fails
			// here and leaves the list unchanged.
			var newItem = CreateItem(browsableObject);
			m_List.RemoveAt(index);
			// The insertion point is searched only after the old entry is gone, so the item cannot
			// be compared against its own stale position.
			var insertionIndex = GetInsertionIndex(newItem, comparer);
			m_List.Insert(insertionIndex, newItem);
			return insertionIndex;
		}

		/// <summary>
		/// Gets the browsable at the given position of the flat list.
		/// </summary>
		/// <param name="index">The zero-based index in the flat list.</param>
		/// <returns>The browsable at the given position.</returns>
		public IBrowsable GetBrowsable(int index)
		{
			if (index >= m_List.Count)
				throw new ArgumentOutOfRangeException("index");
			if (index < 0)
				throw new ArgumentOutOfRangeException("index");

			var item = m_List[index];
			// The indices are resolved at call time, so the result is only correct if the source
			// collections have not changed since the last update.
			return m_CollectionList[item.CollectionIndex][item.BrowsableIndex];
		}

		/// <summary>
		/// Searches for the specified object and returns its index.
		/// </summary>
		/// <param name="value">The object to search for.</param>
		/// <returns>The zero-based index of the specified object.</returns>
		public int IndexOf(IBrowsable value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			var index = -1;
			foreach (var item in m_List)
			{
				++index;
				var collectionInstance = m_CollectionList[item.CollectionIndex];
				var browsableObject = collectionInstance[item.BrowsableIndex];

				if (ReferenceEquals(browsableObject, value))
					return index;
			}
			return -1;
		}

		private int InsertItem(IContainerItem newItem, BrowsableCollectionBehavior mode, IBrowsingSorter sorter)
		{
			// the indices of all items in the collection that come after the new item need to be adjusted
			foreach (var item in m_List)
			{
				// The shift runs before the insert so the new item keeps its own index. For
				// example, inserting at browsable index 2 turns existing entries 2 and 3 of that
				// collection into 3 and 4.
				if (item.CollectionIndex == newItem.CollectionIndex &&
					item.BrowsableIndex >= newItem.BrowsableIndex)
					item.IncrementBrowsableIndex();
			}

			// Only SortedDynamic looks for a sorted position; every other behavior appends at the
			// end.
			var insertionIndex = mode == BrowsableCollectionBehavior.SortedDynamic
									? GetInsertionIndex(newItem, new ContainerItemComparer(m_CollectionList, sorter ?? new NullSorter()))
									: m_List.Count;

			m_List.Insert(insertionIndex, newItem);
			return insertionIndex;
		}

		/// <summary>
		/// Returns the index of the given item if it already exists or the index where it has to be inserted.
		/// </summary>
		/// <param name="newItem">The new item.</param>
		/// <param name="comparer">The comparer used to sort the items.</param>
		/// <returns>
		/// The index where the new item has to be inserted.
		/// </returns>
		private int GetInsertionIndex(IContainerItem newItem, IComparer<IContainerItem> comparer)
		{
			// BinarySearch returns the bitwise complement of the next larger position when there
			// is no match. For example, -3 becomes index 2.
			var insertionIndex = m_List.BinarySearch(newItem, comparer);
			if (insertionIndex < 0)
				insertionIndex = ~insertionIndex;
			return insertionIndex;
		}

		/// <summary>
		/// Builds a flat collection by concatenating the items of all given collections.
		/// </summary>
		/// <param name="collectionList">The collection list.</param>
		/// <param name="sorter">The sorter used to order the items, or null to keep their order.</param>
		public void BuildFlatCollection(IList<IBrowsableCollection> collectionList, IBrowsingSorter sorter)
		{
			// The given list is kept by reference, so later changes to it shift what every stored
			// collection index points to.
			m_CollectionList = collectionList ?? throw new ArgumentNullException("collectionList");

			var itemList = new List<IContainerItem>();
			BrowsingRowComparer comparer = null;
			List<object[]> rows = null;
			if (sorter != null)
			{
				comparer = BrowsingSortHelper.GetRowComparer(sorter);
				rows = new List<object[]>();
			}

			// go through all level-one nodes
			for (var i = 0; i < m_CollectionList.Count; i++)
			{
				var item = m_CollectionList[i];
				var itemCount = item.Count;
				for (var j = 0; j < itemCount; j++)
				{
					var newItem = m_ContainerItemFactory.CreateContainerItem(i, j);
					if (comparer == null)
						itemList.Add(newItem);
					else
					{
						// With a sorter, each new item is placed at its sorted position as it is
						// read; without one, items keep source order, collection by collection.
						var insertionIndex = BrowsingSortHelper.GetInsertionIndex(comparer, item[j], rows);
						itemList.Insert(insertionIndex, newItem);
					}
				}
			}
			SetRange(itemList);
		}

		/// <summary>
		/// Removes the item accessed by <paramref name="collectionIndex"/> and <paramref name="oldIndex"/>.
		/// </summary>
		/// <param name="collectionIndex">The collection index of the item to remove.</param>
		/// <param name="oldIndex">The index of the item to remove.</param>
		/// <returns>The index at which the item has been removed, -1 if index is out of range.</returns>
		public int RemoveAt(int collectionIndex, int oldIndex)
		{
			var tempItem = m_ContainerItemFactory.CreateContainerItem(collectionIndex, oldIndex);
			// This lookup relies on the container item's equality matching on the two indices,
			// because the temporary item is never the stored instance.
			var index = m_List.IndexOf(tempItem);

			if (index != -1)
				RemoveAt(index);
			return index;
		}

		/// <summary>
		/// Removes the given item.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		private void RemoveAt(int index)
		{
			var tempItem = m_List[index];
			m_List.RemoveAt(index);

			// the indices of all items in the collection that come after the item to remove need to be adjusted
			foreach (var item in m_List)
			{
				// This undoes the shift made on insert. For example, removing browsable index 2
				// turns later entries 3 and 4 of the same collection into 2 and 3.
				if (item.CollectionIndex == tempItem.CollectionIndex &&
					item.BrowsableIndex >= tempItem.BrowsableIndex)
					item.DecrementBrowsableIndex();
			}
		}

		/// <summary>
		/// Sets the items in the list.
		/// </summary>
		/// <param name="values">The items to set.</param>
		private void SetRange(IEnumerable<IContainerItem> values)
		{
			m_List.Clear();
			m_List.AddRange(values);
		}

		private IContainerItem CreateItem(IBrowsableCollection col, IBrowsable value)
		{
			var colCount = col.Count;
			for (var collectionItemIndex = 0; collectionItemIndex < colCount; collectionItemIndex++)
			{
				if (ReferenceEquals(col[collectionItemIndex], value))
					return CreateItem(m_CollectionList.IndexOf(col), collectionItemIndex);
			}

			throw new ArgumentException("The browsable is not contained in the collection.", "value");
		}

		private IContainerItem CreateItem(int collectionIndex, int browsableIndex)
		{
			return m_ContainerItemFactory.CreateContainerItem(collectionIndex, browsableIndex);
		}

		private IContainerItem CreateItem(IBrowsable value)
		{
			// This is a linear scan over every collection, and the first reference match wins when
			// the same object appears more than once.
			for (var collectionIndex = 0; collectionIndex < m_CollectionList.Count; collectionIndex++)
			{
				var browsableCollection = m_CollectionList[collectionIndex];
				var itemCount = browsableCollection.Count;
				for (var i = 0; i < itemCount; i++)
				{
					if (ReferenceEquals(value, browsableCollection[i]))
						return m_ContainerItemFactory.CreateContainerItem(collectionIndex, i);
				}
			}

			throw new ArgumentException("The browsable is not contained in the collection.", "value");
		}
	}
}
