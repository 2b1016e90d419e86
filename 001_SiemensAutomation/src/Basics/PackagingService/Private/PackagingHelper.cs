/*
 * Provides the path helpers that the packaging containers use to turn absolute paths into
 * base-relative ones, plus the all-users directory, which is read once from a deployment file.
 */
using System;
using Siemens.Automation.Basics.DeploymentFiles;
using Siemens.Automation.Basics.DeploymentFiles.Private;
using System.IO;

namespace Siemens.Automation.Basics.PackagingService.Private
{
    internal static class PackagingHelper
    {
        private const string c_DeploymentidentifierXml = "Automation-LocalFileService-DeploymentIdentifier.xml";
        private const string c_DeploymentIdentifier = "LocalFileStrategy_AllUserInstallation";
        /// <summary>
        /// The lookup runs at most once across all threads; if it throws, Lazy keeps that exception
        /// and throws it again on every later access.
        /// </summary>
        private static readonly Lazy<string> s_LazyAllUsersLocation = new Lazy<string>(GetDeploymentPath, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        internal static string AllUserDirectory { get { return s_LazyAllUsersLocation.Value; } }

        private static string GetDeploymentPath()
        {
            string deploymentPath = DeploymentFileFactory.CreateDeploymentFile(c_DeploymentidentifierXml).GetPath(c_DeploymentIdentifier);

            if (String.IsNullOrEmpty(deploymentPath))
            {
                throw new DeploymentFileException(string.Format("The deploymentPath is null or empty for identifier :{0} inside deployment file :{1}.", c_DeploymentIdentifier, c_DeploymentidentifierXml));
            }

            // A relative configured path is resolved against the current directory of the process.
            return Path.GetFullPath(deploymentPath);
        }
        
        public static string RemoveBasePath(string absolutePath, string basePath)
        {
            // Removes the base plus one separator character: base C:\Root is 7 characters, so 8
            // are removed and C:\Root\Pkg becomes Pkg. Callers check the length and the prefix
            // first.
            return absolutePath.Remove(0, basePath.Length + 1);
        }

        public static bool IsLengthOfAbsolutePathGreaterThanBasePath(string aboslutePath, string basePath)
        {
            return aboslutePath.Length > basePath.Length;
        }

        public static bool StartsWithBasePath(string absolutePath, string basePath)
        {
            return absolutePath.StartsWith(basePath, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
