using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Values are explicit and not contiguous; keep them when adding states.
    /// </summary>
    [PublicUse]
    public enum UndoManagerState
    {
        /// <summary>
        /// No undo/redo action is executed
        /// </summary>
        Base = 0,
        /// <summary>
        /// Simples action is executing
        /// </summary>
        Doing = 2,
        /// <summary>
        /// Undo action is executing
        /// </summary>
        Undoing = 6,
        /// <summary>
        /// Redo action is executing
        /// </summary>
        Redoing = 7
    }
}
