/*
 * Warns the user when GUI resources near or reach their limit, acting as a reaction strategy
 * loaded as a DLC. PostAttach builds a message box title from two settings captions and backdates
 * the last warning time. Each PerformReactionStrategy call checks several gates and then executes
 * a command whose target calls LogMessage. LogMessage logs a forced message box through the
 * feedback service and records the time. As a result, warnings are at least
 * MinimumGuiWarningFrequenceInSeconds apart, 60 by default.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    using System;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.SettingsService;
    using Siemens.Automation.CommonServices.FeedbackService.Resources;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Diagnostics.Client;

    [InternalUse]
    internal class UserFeedbackGDIUserHandleWarning : IReactionStrategy, IDlc
    {
        private IFeedbackServiceExt m_FeedbackService;
        private MultiLanguageString m_MessageBoxTitle;
        private ISettingsService m_SettingsService;
        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Time of the last logged warning in UTC. PostAttach sets its start value, and afterwards
        /// only LogMessage updates it.
        /// </summary>
        private DateTime m_LastGuiResourcesWarningMessageDisplayTime;

        /// <summary>
        /// Minimum spacing between warnings, in seconds. The throttle check and the backdated start
        /// time both read it, and subclasses change it through SetMinimumGuiWarningTime.
        /// </summary>
        private int MinimumGuiWarningFrequenceInSeconds = 60;



        internal UserFeedbackGDIUserHandleWarning()
        {
            //Empty
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                return PreDetachResults.CanClose;
            }
        }

        string IDlc.ClassName
        {
            get
            {
                return "UserFeedbackGDIUserHandleWarning";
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

        void IDlc.PostAttach()
        {
            m_FeedbackService = SystemResourceManager.GetFeedbackService(m_WorkingContext);

            m_SettingsService = (ISettingsService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            // Each caption is read as a resource identifier and built into a MultiLanguageString.
            // The title is the main caption, a space, then the sub caption.
            Basics.Resources.ResourceIdentifier tempResourceId = m_SettingsService.GetValue<Basics.Resources.ResourceIdentifier>("Installation/OemCaptions/ProjectViewMainCaption");
            MultiLanguageString projectViewMainCaption = new MultiLanguageString(tempResourceId.ResourceId, tempResourceId.AssemblyName, tempResourceId.TypeName);

            tempResourceId = m_SettingsService.GetValue<Basics.Resources.ResourceIdentifier>("Installation/OemCaptions/ProjectViewSubCaption");
            MultiLanguageString projectViewSubCaption = new MultiLanguageString(tempResourceId.ResourceId, tempResourceId.AssemblyName, tempResourceId.TypeName);

            m_MessageBoxTitle = projectViewMainCaption + new MultiLanguageString(" ") + projectViewSubCaption;

            // Backdating by exactly one interval lets the first warning through. The first check
            // sees at least 60 elapsed seconds, which is not below 60.
            m_LastGuiResourcesWarningMessageDisplayTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(MinimumGuiWarningFrequenceInSeconds));

        }

        void IDlc.PreDetach()
        {
            //Nothing to do
        }

        void IReactionStrategy.PerformReactionStrategy()
        {
            // The conditions are checked left to right and stop at the first false one. The
            // resource check therefore runs only when the interval has passed, a feedback service
            // exists with no pending message box, and the context is attached.
            if (false == IsLastWarningMessageShownRecently(MinimumGuiWarningFrequenceInSeconds) &&
                m_FeedbackService != null &&
                m_FeedbackService.IsFeedbackMessageBoxPending == false &&
                m_WorkingContext != null &&
                false == m_WorkingContext.IsDetached &&
                AreSystemResourcesOnLimit())
            {
                ICommandProcessor commandProcessor = m_WorkingContext.DlcResolver.Get<ICommandProcessor>();
                // Logging does not happen here but in LogMessage, when the processor executes the
                // command through the new target.
                ICommand command = commandProcessor.CreateCommand("Common.ShowResourcesLimitDialog", null, null,
                                                                  new ShowUserFeedbackCommandTarget("Common.ShowResourcesLimitDialog",
                                                                                                    LogMessage));
                commandProcessor.Execute(command);
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace the condition; reaching either the critical or the
        /// warning limit is enough.
        /// </summary>
        protected virtual bool AreSystemResourcesOnLimit()
        {
            return SystemResourceManager.IsGuiResourceCriticalLimitReached() ||
                   SystemResourceManager.IsGuiResourceWarningLimitReached();
        }

        protected void SetMinimumGuiWarningTime(int intervalInSeconds)
        {
            MinimumGuiWarningFrequenceInSeconds = intervalInSeconds;
        }

        private void LogMessage()
        {
            // The default context's title is set to the product caption, then to the specific
            // warning title, and is restored in finally even if logging throws.
            IFeedbackContext feedbackContext = m_FeedbackService.DefaultContext; // it won't open the feedback dialog but store the message until the dialog gets open
            MultiLanguageString previousTitle = feedbackContext.TitleMultiLanguageString;
            string textResourceid;
            feedbackContext.TitleMultiLanguageString = m_MessageBoxTitle;
            try
            {
                MultiLanguageString title;

                // The critical limit takes precedence; otherwise the approaching-limit title and
                // text are used.
                if (SystemResourceManager.IsGuiResourceCriticalLimitReached())
                {
                    title = new MultiLanguageString("Message.GUIResourceUtilizationRateIsCritical.Title", typeof(FeedbackService));
                    textResourceid = "GUIResourceUtilizationRateIsCritical";
                }
                else
                {
                    title = new MultiLanguageString("Message.GUIResourceUtilizationRateGetsCritical.Title", typeof(FeedbackService));
                    textResourceid = "GUIResourceUtilizationRateGetsCritical";
                }
                feedbackContext.TitleMultiLanguageString = title;

                // this automatically generates a crash report with callstack etc. in the 
                // server file system
                if (DiagnosticServices.IsClientHandlerInitialized())
                {
                    DiagnosticServices.GenerateCrashReport(new ArgumentException("Consumption of application resources has almost reached the critical limit"), "GDIUserHandleCriticalLimitReached");
                }
                feedbackContext.Log(
                    "Automation-CommonServices-CommandProcessor",
                    textResourceid,
                    DisplayStrategy.MessageBoxForce,
                    (MessageCellParameters)null /*parameter*/);

                // Recorded only after Log returns, so a failed log leaves the next pass free to
                // try again.
                m_LastGuiResourcesWarningMessageDisplayTime = DateTime.UtcNow; ;
            }
            finally
            {
                feedbackContext.TitleMultiLanguageString = previousTitle;
            }
        }

        /// <summary>
        /// Returns true when fewer than the given seconds have passed. For example, 59.9 seconds
        /// with a limit of 60 blocks a new warning.
        /// </summary>
        private bool IsLastWarningMessageShownRecently(int minimumDurationInSeconds)
        {
            if (DateTime.UtcNow.Subtract(m_LastGuiResourcesWarningMessageDisplayTime).TotalSeconds < minimumDurationInSeconds)
            {
                return true;
            }
            return false;
        }
    }
}
