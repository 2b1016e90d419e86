/*
 * Turns progress notifications into feedback service log calls that open, update and close a
 * message box for one progress at a time. Start resets the cancel and throttling state, picks an
 * id and logs a start message. Updates are logged only when the throttling check passes, and a
 * Cancel confirmation on the returned message cell is latched into the canceled flag. End logs a
 * closing message with the same id. Background instances use the background variants of the
 * message names and take their id from a generator, then from the returned cell's sequential
 * number; other instances use a fixed id.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.ProgressService.Logging;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal class FeedbackProgressConsumer : IProgressConsumer
    {
        private readonly bool m_IsBackground;
        private readonly IFeedbackService m_FeedbackService;

        /// <summary>
        /// Identifies the message cell for the update and end calls; set anew on each start.
        /// </summary>
        private long m_Id;
        /// <summary>
        /// Once true, it stays true until the next start, because updates only OR in cancel
        /// results.
        /// </summary>
        private bool m_IsCanceled;
        /// <summary>
        /// Last update that was actually logged; null means the next update is always logged.
        /// </summary>
        private MemorizedUpdateMessage m_LastUpdateMessage;

        /// <summary>
        /// Minimum gap between two logged updates with unchanged content of a finite progress; for
        /// example, an identical step 40 repeated after 300 ms is dropped, and after 1200 ms it is
        /// logged again.
        /// </summary>
        private const int c_SuppressUpdateMessageThrottleTimeInMs = 1000;
        /// <summary>
        /// Id used by non-background progresses, which get no generated id.
        /// </summary>
        private const long DefaultId = -1;
        
        #region Construction

		public FeedbackProgressConsumer(bool isBackground, IFeedbackService feedbackService)
		{
		    if (feedbackService == null)
                throw new ArgumentNullException("feedbackService");

			m_IsBackground = isBackground;
            m_FeedbackService = feedbackService;
		    m_IsCanceled = false;
		}

        #endregion

        #region IProgressConsumer Members

        public void NotifyStartProgress(ProgressData progressData)
        {
            if (progressData == null)
                throw new ArgumentNullException("progressData");

            ProgressLogging.Instance.UpdateProgressPercentage(0);
            // Clearing the memo makes the first update after a start always logged.
            m_LastUpdateMessage = null;
            m_IsCanceled = false;

            m_Id = m_IsBackground ? UniqueProgressIdGenerator.CreateId() : DefaultId;

            MessageCellParameters parameters;
            var data = progressData;
            // Without a success text, the short constructor is used; otherwise the success text,
            // success detailed text and checkbox value are passed as well. In both cases missing
            // caption and texts become empty multilingual texts, and the step starts at 0.
            if (data.SuccessText == null)
            {
                parameters =
                    new MessageCellParameters(
                        (ILocationNavigator)null,
                        m_Id, // Id
                        data.ProgressType == ProgressType.Finite, // IsFinit
                        data.Cancelable, // Cancelable
                        data.Caption ?? (MultilingualText)string.Empty, // Caption
                        data.Text ?? (MultilingualText)string.Empty, // Text
                        data.DetailedText ?? (MultilingualText)string.Empty, // DetailedText
                        0, // Step
                        data.Steps); // Steps
            }
            else
            {
                parameters =
                    new MessageCellParameters(
                        (ILocationNavigator)null,
                        m_Id, // Id
                        data.ProgressType == ProgressType.Finite, // IsFinit
                        data.Cancelable, // Cancelable
                        data.Caption ?? (MultilingualText)string.Empty, // Caption
                        data.Text ?? (MultilingualText)string.Empty, // Text
                        data.DetailedText ?? (MultilingualText)string.Empty, // DetailedText
                        0, // Step
                        data.Steps, // Steps
                        data.SuccessText,
                        data.SuccessDetailedText,
                        data.SuccessDoNotShowAgainCheckbox);
            }

            var messageCell = Log(ProgressMessageType.StartProgress, parameters);

            // Background progresses switch to the cell's sequential number so that later update
            // and end messages address that cell; if logging returned no cell, the generated id is
            // kept.
            if (m_IsBackground && messageCell != null)
            {
                // change id with the id of the messagecell
                m_Id = messageCell.SequentialNumber;
            }
        }

        public bool NotifyUpdateProgress(ProgressData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var message = new MemorizedUpdateMessage(data);

            // The percentage is recorded for every update, including throttled ones.
            ProgressLogging.Instance.UpdateProgressPercentage(data.Step);

            var isUpdateNecessary = MemorizedUpdateMessage.IsUpdateNecessary(
                m_LastUpdateMessage, 
                message, 
                c_SuppressUpdateMessageThrottleTimeInMs);
            if (isUpdateNecessary)
            {
                m_LastUpdateMessage = message;

                var parameters = new MessageCellParameters(
                    (ILocationNavigator)null,
                    m_Id,
                    data.Text ?? (MultilingualText)string.Empty,
                    data.DetailedText ?? (MultilingualText)string.Empty,
                    data.Step);

                var messageCell = Log(ProgressMessageType.UpdateProgress, parameters);

                // The |= keeps an earlier cancel even if a later cell reports another result.
                if (messageCell != null)
                {
                    // If the message is Canceled, inform the background process
                    m_IsCanceled |= messageCell.ConfirmationResult == ConfirmationResult.Cancel;
                }
            }

            // Throttled updates still return the latest known cancel state.
            return m_IsCanceled;
        }

        public void NotifyEndProgress()
        {
            var parameters = new MessageCellParameters((ILocationNavigator)null, m_Id);

            Log(ProgressMessageType.EndProgress, parameters);
            // The canceled flag is not reset here, so IsProgressCanceled keeps reporting a cancel
            // until the next start.
            m_LastUpdateMessage = null;
        }

        public bool IsProgressCanceled()
        {
            return m_IsCanceled;
        }

        #endregion

        #region Private BusinessLogic and Helpers

        private enum ProgressMessageType
        {
            StartProgress,
            EndProgress,
            UpdateProgress
        }

        /// <summary>
        /// Maps each message kind to its plain or background message name; an undefined enum value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private string ProgressMessageTypeToString(ProgressMessageType messageType)
        {
            string result;
            switch (messageType)
            {
                case ProgressMessageType.StartProgress:
                    result = m_IsBackground ? "StartBackgroundProgress" : "StartProgress";
                    break;

                case ProgressMessageType.EndProgress:
                    result = m_IsBackground ? "EndBackgroundProgress" : "EndProgress";
                    break;

                case ProgressMessageType.UpdateProgress:
                    result = m_IsBackground ? "ContinueBackgroundProgress" : "ContinueProgress";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("messageType");
            }

            return result;
        }

        #endregion

        #region Private log function wrapper 

        /// <summary>
        /// Every message goes through the default context with the same xid and a forced message
        /// box display strategy; the returned cell may be null, which callers check.
        /// </summary>
        private IMessageCell Log(ProgressMessageType messageType, MessageCellParameters parameters)
        {
            var xid = "Siemens.Automation.FrameApplication.Progress";
            return m_FeedbackService.DefaultContext.Log(
                xid,
                ProgressMessageTypeToString(messageType),
                DisplayStrategy.MessageBoxForce,
                parameters);
        }

        #endregion
    }
}
