/*
 * Warns the user about low memory when the private bytes limit is exceeded, acting as a reaction
 * strategy loaded as a DLC. PostAttach builds the message box title from two settings captions and
 * backdates the last warning time by one interval, so the first pass is not throttled.
 * PerformReactionStrategy checks several gates and then executes a command whose target calls
 * LogMessage. LogMessage logs a forced message box and records the time. Warnings are thereby
 * spaced at least s_MinimumPrivateBytesWarningFrequenceInSeconds apart, 300 by default.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    using System;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.SettingsService;
    using Siemens.Automation.CommonServices.FeedbackService.Resources;
    using Siemens.Automation.ComponentContracts;

    [InternalUse]
    internal class UserFeedbackMemory : IReactionStrategy, IDlc
    {
        private IFeedbackServiceExt m_FeedbackService;
        private MultiLanguageString m_MessageBoxTitle;
        private ISettingsService m_SettingsService;
        private IWorkingContext m_WorkingContext;
 /// <summary>
 /// Time of the last logged low memory warning in UTC. PostAttach sets its start value, and
 /// LogMessage updates it.
 /// </summary>
 private DateTime m_LastPrivateBytesWarningMessageDisplayTime;

        /// <summary>
        /// Instance field holding the spacing in seconds. SetMinimumGuiWarningTime changes it, and
        /// both the throttle check and PostAttach read it.
        /// </summary>
        private int s_MinimumPrivateBytesWarningFrequenceInSeconds = 300;

        internal UserFeedbackMemory()
        {
            //Empty
        }

        void IReactionStrategy.PerformReactionStrategy()
        {
            // The conditions are checked left to right and stop at the first false one. The memory
            // check runs only after the interval has passed, with a feedback service that has no
            // pending message box and an attached context.
            if (false == IsLastWarningMessageShownRecently(s_MinimumPrivateBytesWarningFrequenceInSeconds) &&
                m_FeedbackService != null &&
                m_FeedbackService.IsFeedbackMessageBoxPending == false &&
                m_WorkingContext != null &&
                false == m_WorkingContext.IsDetached &&
                AreSystemResourcesOnLimit())
            {
                ICommandProcessor commandProcessor = m_WorkingContext.DlcResolver.Get<ICommandProcessor>();
                ICommand command = commandProcessor.CreateCommand("Common.ShowResourcesLimitDialog", null, null,
                                                                  new ShowUserFeedbackCommandTarget(
                                                                      "Common.ShowResourcesLimitDialog", LogMessage));
                commandProcessor.Execute(command);
            }
        }

        /// <summary>
        /// Virtual so a subclass can substitute the memory condition.
        /// </summary>
        protected virtual bool AreSystemResourcesOnLimit()
        {
            return SystemResourceManager.IsPrivateBytesLimitExceeded();
        }

        protected void SetMinimumGuiWarningTime(int intervalInSeconds)
        {
            s_MinimumPrivateBytesWarningFrequenceInSeconds = intervalInSeconds;
        }

        private void LogMessage()
        {
            IFeedbackContext feedbackContext = m_FeedbackService.DefaultContext;
            // Without a default feedback context nothing is logged and the last warning time stays
            // unchanged, so the next pass may try again.
            if (feedbackContext != null)
            {
                string textResourceId = "LowMemoryWarning";
                MultiLanguageString previousTitle = feedbackContext.TitleMultiLanguageString;
                // The title is swapped for this single log call and put back right after it.
                feedbackContext.TitleMultiLanguageString = m_MessageBoxTitle;
                feedbackContext.Log("Automation-CommonServices-CommandProcessor",
                                             textResourceId,
                                             DisplayStrategy.MessageBoxForce,
                                             new MessageCellParameters((ILocationNavigator)null, String.Empty, false, null) );

                feedbackContext.TitleMultiLanguageString = previousTitle;
                m_LastPrivateBytesWarningMessageDisplayTime = DateTime.UtcNow; ;
            }
        }

        string IDlc.ClassName
        {
            get
            {
                return "UserFeedbackMemory";
            }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get
            {
                return m_WorkingContext;
            }
        }

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            m_WorkingContext = workingContext;
            return true;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return null;
        }

        void IDlc.Detach()
        {
            if (m_WorkingContext == null)
            {
                return;
            }
            if ((false == m_WorkingContext.IsDetached) && (false == m_WorkingContext.IsDetaching))
            {
                m_WorkingContext.Close();
            }
            m_WorkingContext = null;
        }

        /// <summary>
        /// Reads the stored context, so Attach must have run first; the two caption values feed
        /// only the message box title.
        /// </summary>
        void IDlc.PostAttach()
        {
            m_FeedbackService = SystemResourceManager.GetFeedbackService(m_WorkingContext);
            m_SettingsService = (ISettingsService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            Basics.Resources.ResourceIdentifier tempResourceId = m_SettingsService.GetValue<Basics.Resources.ResourceIdentifier>("Installation/OemCaptions/ProjectViewMainCaption");
            MultiLanguageString projectViewMainCaption = new MultiLanguageString(tempResourceId.ResourceId, tempResourceId.AssemblyName, tempResourceId.TypeName);

            tempResourceId = m_SettingsService.GetValue<Basics.Resources.ResourceIdentifier>("Installation/OemCaptions/ProjectViewSubCaption");
            MultiLanguageString projectViewSubCaption = new MultiLanguageString(tempResourceId.ResourceId, tempResourceId.AssemblyName, tempResourceId.TypeName);

            m_MessageBoxTitle = projectViewMainCaption + new MultiLanguageString(" ") + projectViewSubCaption;

            // With 300 seconds, the first check sees at least 300 elapsed seconds, which is not
            // below 300, so the first warning may appear at once.
            m_LastPrivateBytesWarningMessageDisplayTime  = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(s_MinimumPrivateBytesWarningFrequenceInSeconds));
        }

        void IDlc.PreDetach()
        {
            //Nothing to do
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                return PreDetachResults.CanClose;
            }
        }
        /// <summary>
        /// True when fewer than the given seconds have passed. For example, 120 seconds since the
        /// last warning with a limit of 300 blocks a new one.
        /// </summary>
        private bool IsLastWarningMessageShownRecently(int minimumDurationInSeconds)
        {
            if (DateTime.UtcNow.Subtract(m_LastPrivateBytesWarningMessageDisplayTime).TotalSeconds < minimumDurationInSeconds)
            {
                return true;
            }
            return false;
        }
    }
}
