using System.Collections.Generic;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// This interface represents an adapter to use a list of lists as a flat list
    /// </summary>
    interface IContainerItemListFacade
    {
        /// <summary>
        /// Count and GetBrowsable use flat indexes that span all inner collections.
        /// BuildFlatCollection rebuilds the flat list from the collection list and the sorter.
        /// </summary>
        int Count { get; }
        int Insert(IBrowsableCollection col, IBrowsable browsableObject, BrowsableCollectionBehavior behavior, IBrowsingSorter sorter);
        int Insert(int collectionIndex, int browsableIndex, BrowsableCollectionBehavior behavior, IBrowsingSorter sorter);
        void Clear();
        int Replace(IBrowsable browsableObject, IBrowsingSorter sorter);
        IBrowsable GetBrowsable(int index);
        void BuildFlatCollection(IList<IBrowsableCollection> collectionList, IBrowsingSorter sorter);
        int RemoveAt(int collectionIndex, int oldIndex);
        int IndexOf(IBrowsable value);
    }
}
