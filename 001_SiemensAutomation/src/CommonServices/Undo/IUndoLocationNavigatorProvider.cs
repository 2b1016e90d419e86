using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Interface used by the undo stack to forward undo navigation calls to the navigator provider instance
    /// </summary>
    [Private]
    public interface IUndoLocationNavigatorProvider
    {
        /// <summary>
        /// Navigator to the location of an element before the change, used before executing an undo
        /// unit.
        /// </summary>
        IUndoLocationNavigator GetLocationBefore();

        /// <summary>
        /// Navigator to the location after the change.
        /// </summary>
        IUndoLocationNavigator GetLocationAfter();

        /// <summary>
        /// Context shown with the undo entry.
        /// </summary>
        IUndoDisplayContext GetDisplayContext();

        /// <summary>
        /// indicates if the received element (scope) can evaluate the engineering object
        /// </summary>
        bool IsResponsible { get; }
    }
}
