using System;

namespace Siemens.Automation.CommonServices.ReleaseManagement
{
    /// <summary>
    /// Lets a project take up the feature set of a service pack of its version.
    /// </summary>
    public interface IProjectCompatibilityForServicePack
    {
        /// <summary>
        /// Enables the feature set of the service pack with the given version; false if the project cannot take it up.
        /// </summary>
        bool TryEnableServicePackFeatureSet(Version servicePackVersion);
    }
}
