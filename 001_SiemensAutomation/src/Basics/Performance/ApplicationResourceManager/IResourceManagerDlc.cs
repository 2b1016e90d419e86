using Siemens.Automation.CommonServices.ApplicationResourceLimits;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// The application resource manager as other components use it.
    /// </summary>
    [PublicUse]
    public interface IResourceManagerDlc
    {
        /// <summary>
        /// Raised when the private bytes of the process exceed their limit.
        /// </summary>
        event VirtualMemoryLimitEventHandler VirtualMemoryLimitAlert;

        /// <summary>
        /// Checks the private bytes of the process against their limit and raises
        /// <see cref="VirtualMemoryLimitAlert"/> if it is exceeded.
        /// </summary>
        /// <returns><c>true</c> if the limit is exceeded</returns>
        bool IsVirtualMemoryLimitExeeded();
    }
}
