using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Static flags that define the behaviour of associations 
    /// </summary>
    [PublicUse]
    public enum BrowsableCollectionBehavior
    {
        /// <summary>
        /// Snapshot is 0, so it is the default behavior value.
        /// </summary>
        Snapshot,
        Dynamic,
        SortedDynamic,
        /// <summary>
        /// Elements keep the order in which they were added; element changes are only forwarded,
        /// the collection is neither re-sorted nor re-filtered.
        /// </summary>
        StaticNoSorting,
        /// <summary>
        /// A container presents the elements of all its collections as one flat list.
        /// </summary>
        Flat,
        /// <summary>
        /// A snapshot of the related objects in which an object that is reached more than once is held once.
        /// </summary>
        FilterDoubled
    }
}
