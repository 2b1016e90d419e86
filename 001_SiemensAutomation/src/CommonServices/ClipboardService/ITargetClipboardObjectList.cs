namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Collections.Generic;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The objects of a paste, read back from the transport container, in the order they were added.
    /// </summary>
    [PublicUse]
    public interface ITargetClipboardObjectList : IList<ITargetClipboardObject>
    {
    }
}
