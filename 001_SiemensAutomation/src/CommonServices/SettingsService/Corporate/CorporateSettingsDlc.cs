using System;
using System.ComponentModel;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    /// <summary>
    /// This class will read corporate settings file at time of system initialization and sets appropriate information into settings service.
    /// </summary>
    internal sealed class CorporateSettingsDlc : IAttachable, ICorporateSettings, IDisposable
    {
        #region variables

        /// <summary>
        /// Controller of corporate settings.
        /// </summary>
        private CorporateSettingsController m_CorporateSettingsController;

        /// <summary>
        /// Set in Attach and used in PostAttach.
        /// </summary>
        private IWorkingContext m_WorkingContext;
        #endregion

        #region attach
        /// <summary>
        /// Attachs the specified working context.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns><c>true</c> on success, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException"><paramref name="workingContext"/> is <c>null</c></exception>
        bool IAttachable.Attach(IWorkingContext workingContext)
        {
            if (null == workingContext)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // Services are not resolved here. PostAttach runs only after all plugins are attached,
            // so the services this controller needs exist by then.
            m_WorkingContext = workingContext;

            return true;
        }

        /// <summary>
        /// Is called by framework after all plugins has be attached
        /// </summary>
        void IAttachable.PostAttach()
        {
            // Constructing the controller starts file watching at once. The settings themselves
            // are applied only when ImportCorporateSettings is called.
            m_CorporateSettingsController = new CorporateSettingsController(
                this.m_WorkingContext.DlcResolver.Get<ISettingsService>(),
                this.m_WorkingContext.DlcResolver.Get<IFeedbackService>(),
                this.m_WorkingContext.DlcResolver.Get<ISynchronizeInvoke>("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer"));
        }
        #endregion

        #region ICorporateSettings

        /// <summary>
        /// Imports the corporate settings.
        /// </summary>
        void ICorporateSettings.ImportCorporateSettings()
        {
            // Requires PostAttach to have run. Before that the controller is null.
            m_CorporateSettingsController.ImportCorporateSettings();
        }
        #endregion

        public void Dispose()
        {
            // Needed for application level dispose
            if (null != m_CorporateSettingsController)
            {
                m_CorporateSettingsController.Dispose();
                // Clearing the reference makes a repeated Dispose a no-op here.
                m_CorporateSettingsController = null;
            }
        }
    }
}
