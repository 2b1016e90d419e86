using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Interface used by receiver of the undo stack to navigate to an target element before executing an undo unit
    /// </summary>
    [PublicImplements]
    public interface IUndoLocationNavigator
    {
        /// <summary>
        /// Navigates the receiver of the undo stack to the target element specified by the undo unit instance.
        /// </summary>
        void Goto();
    }
}
