using System;

using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// This class is a wrapper for a long running process with visible progress feedback.
    /// The typical usage is within a foreach loop or any other kind of loop. The progress dialog
    /// is started with the StartProgress method. Inside the loop ContinueProgress can be called. If you have a
    /// finite process - which is a progress with a max value - you can use the method StepIt
    /// instead of ContinueProgress. In this case the progress value is incremented (by 1). The
    /// value will be silently set to min value if the max value is reached.
    /// 
    /// When the loop is finished the EndProgress method must be called.
    /// 
    /// If the instance is disposed while the progress is still started, the EndProgress method is called.
    /// 
    /// If calling StartProgress and EndProgress is enforced, nesting is not supported. Otherwise
    /// StartProgress may be called repeatedly; nested calls only continue the progress.
    /// </summary>
    [Private]
    public sealed class ProgressWindow : IDisposable {


        // ID of the progress service
        private const string s_ProgressServiceId = "Siemens.Automation.FrameApplication.Progress";

        // The feedback agent for the progress feedback
        private readonly IFeedbackService m_FeedbackService;

        // Flags for progress
        private int m_Started;
        /// <summary>
        /// This is set from the confirmation result of the latest continue message. When it is
        /// true, EndProgress skips the final full-bar update.
        /// </summary>
        private bool m_IsCanceled;

        /// <summary>
        /// m_Started counts starts. StartProgress adds one, and EndProgress always removes one,
        /// even when logging throws.
        /// </summary>
        private bool IsStarted {
            get { return (m_Started > 0); }
        }
        private readonly bool m_EnforceCallingStartEndProgress;
        /// <summary>
        /// A fresh id replaces this on the outermost StartProgress call; nested calls keep it. Every
        /// logged message carries the current id.
        /// </summary>
        private long m_CurrentProgressId;

        /// <summary>
        /// Gets the current progress id.
        /// </summary>
        internal long CurrentProgressId {
            get { return m_CurrentProgressId; }
        }

        #region Start parameter
        private bool m_IsFinite;

        /// <summary>
        /// If true the progress dialog is in finite mode. The progress dialog
        /// uses the CurrentValue property to set the progress-bar value.
        /// If false the progress-bar uses a marquee mode and CurrentValue property is not used
        /// </summary>
        public bool IsFinite {
            get { return m_IsFinite; }
            set { m_IsFinite = value; }
        }

        private bool m_Interruptible = true;

        /// <summary>
        /// If assigned to true the progress dialog is interruptible - by a cancel button.
        /// </summary>
        public bool Interruptible {
            get { return m_Interruptible; }
            set { m_Interruptible = value; }
        }

        private string m_Caption;

        /// <summary>
        /// The caption of the progress dialog
        /// </summary>
        public string Caption {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        private string m_ProgressCoreText;

        /// <summary>
        /// The long main message, e. g.
        /// "An operation will be executed, it may take some time..."
        /// </summary>
        public string ProgressCoreText {
            get { return m_ProgressCoreText; }
            set { m_ProgressCoreText = value; }
        }

        private string m_ProgressText;

        /// <summary>
        /// The short sub message, e. g.
        /// "Step 1: some more information"
        /// </summary>
        public string ProgressText {
            get { return m_ProgressText; }
            set { m_ProgressText = value; }
        }

        private int m_MinProgressValue;

        /// <summary>
        /// The minimun value of the progress-bar range. Is only valid if the IsFinite property has true.
        /// Default value is zero
        /// </summary>
        public int MinProgressValue {
            get { return m_MinProgressValue; }
            set {
                m_MinProgressValue = value;
                // Keep the current value within the range.
                if (m_CurrentValue < m_MinProgressValue) {
                    m_CurrentValue = m_MinProgressValue;
                }
            }
        }

        private int m_MaxProgressValue = 100;
        /// <summary>
        /// The maximun value of the progress-bar range. Is only valid if the IsFinite property has true.
        /// Default value is 100
        /// </summary>
        public int MaxProgressValue {
            get { return m_MaxProgressValue; }
            set { m_MaxProgressValue = value; }
        }

        private int m_CurrentValue;
        public int CurrentValue {
            get { return m_CurrentValue; }
            set {
                // Both bounds are inclusive. With the defaults 0 and 100, the values 0 and 100 are
                // accepted and 101 throws.
                if (value < m_MinProgressValue || value > m_MaxProgressValue) {
                    throw new ArgumentOutOfRangeException("value", (object)value,
                        "The current value you are trying to set is out of range. " +
                        "The valid range: min <= value => max values.");
                }
                m_CurrentValue = value;
            }
        }

        private string m_SuccessCoreText = "";
        /// <summary>
        /// The value which will be used when the progress dialog was shutdown by calling Progress.End() method.
        /// </summary>
        public string SuccessCoreText {
            get { return m_SuccessCoreText; }
            set { m_SuccessCoreText = value; }
        }

        private string m_SuccessMessage = "";
        /// <summary>
        /// The message which will be used when the progress dialog was shutdown by calling Progress.End() method.
        /// </summary>
        public string SuccessMessage {
            get { return m_SuccessMessage; }
            set { m_SuccessMessage = value; }
        }
        #endregion

        #region Style properties
        private bool m_SuccessBypassEnabled = true;
        /// <summary>
        /// Passed together with the success message when the progress is started.
        /// </summary>
        public bool SuccessBypassEnabled {
            get { return m_SuccessBypassEnabled; }
            set { m_SuccessBypassEnabled = value; }
        }
        private bool m_SuccessMessageDisplayed = true;

        /// <summary>
        /// If true, the SuccessCoreText and SuccessMessage are displayed when the progress dialog is shuted down.
        /// </summary>
        public bool SuccessMessageDisplayed {
            get { return m_SuccessMessageDisplayed; }
            set { m_SuccessMessageDisplayed = value; }
        }
        #endregion

        /// <summary>
        /// Constructor with feedback service for progress feedback.
        /// </summary>
        /// <param name="feedbackService">The feedback-service where the progress will be logged to.</param>
        public ProgressWindow(IFeedbackService feedbackService)
            : this(feedbackService, true) {
        }
        /// <summary>
        /// Constructor with feedback service for progress feedback.
        /// </summary>
        /// <param name="feedbackService">The feedback-service where the progress will be logged to.</param>
        /// <param name="enforceCallingStartEndProgress">
        /// If true, the start and end method must be called to start and end the progress dialog
        /// and nesting is not supported.
        /// If false, nested calls of the start method only continue the progress.
        /// </param>
        public ProgressWindow(IFeedbackService feedbackService, bool enforceCallingStartEndProgress) {
            if (feedbackService == null) {
                throw new ArgumentNullException("feedbackService", "FeedbackService parameter is null");
            }

            this.m_FeedbackService = feedbackService;
            this.m_EnforceCallingStartEndProgress = enforceCallingStartEndProgress;
        }

        /// <summary>
        /// Dispose of the progress.
        /// Here we implement only the minimum. The full implementation is based on the dispose pattern.
        /// See http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=VS.90).aspx
        /// </summary>
        public void Dispose() {
            // This is guarded because EndProgress throws when no progress is started.
            if (IsStarted) {
                this.EndProgress();
            }
        }

        /// <summary>
        /// Starts the progress window if not already started. After calling this method
        /// the progress is started.
        /// </summary>
        public IMessageCell StartProgress() {
            // If we enforce the start and stop then nesting is not allowed.
            if (m_EnforceCallingStartEndProgress && m_Started > 0) {
                // This throws before any state changes, so the running progress keeps its counter
                // and id.
                throw new NotSupportedException("One progress dialog has already been started. Nesting progress dialogs is not supported.");
            }
            // A new start clears any cancel state left by an earlier run of the same instance.
            m_IsCanceled = false;
            m_Started++;
            if (1 == m_Started) {
                m_CurrentProgressId = UniqueProgressMessageIdGenerator.GetUniqueProgressId();
            }

            // Only the outermost start in enforced mode logs a start message. Without enforcement,
            // no start message is ever logged and every start is logged as a continue.
            if ((m_EnforceCallingStartEndProgress && 1 == m_Started)) {
                return LogMessage(MessageIds.StartProgress);
            }
            else {
                return ContinueProgress();
            }
        }

        /// <summary>
        /// Continues the progress. The progress must have been started before.
        /// The current texts and the current value are logged and the cancel state is updated.
        /// </summary>
        public IMessageCell ContinueProgress() {
            if (!IsStarted) {
                throw new NotSupportedException("Progress dialog must be started before calling the continue method.");
            }
            IMessageCell l_Message = LogMessage(MessageIds.ContinueProgress);
            // Cancellation is read from the answer to this message, so it only changes when a
            // continue message is logged.
            m_IsCanceled = IsCanceled(l_Message);
            return l_Message;
        }

        /// <summary>
        /// Calls internally the <see cref="M:ContinueProgress"/> after incrementing the progress value
        /// </summary>
        /// <returns>+1 is added to the <see cref="P:CurrentValue"/> variable. If the MaxProgressValue
        /// is reached the value is reset to MinProgressValue, then the progress is continued by calling
        /// the method <see cref="M:ContinueProgress"/> </returns>
        public IMessageCell StepIt() {
            return StepIt(1);
        }

        /// <summary>
        /// Increase the progress with step size
        /// </summary>
        /// <param name="stepValue">The step size.</param>
        /// <returns>
        /// the step size is added to the <see cref="P:CurrentValue"/> variable. If the MaxProgressValue
        /// is reached the value is reset to MinProgressValue, then the progress is continued by calling
        /// the method <see cref="M:ContinueProgress"/>
        /// </returns>
        public IMessageCell StepIt(int stepValue) {
            // Reaching the maximum wraps to the minimum, so stepping never leaves the bar full.
            // With range 0..100 and value 98, a step of 2 gives 0 and a step of 1 gives 99.
            int newValue = CurrentValue + stepValue;
            if (newValue >= m_MaxProgressValue) {
                newValue = m_MinProgressValue;
            }
            // This goes through the range check, so a negative step that lands below
            // MinProgressValue throws before anything is logged.
            CurrentValue = newValue;
            return ContinueProgress();
        }

        /// <summary>
        /// Ends the progress. The progress dialog is only closed when calling start and end is enforced
        /// and this is the outermost started progress. Otherwise the progress is only continued.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the success message is displayed and the progress was not canceled, the current value is set
        /// to the maximum value before the progress is ended.
        /// </para>
        /// <para>
        /// The same instance can be used again after the end method is called.
        /// </para>
        /// </remarks>
        public IMessageCell EndProgress() {
            if (!IsStarted) {
                throw new NotSupportedException("Progress dialog must be started before calling the continue method.");
            }
            // The finally block lowers the counter even if logging fails, so a failed end does not
            // leave the instance counted as started.
            try {
                // With enforcement, the counter can only be 1 here, because nesting is rejected at
                // start.
                if (m_EnforceCallingStartEndProgress && 1 == m_Started) {
                    if (m_SuccessMessageDisplayed == true && !m_IsCanceled) {
                        // Shows the bar full before the end message, but only when the run was not
                        // canceled and the success message is displayed.
                        CurrentValue = MaxProgressValue;
                        LogMessage(MessageIds.ContinueProgress);
                    }
                    return LogMessage(MessageIds.EndProgress);
                }
                else {
                    // Without enforcement, ending never logs an end message. It only logs another
                    // continue.
                    return ContinueProgress();
                }
            }
            finally {
                m_Started--;
            }
        }


        /// <summary>
        /// Determines whether last progress tasks was successfully executed.
        /// </summary>
        /// <param name="message">
        /// The message cell.
        /// </param>
        /// <returns>
        /// True if last progress tasks was successfully executed. Otherwise returns false.
        /// </returns>
        public static bool IsSucceeded(IMessageCell message) {
            if (message == null) {
                throw new ArgumentNullException("message");
            }

            // Any result other than Ok, including Cancel, counts as not succeeded.
            return (message.ConfirmationResult == ConfirmationResult.Ok);
        }


        /// <summary>
        /// Determines whether last progress was canceled.
        /// </summary>
        /// <param name="message">
        /// The message cell.
        /// </param>
        /// <returns>
        /// True if last progress was canceled. Otherwise returns false.
        /// </returns>
        public static bool IsCanceled(IMessageCell message) {
            if (message == null) {
                throw new ArgumentNullException("message");
            }

            // A result that is neither Ok nor Cancel makes both IsSucceeded and IsCanceled return
            // false.
            return (message.ConfirmationResult == ConfirmationResult.Cancel);
        }



        // Returns the valid string. If the str parameter is null an empty string is returned.
        private static string GetValidString(string str) {
            // Keeps null texts out of the parameter arrays sent to the feedback service.
            return str ?? string.Empty;
        }

        private IMessageCell LogMessage(string messageId) {
            MessageCellParameters l_Parameter = null;
            switch (messageId) {
                case MessageIds.StartProgress:
                    l_Parameter = CreateStartProgressParameters();
                    break;
                case MessageIds.ContinueProgress:
                    l_Parameter = CreateContinueProgressParameters();
                    break;
                case MessageIds.EndProgress:
                    l_Parameter = CreateEndProgressParameters();
                    break;
                default:
                    // Any other id is logged with null parameters. All callers here pass one of
                    // the MessageIds constants.
                    break;
            }
            // MessageBoxForce is used for every progress message: start, continue and end alike.
            return m_FeedbackService.DefaultContext.Log(s_ProgressServiceId, messageId, DisplayStrategy.MessageBoxForce, l_Parameter);
        }

        private MessageCellParameters CreateStartProgressParameters() {
            // There are two layouts: eight values without the success texts, and eleven with them
            // appended. Positions are fixed, so reordering changes what the receiver of the
            // message reads.
            if (m_SuccessMessageDisplayed == false) {
                object[] l_Values = new object[] { 
              m_CurrentProgressId,
              m_IsFinite,
              m_Interruptible,
              GetValidString(this.m_Caption),
              GetValidString(m_ProgressCoreText),
              GetValidString(m_ProgressText), //varProgressText
              m_MinProgressValue,
              m_MaxProgressValue };
                return new MessageCellParameters(null, l_Values);
            }
            else {
                object[] l_Values = new object[]{
              m_CurrentProgressId,
              m_IsFinite,
              m_Interruptible,
              GetValidString(m_Caption),
              GetValidString(m_ProgressCoreText),
              GetValidString(m_ProgressText), //varProgressText
              m_MinProgressValue,
              m_MaxProgressValue,
              m_SuccessCoreText,
              m_SuccessMessage,
              m_SuccessBypassEnabled
            };

                return new MessageCellParameters(null, l_Values);
            }
        }

        private MessageCellParameters CreateContinueProgressParameters() {
            // A continue message carries only the id, both texts and the value. Caption, range and
            // flags are sent once, at start.
            var l_Parameter = new MessageCellParameters(null, new object[]{
              m_CurrentProgressId,
              GetValidString(m_ProgressCoreText),
              GetValidString(m_ProgressText), 
              CurrentValue
            });
            return l_Parameter;
        }
        private MessageCellParameters CreateEndProgressParameters() {
            // The end message carries only the id of the progress it ends.
            var l_Parameter = new MessageCellParameters(null, new object[]{m_CurrentProgressId});
            return l_Parameter;
        }

        #region Message IDs
        private static class MessageIds {
            public const string StartProgress = "StartProgress";
            public const string ContinueProgress = "ContinueProgress";
            public const string EndProgress = "EndProgress";
        }
        #endregion Message IDs
    }
}
