/*
 * Internal extension of the packaging facade that adds OpenInstallationAndAllUsers, which opens a
 * directory as a validating packaging service. Its ImplementedBy attribute names the same assembly
 * and type as IPackagingServiceFacade, so one class serves both interfaces.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ServiceLocator;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.PackagingService;

namespace Siemens.Automation.PackagingService
{
    [PublicUse]
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.PackagingService.PackagingServiceFacade")]
    interface IPackagingServiceInternalFacade : IPackagingServiceFacade
    {
        IValidatingPackagingService OpenInstallationAndAllUsers(string directory);
    }
}
