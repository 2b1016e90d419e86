using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DeploymentFiles
{
    /// <summary>
    /// Factory to create a deployment file instance.
    /// </summary>
    [PublicUse]
    public static class DeploymentFileFactory
    {
        /// <summary>
        /// Creates an deployment file instance of the given deployment file name. This method only works on engineering sytem and in online mode.
        /// </summary>
        /// <param name="deploymentFileName"></param>
        /// <returns></returns>
        public static DeploymentFile CreateProductDeploymentFile(string deploymentFileName)
        {
            // Product variant: the descriptor is read from disk relative to
            // PlatformEnvironment.RootDirectory.
            return new DeploymentFile(deploymentFileName, new FileProductInstallationPathService());
        }

        /// <summary>
        /// Creates an deployment file instance of the given deployment file name.
        /// </summary>
        /// <param name="deploymentFileName"></param>
        /// <returns></returns>
        public static DeploymentFile CreateDeploymentFile(string deploymentFileName)
        {
            // Default variant: the descriptor is read through the file service using the
            // installation strategy.
            return new DeploymentFile(deploymentFileName, new FileInstallationPathService());
        }
    }
}
