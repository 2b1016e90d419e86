/*
 * Event data for a virtual memory limit alert, holding one flag. The flag is false unless set
 * through the second constructor or later through its public setter.
 */
namespace Siemens.Automation.CommonServices.ApplicationResourceLimits
{
    using Siemens.Automation.ComponentContracts;
    using System;

    #region Class VirtualMemoryLimitEventArgs

    [PublicUse]
    public class VirtualMemoryLimitEventArgs : EventArgs
    {
        public VirtualMemoryLimitEventArgs()
        {
            this.IsCriticalWarning = false;
        }

        public VirtualMemoryLimitEventArgs(bool isCriticalFlag)
        {
            this.IsCriticalWarning = isCriticalFlag;
        }

        public bool IsCriticalWarning { get; set; }
    }

    #endregion class VirtualMemoryLimitEventArgs
}
