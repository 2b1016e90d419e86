/*
 * Event handler signature carrying BrowsableChangedEventArgs; IBrowsableEvents.ObjectChangedEvent
 * is declared with this type.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicUse]
    public delegate void BrowsableChangedEventHandler(object sender, Siemens.Automation.Basics.Browsing.BrowsableChangedEventArgs e);
}
