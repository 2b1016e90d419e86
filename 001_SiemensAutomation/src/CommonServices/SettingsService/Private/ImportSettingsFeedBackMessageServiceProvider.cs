/*
 * Buffers settings log messages in a first-in, first-out queue and passes them to a feedback
 * context only when FlushAllMessages is called, so messages can be queued while no context is at
 * hand.
 */
using Siemens.Automation.Basics;
using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class ImportSettingsFeedBackMessageServiceProvider: IImportSettingsLogMessageService
    {        
        void IImportSettingsLogMessageService.QueueLogMessage(SettingsServiceLogMessage settingsServiceLogMessage)
        {
            if (settingsServiceLogMessage == null)
            {
                throw new ArgumentNullException(nameof(settingsServiceLogMessage));
            }
            m_MessageQueue.Enqueue(settingsServiceLogMessage);
        }

        void IImportSettingsLogMessageService.FlushAllMessages(IFeedbackContext feedbackContext)
        {
            if (feedbackContext == null)
            {
                throw new ArgumentNullException(nameof(feedbackContext));
            }

            // Each message is dequeued before it is logged, so a flush empties the queue and a
            // second flush logs nothing new; if Log throws, the remaining messages stay queued.
            // The display strategy is always ShowSomewhere, whatever the message carries.
            while (m_MessageQueue.Count != 0)
            {
                var settingsServiceLogMessage = m_MessageQueue.Dequeue();
                feedbackContext.Log(
                        settingsServiceLogMessage.FeedbackServiceId,
                        settingsServiceLogMessage.MessageId,
                        DisplayStrategy.ShowSomewhere,
                        settingsServiceLogMessage.MessageCellParameters);
            }
        }

        private readonly Queue<SettingsServiceLogMessage> m_MessageQueue = new Queue<SettingsServiceLogMessage>();
    }
}
