/*
 * Exposes the default feedback context and whether a feedback message box is pending.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public interface IFeedbackServiceExt
    {
        bool IsFeedbackMessageBoxPending { get; }

        IFeedbackContext DefaultContext { get; }
    }
}
