using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Interface to modify a browsables behaviour at runtime
    /// It allows to replace the inner behaviour with another one
    /// using the same sorter
    /// </summary>
    [PublicImplements]
    public interface IBrowsableCollectionEx : IBrowsableCollection
    {
        /// <summary>
        /// Changes sorter and behavior together, for example switching Dynamic to SortedDynamic
        /// with one sorter.
        /// </summary>
        bool ApplySorter(IBrowsingSorter sorter, BrowsableCollectionBehavior behavior);
    }
}
