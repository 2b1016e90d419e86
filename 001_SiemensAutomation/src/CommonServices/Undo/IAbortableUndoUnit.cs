using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Marks an umdo unit and specifies how it handles an abort request.
    /// </summary>
    [PublicImplements]
    public interface IAbortableUndoUnit : IUndoUnit
    {
        /// <summary>
        /// Aborts the undo process.
        /// If this method returns false, the Undo operation should be aborted and the UndoManager goes back to the state before any undo/redo has been performed.
        /// If true is returned, the undo/redo operation continues normally.
        /// </summary>
        /// <returns>Abortion result.</returns>
        bool Abort();
    }
}
