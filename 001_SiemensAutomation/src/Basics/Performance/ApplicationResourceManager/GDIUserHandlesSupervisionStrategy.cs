/*
 * Measures GUI resource use as a supervision strategy that is loaded as a DLC. Attach stores the
 * working context, and PostAttach then resolves the resource manager logger from that context, so
 * PostAttach must follow Attach. PerformSupervisionStrategy passes the logger to
 * SystemResourceManager and returns its GUI resource ratio. ResourceManagerDlc compares that ratio
 * against thresholds registered in the range 1 to 100.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    using System;
    using Siemens.Automation.Basics.Performance.ApplicationResourceLimits;
    using Siemens.Automation.CommonServices.FeedbackService.Resources;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Utilities;
    using Siemens.Automation.CommonServices.ApplicationLifeCycle;

    [InternalUse]
    internal class GDIUserHandlesSupervisionStrategy : ISupervisionStrategy, IDlc
    {
    private IWorkingContext m_WorkingContext;
        private ISystemResourceManagerLogger m_Logger;

        /// <summary>
        /// There is no public constructor, so instances come from DLC loading; ResourceManagerDlc
        /// loads this class by its full type name.
        /// </summary>
        private GDIUserHandlesSupervisionStrategy()
        {
            // do not allow external creation of GDIUserHandlesSupervisionStrategy
        }

        #region IDlc Members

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
                return "GDIUserHandlesSupervisionStrategy";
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

        /// <summary>
        /// Closes the context only when it is neither detached nor detaching, so an ongoing detach
        /// is not closed a second time. It then drops the reference, and a later call returns
        /// early.
        /// </summary>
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
           m_Logger = m_WorkingContext.DlcResolver.Get<ISystemResourceManagerLogger>();
        }

        void IDlc.PreDetach()
        {
            //Nothing to do
        }
        #endregion

        #region ISupervisionStrategy Members

        /// <summary>
        /// The ratio is returned without scaling, unlike the memory strategy, which multiplies its
        /// ratio by 100.
        /// </summary>
        int ISupervisionStrategy.PerformSupervisionStrategy()
        {
            return SystemResourceManager.GetGUIResourceRatio(m_Logger);
        }


        #endregion
   }
}
