/*
 * Lets a feedback message record the chosen confirmation button and report which buttons should
 * carry a shield icon, one at a time or as a MessageBoxButtons set.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [InternalUse]
    public interface IFeedbackMessage
    {
        void SetConfirmationResult(FeedbackService.ConfirmationResult button);

        bool ShouldButtonHaveShieldIcon(FeedbackService.ConfirmationResult button);

        FeedbackService.MessageBoxButtons ShieldButtons { get; }
    }
}
