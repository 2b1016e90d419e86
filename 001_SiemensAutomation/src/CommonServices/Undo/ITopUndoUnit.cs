using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Describes a top level stack entry for display in the UI.
    /// </summary>
    [InternalUse]
    public interface ITopUndoUnit
    {
        MultiLanguageString Description { get; }

        /// <summary>
        /// Returns true if an undo or redo action has been triggered by the engineering system.
        /// </summary>
        bool SystemTriggered { get; }

        /// <summary>
        /// Gets the display context of the undo unit.
        /// </summary>
        IUndoDisplayContext DisplayContext { get; }
    }
}
