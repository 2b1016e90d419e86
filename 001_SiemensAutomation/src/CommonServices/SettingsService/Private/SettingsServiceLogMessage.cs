/*
 * Plain data holder for one queued feedback entry, naming the target feedback service, the message
 * id, the display strategy and the cell parameters.
 */
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class SettingsServiceLogMessage
    {
        internal string FeedbackServiceId { get; set; }      
        
        internal string MessageId { get; set; }     
        
        internal DisplayStrategy DisplayStrategy { get; set; }
        
        internal MessageCellParameters MessageCellParameters { get; set; }
    }
}
