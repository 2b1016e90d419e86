using Siemens.Automation.Basics.FileService;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PackagingService
{
    /// <summary>
    /// A package read from a folder, whose files can be checked for integrity.
    /// </summary>
    [PublicUse]
    public interface IValidatingPackagingService : IPackagingService
    {
        /// <summary>
        /// Checks the integrity of the package folder.
        /// </summary>
        IIntegrityCheckResult ValidateIntegrity();
    }
}
