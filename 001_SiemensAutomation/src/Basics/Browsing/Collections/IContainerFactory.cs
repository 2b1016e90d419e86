/*
 * Declares two internal operations that each combine a sequence of browsable collections into one
 * collection, governed by a behavior value.
 */
namespace Siemens.Automation.Basics.Browsing.Collections
{
    using System.Collections.Generic;

    internal interface IContainerFactory
    {
        IBrowsableCollection Merge(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior);

        IBrowsableCollection Concat(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior);
    }
}
