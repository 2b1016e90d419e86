/*
 * Contract for a navigable object: it reports its link and deleted status and exposes its type
 * information. It answers queries for related objects with an IBrowsableCollection shaped by
 * filter, sorter, preload attributes and collection behavior.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsable
    {  
        bool IsLink { get; }
        bool IsDeleted { get; }

        IBrowsableTypeInfo GetBrowsableType();
        
        bool SupportsMultiRelationQuery { get; }

        IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
                                               IBrowsingSorter sorter, string[] preloadAttributes,
                                               BrowsableCollectionBehavior collectionBehavior);
    }
}
