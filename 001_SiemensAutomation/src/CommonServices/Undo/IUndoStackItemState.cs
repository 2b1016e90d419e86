/*
 * Internal events for undo stack items being added, undone, redone, closed or discarded, plus one
 * for discarding the whole stack. Every event uses UndoStackItemEventHandler.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    [InternalUse]
    interface IUndoStackItemState
    {
        event UndoStackItemEventHandler StackItemAdded;
        event UndoStackItemEventHandler StackItemUndone;
        event UndoStackItemEventHandler StackItemRedone;
        event UndoStackItemEventHandler StackItemClosed;
        event UndoStackItemEventHandler StackItemDiscarded;
        event UndoStackItemEventHandler StackDiscarded;
    }
}
