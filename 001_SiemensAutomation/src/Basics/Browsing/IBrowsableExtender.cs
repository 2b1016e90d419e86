/*
 * Supplies related objects for a single relation name, with the same filter, sorter, preload and
 * behavior parameters that IBrowsable.GetRelatedObjects takes.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableExtender
    {
        IBrowsableCollection GetRelatedObjects(string relationName, IBrowsingFilter filter,
                                               IBrowsingSorter sorter, string[] preloadAttributes,
                                               BrowsableCollectionBehavior collectionBehavior);
    }
}
