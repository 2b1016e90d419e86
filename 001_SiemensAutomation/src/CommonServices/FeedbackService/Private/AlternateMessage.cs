/*
 * A SimpleMessage subtype with no members of its own; its constructor passes both text ids
 * unchanged to the base.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    [InternalUse]
    public class AlternateMessage : SimpleMessage
    {
        public AlternateMessage(string coreTextId, string detailedTextId) :
            base(coreTextId, detailedTextId)
        {
        }
    }
}
