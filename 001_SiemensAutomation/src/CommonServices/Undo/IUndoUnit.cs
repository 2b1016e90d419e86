using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Signature of an Undo unit used by the undo manager
    /// </summary>
    [PublicImplements]
    public interface IUndoUnit
    {
        /// <summary>
        /// Undoes or redoes the actions associated with an undo unit. Inside the Do method, the undo unit object is allowed to:
        /// The Do method of the undo unit returns true if it succeeded. If it fails, it should return false. In this case, 
        /// it should also clear its state before returning false.
        /// </summary>
        /// <param name="undoManager">
        /// The undo manager instance managing the undo stacks and calling all relevant notification methods.
        /// </param>
        /// <returns>true if the undo/redo operation has been succesful</returns>
        bool Do(IUndoManager undoManager);

        /// <summary>
        /// Gets if the undo unit needs to be serialized/deserialized between server and client if changes are commited/tried or undo operation are tried.
        /// </summary>
        int LocalSize { get; }

        /// <summary>
        /// Gets if the undo unit needs to be serialized/deserialized between server and client if changes are commited/tried or undo operation are tried.
        /// </summary>
        int ServerSize { get; }
    }
}
