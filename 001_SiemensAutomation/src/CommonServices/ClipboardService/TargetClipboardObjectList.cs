namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Collections.Generic;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The objects of a paste, in the order they were added to the transport container.
    /// </summary>
    [Private]
    internal sealed class TargetClipboardObjectList : List<ITargetClipboardObject>, ITargetClipboardObjectList
    {
    }
}
