/*
 * Internal delegate carrying UndoStackItemEventArgs, used by every event of IUndoStackItemState.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    [InternalUse]
    delegate void UndoStackItemEventHandler(object sender, UndoStackItemEventArgs args);
}
