using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// This interface provides access to internal undo manager state information
    /// </summary>
    [InternalUse]
    interface IUndoManagerInternalState
    {
        /// <summary>
        /// Should be checked to determine, whether model changes are allowed or not.
        /// </summary>
        bool ModelChangesAllowed { get; }
    }
}
