/*
 * Severity of a notification. The values are fixed and have gaps, so stored numbers keep their
 * meaning.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    [PublicUse]
    public enum NotificationType
    {
        Undef           = 0,
        Error           = 3,
        Warning         = 7,
        Information     = 9,
        Success         = 11,
    }
}
