/*
 * Implements the meta service without keeping any state, passing each request for a service name
 * to the matching MetaAccess factory.
 */
namespace Siemens.Automation.Basics.MetaService.Private
{
    /// <summary>
    /// Implementation of the installation meta service interface <see cref="IMetaService"/>.
    /// </summary>
    internal class InstallationMetaServiceImpl : IMetaService
    {
        #region IMetaService Members

        IMetaAccess IMetaService.GetServiceMeta(string serviceName)
        {
            return MetaAccess.CreateMetaAccess(serviceName);
        }

        /// <summary>
        /// Unlike GetServiceMeta, this uses the factory that covers both the installation and the
        /// all-users locations.
        /// </summary>
        IMetaAccess IMetaService.GetServiceMetaFromInstallAndAllUsers(string serviceName)
        {
            return MetaAccess.CreateMetaAccessForInstallAndAllUsers(serviceName);
        }

        #endregion
    }
}
