/*
 * Checks licenses for HMI device objects through a validator DLC that is loaded on demand from the
 * working context. DoLicenseCheck loads the validator once, subscribes to its LicensingError event
 * if no subscriber has claimed it, and returns the validator's verdict. The error handler moves
 * itself onto the thread synchronizer's thread and shows a system-modal message through the
 * feedback service. Dispose releases the subscription only when this type claimed it.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.BL.Common.Licensing
{
    /// <summary>
    /// License checker class.
    /// </summary>
    internal sealed class LicenseChecker
    {
        #region Members        

        /// <summary>
        /// First parameter of the licensing error message, followed by the readable edition name.
        /// </summary>
        private const string ProductName = "WinCC";
        private ILicenseValidator licenseValidator;
        private ISynchronizeInvoke synchronizeInvoke;
        private const string LicensingFeedbackId = "Simatic-Hmi-Common-Licensing-Feedbacks";
        private IFeedbackService feedbackService;
        private IWorkingContext workingContext;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the class <see cref="LicenseChecker"/>
        /// </summary>
        /// <param name="workingContext">Framework working context</param>
        public LicenseChecker(IWorkingContext workingContext)
        {
            this.workingContext = workingContext;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the SynchonizeInvoke interface
        /// </summary>
        private ISynchronizeInvoke SynchronizeInvoke
        {
            get
            {
                if (null == synchronizeInvoke)
                {
                    synchronizeInvoke = (ISynchronizeInvoke) this.workingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer", true);
                }
                return synchronizeInvoke;
            }
        }

        private IFeedbackService FeedbackService
        {
            get
            {
                if( feedbackService == null )
                {
                    feedbackService = ((IPlatformServiceContainer)this.workingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as Siemens.Automation.CommonServices.IFeedbackService;
                }
                return feedbackService;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Starts the license check.
        /// </summary>
        /// <param name="objectToCheck"> Object to be checked.</param>
        public bool DoLicenseCheck(ICoreObject objectToCheck)
        {
            // Stays false when no validator could be loaded, so that case fails the check.
            bool result = false;
            // We only check licensing of the device
            if (null == objectToCheck ||
                !objectToCheck.GetObjectType().FullName.EndsWith("HmiDeviceData"))
                return true;
            // Loads only while no validator is held. A null context or DlcManager skips loading
            // and leads to the error path below.
            if (this.licenseValidator == null && null != this.workingContext && this.workingContext.DlcManager != null)
            {
                var dlc = this.workingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Utils.LicenseValidator");
                this.licenseValidator = dlc as ILicenseValidator;
            }

            if (null == this.licenseValidator)
            {
                this.FeedbackService.DefaultContext.Log(LicensingFeedbackId, "Licensing.CriticalError.LicenseValidatorText", DisplayStrategy.MessageBoxSysModal, null);
            }
            else
            {
                // The subscriber name marks which type owns the event subscription. If any name is
                // already set, this instance does not attach its handler.
                if (String.IsNullOrWhiteSpace(this.licenseValidator.LicenseValidatorSubscriber))
                {
                    this.licenseValidator.LicensingError += this.LicenseValidator_LicensingError;
                    this.licenseValidator.LicenseValidatorSubscriber = this.GetType().Name;
                }

                result = this.licenseValidator.CheckLicense(objectToCheck, true);
            }
            return result;
        }

        /// <summary>
        /// Dispose the license object
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes only when the recorded subscriber is this type's name. The reference is
            // dropped either way, so the next check loads the validator again.
            if (this.licenseValidator != null && this.licenseValidator.LicenseValidatorSubscriber == this.GetType().Name)
            {
                this.licenseValidator.LicensingError -= this.LicenseValidator_LicensingError;
                this.licenseValidator.LicenseValidatorSubscriber = null;
            }
            this.licenseValidator = null;
        }


        private void LicenseValidator_LicensingError(object sender, EventArgs e)
        {
            // When called off the synchronizer's thread, the same handler is re-invoked there with
            // the original arguments and this call returns, so the logging below happens on that
            // thread.
            if (this.SynchronizeInvoke.InvokeRequired)
            {
                EventHandler LecensingEventHandle = this.LicenseValidator_LicensingError;
                this.SynchronizeInvoke.Invoke(LecensingEventHandle, new object[]
                {
                    sender, e
                });
                return;
            }

            MessageCellParameters messageCellParameters = new MessageCellParameters(null, new object[]
            {
                ProductName, LicensingHelper.GetRealEditionName(sender as string)
            });

            FeedbackService.DefaultContext.Log(LicensingFeedbackId, "Licensing.CriticalError.Text", DisplayStrategy.MessageBoxSysModal, messageCellParameters);

        }
        #endregion
    }
}
