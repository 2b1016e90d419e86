using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
    /// <summary>
    /// Supplies the version string shown for the edition as a whole.
    /// </summary>
    [PublicUse]
    public interface IEditionVersionInfo
    {
        /// <summary>
        /// Version of the whole edition which could differ from IInstalledProductsVersionInfo 
        /// </summary>
        string EditionDisplayVersion { get; }
    }
}
