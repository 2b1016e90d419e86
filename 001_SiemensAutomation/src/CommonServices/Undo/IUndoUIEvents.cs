using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// This interface defines the events used to follow the state changes of the undo manager for the UI.
    /// The Undo UI event interface can be used to follow the global UI state. If this state has been changed, implementers are notified 
    /// by a <see cref="System.EventHandler"> event handler.
    /// </summary>
    [PublicUse]
    [DlcServiceId("Siemens.Automation.CommonServices.Undo.UndoUISupport")]
    public interface IUndoUIEvents
    {
        /// <summary>
        /// Notifies that the undo state has been changed, that triggers an update to the undo button state.
        /// </summary>
        event EventHandler<UndoUIEventArgs> UndoStateChanged;
    }
}
