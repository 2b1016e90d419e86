/*
 * Exposes a single CollectionChangedEvent through which listeners observe changes to a browsable
 * collection.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableCollectionEvents
    {
        event BrowsableCollectionChangedEventHandler CollectionChangedEvent;
    }
}
