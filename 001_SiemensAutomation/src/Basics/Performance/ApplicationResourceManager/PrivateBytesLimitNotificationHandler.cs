using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// Implementation of <see cref="INotificationHandler"/> which checks the private bytes limit.
    /// </summary>
    [InternalUse]
    internal class PrivateBytesLimitNotificationHandler : INotificationHandler
    {
        void INotificationHandler.PerformNotificationHandler()
        {
            // The resource manager is loaded only while the context is attached and not detaching.
            // Loading during shutdown is avoided.
            if (m_WorkingContext != null && !m_WorkingContext.IsDetached && !m_WorkingContext.IsDetaching)
            {
                // The load result is cast directly, so a load that returns a
                // non-IResourceManagerDlc throws InvalidCastException.
                m_ApplicationResourceManagerDlc = (IResourceManagerDlc)m_WorkingContext.DlcManager.Load("Siemens.Automation.Basics.Performance.ApplicationResourceManager", true);

                m_ApplicationResourceManagerDlc.IsVirtualMemoryLimitExeeded();
            }

            // now check private bytes limit (used private bytes by current Process in percentage of the used RAM)
            SystemResourceManager.RaiseNotificationOnExceedingPrivateBytes();
        }

        public PrivateBytesLimitNotificationHandler(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        private IWorkingContext m_WorkingContext;
        private IResourceManagerDlc m_ApplicationResourceManagerDlc;
    }
}
