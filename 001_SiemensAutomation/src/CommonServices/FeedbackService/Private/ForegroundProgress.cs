/*
 * Shows progress dialogs in the foreground process by turning progress calls into feedback message
 * cells. It serves both its own callers and the progress that background processes open through
 * it. Descriptions registered with RegisterProgressInfo are kept in a static table keyed by
 * service number and then by message number. OpenProgress looks a description up, creates a start
 * message cell and uses the cell's sequential number as the progress id. Open ids map to their
 * description for updates and closing, and background ids map to their progress id so that a
 * crashed background's progress can be closed. A cancel from the dialog is remembered in a list
 * that IsCanceled reads.
 */
namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices.ApplicationLifeCycle;
    using Siemens.Automation.CommonTrace;
    using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;
    using Siemens.Automation.ComponentContracts;

    [InternalUse]
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "correctly implemented.")]
    internal sealed class ForegroundProgress : IProgressService, IDisposable
    {
        //--------------------------------------------------------------------
        // Private Static Data Members
        //--------------------------------------------------------------------
        private static readonly SortedDictionary<int, SortedDictionary<int, ProgressInfo>> s_RegisteredProgressInfos = new SortedDictionary<int, SortedDictionary<int, ProgressInfo>>();

        private static readonly ITrace s_Tracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.FeedbackService");

        //--------------------------------------------------------------------
        // Private Data Members
        //--------------------------------------------------------------------
        private readonly IFeedbackContext m_OldFeedbackContext;
        private readonly IBackgroundAccess m_BackgroundAccess;
        /// <summary>
        /// Held as object and cast to IDisposable when it is returned. Non-null means progress is
        /// enabled for this instance's own callers.
        /// </summary>
        private object m_ProgressEnabler;
        private readonly IFeedbackService m_FeedbackService;
        /// <summary>
        /// Maps each open progress id's unique value to the description it was opened with. An
        /// entry is added on open and removed on close.
        /// </summary>
        private readonly SortedDictionary<long, ProgressInfo> m_ActiveProgressIds = new SortedDictionary<long, ProgressInfo>();
        /// <summary>
        /// Maps a background id to its open progress id. A background id can have only one open
        /// progress here, because a second Add with the same key throws ArgumentException.
        /// </summary>
        private readonly SortedDictionary<int, ProgressId> m_ActiveBackgroundProgressIds = new SortedDictionary<int, ProgressId>();
        /// <summary>
        /// Unique values whose dialog returned Cancel. Entries are only ever added; closing a
        /// progress leaves its entry in place.
        /// </summary>
        private readonly List<long> m_Canceled = new List<long>();

        //--------------------------------------------------------------------
        // Constructors
        //--------------------------------------------------------------------
        [SuppressMessage("Microsoft.Design", "CA1013:OverloadOperatorEqualsOnOverloadingAddAndSubtract", Justification = "This is a false positive. The Add method does not have overloading which instantiates the interface IFeedbackService.")]
        internal ForegroundProgress(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The service is loaded with "as", so it can be null. Its default context is captured
            // once here, and all later flushing and logging goes through it.
            this.m_FeedbackService = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            if (this.m_FeedbackService != null)
            {
                this.m_OldFeedbackContext = this.m_FeedbackService.DefaultContext;
            }

            this.m_BackgroundAccess = (IBackgroundAccess)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.BackgroundAccess");
            // Subscribes to notifications of background process errors. Dispose detaches the
            // handler, so this instance stays subscribed until it is disposed.
            this.m_BackgroundAccess.BackgroundProcessErrorEvent += this.BackgroundProcessErrorEvent;
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        ProgressId IProgressService.OpenProgress(ProgressParameters parameters)
        {
            return this.OpenProgress(parameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        void IProgressService.UpdateProgress(ProgressId progressId, ProgressUpdateParameters parameters)
        {
            // the checks for correct user parameter inputs should be always enabled.
            if (progressId == null)
            {
                throw new ArgumentNullException("progressId");
            }

            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            this.UpdateProgress(progressId, parameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        bool IProgressService.IsCanceled(ProgressId progressId)
        {
            return this.IsCanceled(progressId);
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        void IProgressService.CloseProgress(ProgressId progressId)
        {
            if (progressId == null)
            {
                throw new ArgumentNullException("progressId");
            }

            this.CloseProgress(progressId);
        }

        void IProgressService.RegisterProgressInfo(ProgressInfo progressInfo)
        {
            if (progressInfo == null)
            {
                throw new ArgumentNullException("progressInfo");
            }

            // The table is static, so descriptions registered through any instance are visible to
            // all of them. The first message of a service creates that service's inner table: for
            // example, service 5 with message 1 creates it, and message 2 is then added to the
            // same table.
            var serviceNumber = progressInfo.ServiceNumber;
            var messageId = progressInfo.MessageId;
            if (s_RegisteredProgressInfos.ContainsKey(serviceNumber) == false)
            {
                var sortedDictionary = new SortedDictionary<int, ProgressInfo> { { messageId, progressInfo } };
                s_RegisteredProgressInfos.Add(serviceNumber, sortedDictionary);
            }
            else if (s_RegisteredProgressInfos[serviceNumber].ContainsKey(messageId) == false)
            {
                s_RegisteredProgressInfos[serviceNumber].Add(messageId, progressInfo);
            }
            else
            {
                // For a message id that is already registered, only that entry of the service
                // is replaced; its other registered messages are kept.
                s_RegisteredProgressInfos[serviceNumber][messageId] = progressInfo;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        IDisposable IProgressService.EnableProgress()
        {
            // check what happens if accidental nesting occurs, i.e. someone calls this method again
            if (this.m_ProgressEnabler != null)
            {
                // Calling EnableProgress again before the first enabler is disposed throws.
                throw new InvalidOperationException("Progress has already been enabled. Unsupported nesting detected.");
            }

            this.m_ProgressEnabler = new ProgressEnabler(this.DisableProgress);
            return (IDisposable)this.m_ProgressEnabler;
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        bool IProgressService.IsProgressEnabled
        {
            get
            {
                return this.IsProgressEnabled;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        public void Dispose()
        {
            // Only the event handler is detached. An enabler that is still outstanding keeps
            // progress enabled.
            this.m_BackgroundAccess.BackgroundProcessErrorEvent -= this.BackgroundProcessErrorEvent;
        }

        private bool IsProgressEnabled
        {
            get
            {
                return this.m_ProgressEnabler != null;
            }
        }

        //--------------------------------------------------------------------
        // Private Methods
        //--------------------------------------------------------------------
        private void DisableProgress()
        {
            this.m_ProgressEnabler = null;
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "correctly implemented.")]
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "See CR #187302967")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Only the validation of the callback delegates.")]
        private void BackgroundProcessErrorEvent(object sender, BackgroundProcessErrorEventArgs args)
        {
            // Only a progress opened for the failed background is closed. Events for other
            // background ids are ignored.
            if (this.m_ActiveBackgroundProgressIds.ContainsKey(args.BackgroundId))
            {
                var progressId = this.m_ActiveBackgroundProgressIds[args.BackgroundId];

                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("BackgroundProcessErrorEvent(object sender, BackgroundProcessErrorEventArgs args)", string.Format("### Progress #### Foreground: The background with Id:{0} has crashed and therefore the Progress {1} must be closed.", args.BackgroundId, progressId.UniqueValue));
                }

                // The stored id is a background progress, so CloseProgress goes ahead even while
                // this instance's own progress is disabled, and it logs the end-of-background
                // message.
                this.CloseProgress(progressId);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Will be handled in CR #182663138")]
        private ProgressId OpenProgress(ProgressParameters parameters)
        {
            // Background requests bypass the enable check, so a background process can open a
            // dialog here without this instance being enabled.
            if (this.IsProgressEnabled || parameters.IsInBackground)
            {
                ProgressId progressId = null;

                SortedDictionary<int, ProgressInfo> dictPerService;
                // A service with no registered descriptions yields a null id, not an error.
                if (s_RegisteredProgressInfos.TryGetValue(parameters.ServiceNumber, out dictPerService))
                {
                    // Indexing the inner table throws KeyNotFoundException when this message
                    // number is not registered for the service. A missing service, by contrast,
                    // falls through and returns null.
                    var progressInfo = dictPerService[parameters.MessageNumber];

                    if (progressInfo != null)
                    {
                        var title = new MultiLanguageString(progressInfo.DialogTitle, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName);
                        var coreText = new MultiLanguageString(progressInfo.CoreText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.CoreTextParams);
                        var detailedText = new MultiLanguageString(progressInfo.DetailedText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.DetailedTextParams);

                        MessageCellParameters messageCellParameters;
                        if (progressInfo.SuccessMessage != null)
                        {
                            // When a success message is defined, its texts are added to the cell
                            // parameters. The last argument only says whether the
                            // do-not-show-again value is set, not what that value is.
                            messageCellParameters = new MessageCellParameters(null, 0, progressInfo.IsFinite, progressInfo.IsInterruptable, title, coreText, detailedText, 0, 100, new MultiLanguageString(progressInfo.SuccessMessage.CoreText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.SuccessCoreTextParams), new MultiLanguageString(progressInfo.SuccessMessage.DetailedText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.SuccessDetailedTextParams), progressInfo.SuccessMessage.DoNotShowAgainCheckbox.HasValue);
                        }
                        else
                        {
                            messageCellParameters = new MessageCellParameters(null, 0, progressInfo.IsFinite, progressInfo.IsInterruptable, title, coreText, detailedText, 0, 100);
                        }

                        // The message name selects a background start or a foreground start.
                        var messageCell = this.m_FeedbackService.CreateMessageCell("Siemens.Automation.FrameApplication.Progress", parameters.IsInBackground ? "StartBackgroundProgress" : "StartProgress", null, messageCellParameters);

                        // now set message cell parameter stating the sequential number of the message cell, which is also the unique progress id
                        messageCellParameters.GetParameters()[0] = messageCell.SequentialNumber;

                        // The start cell is flushed through the context captured in the
                        // constructor, with the message box forced.
                        this.m_OldFeedbackContext.FlushDelayed(messageCell, DisplayStrategy.MessageBoxForce);

                        // The cell's sequential number becomes the id's unique value. For example,
                        // cell 42 opened for background 7 gives the id (42, true, 7); the tables
                        // then map 42 to the description and 7 to that id.
                        progressId = new ProgressId(messageCell.SequentialNumber, parameters.IsInBackground, parameters.BackgroundId);
                        // Add throws ArgumentException if this unique value is already open.
                        this.m_ActiveProgressIds.Add(progressId.UniqueValue, progressInfo);

                        if (progressId.IsBackgroundProgress)
                        {
                            this.m_ActiveBackgroundProgressIds.Add(parameters.BackgroundId, progressId);
                        }

                        if (s_Tracer.IsDebugAllowed)
                        {
                            s_Tracer.Debug("IProgressService.OpenProgress(ProgressParameters parameters)", string.Format("### Progress #### Foreground: The progess with Id:{0} was opened.", progressId.UniqueValue));
                        }
                    }
                }

                return progressId;
            }

            // Placeholder id for a foreground request made while progress is disabled. It differs
            // from the null returned when the service has no descriptions.
            return new ProgressId(-1, false, -1);
        }

        private void UpdateProgress(ProgressId progressId, ProgressUpdateParameters parameters)
        {
            if (this.IsProgressEnabled || progressId.IsBackgroundProgress)
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.UpdateProgress(ProgressId, ProgressUpdateParameters)", string.Format("### Progress #### Foreground: The progess Id:{0} was updated.", progressId.UniqueValue));
                }

                // Indexing throws KeyNotFoundException for an id that is not open, such as the
                // placeholder id or an id that was already closed.
                var progressInfo = this.m_ActiveProgressIds[progressId.UniqueValue];
                if (progressInfo != null)
                {
                    var alternateMessageName = parameters.AlternateMessageName;
                    SimpleMessage message = null;

                    // A named alternate message replaces the main texts for this update. An
                    // unknown name is traced as an error and throws ArgumentException.
                    if (!string.IsNullOrEmpty(alternateMessageName))
                    {
                        AlternateMessage alternateMessage;
                        if (progressInfo.AlternateMessages.TryGetValue(alternateMessageName, out alternateMessage))
                        {
                            message = alternateMessage;
                        }
                        else
                        {
                            string message2 = string.Format("Unexpected alternate message name: '{0}'", alternateMessageName);
                            s_Tracer.Error("UpdateProgress", message2);
                            throw new ArgumentException(message2);
                        }
                    }

                    // Without an alternate message, the description itself supplies the core and
                    // detailed texts.
                    if (message == null)
                    {
                        message = progressInfo;
                    }

                    var coreText = new MultiLanguageString(message.CoreText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.CoreTextParams);
                    var detailedText = new MultiLanguageString(message.DetailedText, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, parameters.DetailedTextParams);
                    var messageCellParameters = new MessageCellParameters(null, progressId.UniqueValue, coreText, detailedText, parameters.Percentage);

                    // The log call returns the dialog's confirmation, and Cancel is the only
                    // result that is acted on.
                    var confirmationResult = this.m_OldFeedbackContext.Log("Siemens.Automation.FrameApplication.Progress", progressId.IsBackgroundProgress ? "ContinueBackgroundProgress" : "ContinueProgress", DisplayStrategy.MessageBoxForce, messageCellParameters).ConfirmationResult;

                    if (confirmationResult == ConfirmationResult.Cancel)
                    {
                        // The check keeps each canceled id in the list once, even if several
                        // updates see Cancel.
                        if (this.m_Canceled.Contains(progressId.UniqueValue) == false)
                        {
                            if (s_Tracer.IsDebugAllowed)
                            {
                                s_Tracer.Debug("IProgressService.UpdateProgress(ProgressId, ProgressUpdateParameters)", string.Format("### Progress #### Foreground: The progess Id:{0} was canceld. " + "The progressId was added to the cancelList ", progressId.UniqueValue));
                            }

                            this.m_Canceled.Add(progressId.UniqueValue);
                        }
                    }
                }
            }
        }

        private bool IsCanceled(ProgressId progressId)
        {
            // The answer comes only from the local cancel list, so a cancel shows up here only
            // after an UpdateProgress call has seen it.
            if (this.IsProgressEnabled || progressId.IsBackgroundProgress)
            {
                // check of contains is cheaper then try catch
                var canceled = this.m_Canceled.Contains(progressId.UniqueValue);

                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IIProgressService.IsCanceled(ProgressId )", string.Format("### Progress #### Foreground: The  progess with  Id:{0} has the following Cancel-State:{1}", progressId.UniqueValue, canceled));
                }

                return canceled;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Will be handled in CR #182663138")]
        private void CloseProgress(ProgressId progressId)
        {
            // Closing a foreground progress while disabled returns silently, while closing an
            // unknown id while enabled throws.
            if (this.IsProgressEnabled || progressId.IsBackgroundProgress)
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.CloseProgress(ProgressId)", string.Format("### Progress #### Foreground: The progess with Id:{0} was closed.", progressId.UniqueValue));
                }

                ProgressInfo progressInfo;
                this.m_ActiveProgressIds.TryGetValue(progressId.UniqueValue, out progressInfo);

                if (progressInfo != null)
                {
                    // Both tables are cleared before the end message is logged, so the id already
                    // counts as closed even if logging throws.
                    this.m_ActiveProgressIds.Remove(progressId.UniqueValue);
                    if (progressId.IsBackgroundProgress)
                    {
                        this.m_ActiveBackgroundProgressIds.Remove(progressId.BackgroundId);
                    }

                    var messageCellParameters = new MessageCellParameters(null, progressId.UniqueValue);
                    this.m_OldFeedbackContext.Log("Siemens.Automation.FrameApplication.Progress", progressId.IsBackgroundProgress ? "EndBackgroundProgress" : "EndProgress", DisplayStrategy.MessageBoxForce, messageCellParameters);
                }
                else
                {
                    // Reached for an id that was never opened or was already closed, which
                    // includes a second close of the same id.
                    throw new ArgumentException("Inactive progress Id could not be closed", "progressId");
                }
            }
        }
    }
}
