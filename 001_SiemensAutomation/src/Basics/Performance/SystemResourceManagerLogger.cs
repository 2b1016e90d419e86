/*
 * Forwards each observation to an inner logger that can be switched between the EventSource
 * singleton and the empty logger. ActivateEventSource and DeactivateEventSource set it directly.
 * PostAttach installs the EventSource only if nothing was chosen before, so an earlier choice is
 * kept. The Observe methods need the inner logger to be set first.
 */
using System;
using System.Diagnostics.Tracing;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance
{
    internal class SystemResourceManagerLogger : 
        ISystemResourceManagerLogger, ISystemResourceLoggerEnablerForTest, IAttachable
    {
        public void ObserveGUIResourceUtilization(Int32 gdiObjects, Int32 userObjects)
        {
            m_Logger.ObserveGUIResourceUtilization(gdiObjects, userObjects);
        }

        public void ObserveGUIResourceUtilization(ApplicationResourceLimits.GUIResourceUtilizationData guiResourceUtilization)
        {
            m_Logger.ObserveGUIResourceUtilization(guiResourceUtilization);
        }

        public void ObserveMemoryUtilization(long privateBytes)
        {
            m_Logger.ObserveMemoryUtilization(privateBytes);     
        }

        public void ActivateEventSource()
        {
            m_Logger = SystemResourceManagerEventSource.Log;
        }

        public void DeactivateEventSource()
        {
            m_Logger = new SystemResourceManagerEmptyLogger();
        }

        public bool Attach(IWorkingContext workingContext)
        {
            return true;
        }

        /// <summary>
        /// Runs after Attach; the null check keeps a test's earlier Deactivate in place instead of
        /// overwriting it.
        /// </summary>
        public void PostAttach()
        {
            if (m_Logger == null)
            {
                m_Logger = SystemResourceManagerEventSource.Log;
            }
        }

        private ISystemResourceManagerLogger m_Logger;
    }
}
