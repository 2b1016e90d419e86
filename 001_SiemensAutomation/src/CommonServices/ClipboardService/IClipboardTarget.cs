namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Windows.Forms;

    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// IClipboardTarget interface handles the pasting of objects from the clipboard from one fild to another.
    /// Creates an EditPasteCommand with the iClipBoardTarget.
    /// </summary>
    [PublicImplements]
    public interface IClipboardTarget
    {
        /// <summary>
        /// Updates the paste command UI.
        /// </summary>
        void DoPasteUpdateUI (ICommand command, ICommandUIUpdate updateUi);
        /// <summary>
        /// Performs the paste.
        /// </summary>
        CommandResult DoPasteExecute (ICommand command);

        // WhatDoWeDrop.HasCoreObjects. Merger(IMerger, IDataObject) == false
        // HasObjects && Parent == target. AllowDropAbove, Below. NotAllowedDropAbove, Below. <-> OnEdges
        // HasObjects == false && Parent = target. For CAX Root NC only

        void DoDragOver (object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription);
        /// <summary>
        /// Drops the data; same arguments as DoDragOver.
        /// </summary>
        void DoDragDrop (object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription);
    }
}
