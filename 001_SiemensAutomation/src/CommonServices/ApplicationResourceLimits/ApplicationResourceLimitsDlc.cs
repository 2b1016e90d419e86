namespace Siemens.Automation.CommonServices.ApplicationResourceLimits
{
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Performance;
    using Siemens.Automation.Basics.Performance.ApplicationResourceLimits;
    using Siemens.Automation.Basics.Performance.ApplicationResourceManager;
    using Siemens.Automation.ComponentContracts;

    #region Class ApplicationResourceLimitsDlc

    /// <summary>
    /// The application resource limits of a working context (DLC "IApplicationResourceLimits"): the
    /// virtual memory limit and its alert come from the resource manager DLC
    /// ("Siemens.Automation.CommonServices.ApplicationResourceLimits"), the GUI resources and the
    /// installed RAM from the system resource manager.
    /// </summary>
    [Private]
    public sealed class ApplicationResourceLimitsDlc : IDlc, IApplicationResourceLimits
    {
        private const string s_ResourceManagerId = "Siemens.Automation.CommonServices.ApplicationResourceLimits";

        private IWorkingContext m_WorkingContext;
        private IResourceManagerDlc m_ResourceManager;

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
            m_ResourceManager = (IResourceManagerDlc)m_WorkingContext.DlcManager.Load(s_ResourceManagerId, true);
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
            m_ResourceManager = null;
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            IDlc clone = new ApplicationResourceLimitsDlc();
            clone.Attach(workingContext);
            clone.PostAttach();
            return clone;
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return "ApplicationResourceLimitsDlc"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #endregion IDlc

        #region IApplicationResourceLimits

        /// <summary>
        /// True if the private bytes exceed their limit; the resource manager then raises the alert.
        /// </summary>
        public bool IsVirtualMemoryLimitExeeded()
        {
            return m_ResourceManager.IsVirtualMemoryLimitExeeded();
        }

        /// <summary>
        /// True if the GUI resources reached their critical limit.
        /// </summary>
        public bool IsGuiResourceCriticalLimitReached()
        {
            return SystemResourceManager.IsGuiResourceCriticalLimitReached();
        }

        /// <summary>
        /// Once the GUI resources reach their warning limit, the unreferenced GUI objects are
        /// collected and finalized, which gives their handles back.
        /// </summary>
        public void FreeGuiResourcesIfReachingLimits()
        {
            if (SystemResourceManager.IsGuiResourceWarningLimitReached())
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// The current use of GUI handles.
        /// </summary>
        public GUIResourceUtilizationData GetCurrentGUIResourceUtilizationData()
        {
            return SystemResourceManager.GetCurrentGUIResourceUtilizationData();
        }

        /// <summary>
        /// The kind of the installed RAM.
        /// </summary>
        public InstalledRAMType GetInstalledRAMType()
        {
            return InstalledRAMInfo.GetInstalledRAMType();
        }

        /// <summary>
        /// Raised by the resource manager when the virtual memory limit is exceeded.
        /// </summary>
        public event VirtualMemoryLimitEventHandler VirtualMemoryLimitAlert
        {
            add { m_ResourceManager.VirtualMemoryLimitAlert += value; }
            remove { m_ResourceManager.VirtualMemoryLimitAlert -= value; }
        }

        #endregion IApplicationResourceLimits
    }

    #endregion Class ApplicationResourceLimitsDlc
}
