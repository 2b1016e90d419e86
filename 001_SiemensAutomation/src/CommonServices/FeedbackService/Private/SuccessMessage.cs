/*
 * Adds the don't-show-again checkbox state to a success message's two text ids; ProgressInfo reads
 * it as true for checked, false for unchecked and null for none.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    [InternalUse]
    public class SuccessMessage : SimpleMessage
    {
        public SuccessMessage(string coreTextId, string detailedTextId, bool? doNotShowAgainCheckbox) : base(coreTextId, detailedTextId)
        {
            m_DoNotShowAgainCheckbox = doNotShowAgainCheckbox;
        }

        public bool? DoNotShowAgainCheckbox => m_DoNotShowAgainCheckbox;

        private readonly bool? m_DoNotShowAgainCheckbox;
    }
}
