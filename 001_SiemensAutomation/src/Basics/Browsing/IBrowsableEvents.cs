/*
 * Change notifications for a browsable: an obsolete object-changed event, whose attribute names
 * its replacements, and a type-changed event declared with the generic EventHandler.
 */
using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableEvents
    {
        [Obsolete("Will be removed in V15. Use IPropertyContainer.ObjectChanged and IPropertyAdapter.PropertyChanged instead.")]
        event BrowsableChangedEventHandler ObjectChangedEvent;
		
        event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent;
    }
}
