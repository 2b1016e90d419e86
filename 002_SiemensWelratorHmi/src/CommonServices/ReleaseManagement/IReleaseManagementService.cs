using System;

namespace Siemens.Automation.CommonServices.ReleaseManagement
{
    /// <summary>
    /// Release information of the opened project.
    /// </summary>
    public interface IReleaseManagementService
    {
        /// <summary>The product version the project is compatible with.</summary>
        Version ProjectCompatibilityVersion { get; }
    }
}
