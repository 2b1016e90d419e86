using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.MetaService
{
    /// <summary>
    /// Gives access to the meta files that the installation holds for a service (Meta\&lt;service&gt;).
    /// </summary>
    [PublicUse]
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.Basics.MetaService.Private.InstallationMetaServiceImpl")]
    public interface IMetaService
    {
        /// <summary>
        /// Opens the meta folder of the service <paramref name="serviceName"/> in the installation.
        /// </summary>
        IMetaAccess GetServiceMeta(string serviceName);

        /// <summary>
        /// Opens the meta folder of the service <paramref name="serviceName"/> in the installation
        /// and in the all-users folder.
        /// </summary>
        IMetaAccess GetServiceMetaFromInstallAndAllUsers(string serviceName);
    }
}
