using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Data of <see cref="IRootObjectProvider.RootObjectChanging"/> and
    /// <see cref="IRootObjectProvider.RootObjectChanged"/>.
    /// </summary>
    [PublicUse]
    public class BrowsableEventArgs : EventArgs
    {
    }
}
