using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Data of <see cref="IBrowsableEvents.TypeChangedEvent"/>: the type of a browsable changed.
    /// Receivers forward it unchanged.
    /// </summary>
    [PublicUse]
    public class BrowsableTypeChangedEventArgs : EventArgs
    {
    }
}
