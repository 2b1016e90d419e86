/*
 * Queues settings log messages one at a time, then flushes all queued ones to a given feedback
 * context.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    interface IImportSettingsLogMessageService
    {
        void QueueLogMessage(SettingsServiceLogMessage settingsServiceLogMessage);
        void FlushAllMessages(IFeedbackContext feedbackService);
    }
}
