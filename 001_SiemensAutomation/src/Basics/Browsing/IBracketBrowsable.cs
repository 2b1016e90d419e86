/*
 * A variant of the related-objects query that takes a dictionary of additional named arguments
 * alongside the relation names, filter, sorter, preload attributes and collection behavior that
 * IBrowsable.GetRelatedObjects accepts.
 */
using Siemens.Automation.ComponentContracts;
using System.Collections.Generic;
namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBracketBrowsable
    {
		IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
                                               IBrowsingSorter sorter, string[] preloadAttributes,
                                               BrowsableCollectionBehavior collectionBehavior, Dictionary<string, object> additionalArguments);
    }
}
