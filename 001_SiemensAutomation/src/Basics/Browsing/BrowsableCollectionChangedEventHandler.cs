/*
 * Event handler signature with BrowsableCollectionChangedEventArgs;
 * IBrowsableCollectionEvents.CollectionChangedEvent is declared with this type.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicUse]
    public delegate void BrowsableCollectionChangedEventHandler(object sender, Siemens.Automation.Basics.Browsing.BrowsableCollectionChangedEventArgs e);
}
