/*
 * Event data for a virtual memory alert, holding one settable flag that marks the warning as
 * critical. The flag defaults to false, and ResourceManagerDlc raises the alert with it set to
 * true when the private bytes limit is exceeded.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceLimits
{
    using System;
    using Siemens.Automation.Basics.Threading;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Event arguments for warning user about low memory
    /// </summary>
    [PublicUse]
    public class VirtualMemoryLimitEventArgs : EventArgs
    {
        public VirtualMemoryLimitEventArgs()
        {
            IsCriticalWarning = false;
        }

        public VirtualMemoryLimitEventArgs(bool isCriticalFlag)
        {
            IsCriticalWarning = isCriticalFlag;
        }

        public bool IsCriticalWarning { get; set; }
    }
}
