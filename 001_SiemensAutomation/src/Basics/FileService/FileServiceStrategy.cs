using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Implementation strategies.
    /// </summary>
    [PublicUse]
    public enum FileServiceStrategy
    {
        /// <summary>
        /// Use DeploymentUnit manager information to find Installation-/Location-, Temp directories and MetaData.
        /// </summary>
        Installation = 0x00,

        /// <summary>
        /// Use DeploymentUnit manager information to find Installation-/Location-, Temp directories and MetaData.
        /// </summary>
        AllUsersBeforeInstallation = 0x01,

        /// <summary>
        /// Use System calls to find a Temp directory and assume a default Meta directory structure.
        /// </summary>
        Temp = 0x02
    }
}
