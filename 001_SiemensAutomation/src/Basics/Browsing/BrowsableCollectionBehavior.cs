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
        SortedDynamic
    }
}
