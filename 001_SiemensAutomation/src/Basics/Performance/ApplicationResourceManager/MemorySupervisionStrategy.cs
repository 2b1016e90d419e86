/*
 * Measures memory pressure for the resource manager as a DLC. Attach stores the context, and
 * PostAttach resolves the logger from it. Each PerformSupervisionStrategy call turns
 * SystemResourceManager's memory pressure ratio into a whole percentage. ResourceManagerDlc
 * compares that percentage against its registered thresholds.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    using System;
    using Siemens.Automation.ComponentContracts;

    [InternalUse]
    internal class MemorySupervisionStrategy : ISupervisionStrategy, IDlc
    {
        private IWorkingContext m_WorkingContext;
        private ISystemResourceManagerLogger m_Logger;

        private MemorySupervisionStrategy()
        {
            // do not allow the external creation of memory supervision strategy
        }

        #region ISupervisionStrategy Members

        /// <summary>
        /// The ratio is multiplied by 100 and the int cast truncates it. For example, 0.857 becomes
        /// 85, which reaches a threshold of 85 but not one of 86, and a ratio of 1.0 yields 100.
        /// </summary>
        int ISupervisionStrategy.PerformSupervisionStrategy()
        {
            return (int) (100*SystemResourceManager.GetMemoryPressureRatio(m_Logger));
        }

        #endregion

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
                return "MemorySupervisionStrategy";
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
        /// Closes the context only when it is not already detached or detaching. It then clears the
        /// field, so a repeated Detach returns at once.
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
    }
}
