/*
 * Reads deployment files directly from disk below the platform directories instead of through the
 * file service. The main file comes from RootDirectory joined with the given relative path, and
 * referenced files come from MetaDirectory\Global. Both are opened read-only and allow other
 * readers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics.DeploymentFiles.Private;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Automation.Basics.DeploymentFiles
{
    internal class FileProductInstallationPathService : InstallationPathService
    {
        internal override string GetPathBasedOnXPathExpression(string xmlFileName, string expressionXPath, XmlNamespaceManager namespaceManager)
        {
            // The nested Path.Combine yields MetaDirectory\Global\<name>; a rooted name replaces
            // the whole path, as Path.Combine does.
            string filePath = Path.Combine(PlatformEnvironment.MetaDirectory, Path.Combine("Global", xmlFileName));
            if (!File.Exists(filePath))
            {
                var msg = String.Format("File {0} doesn't exist.", xmlFileName);
                throw new DeploymentFileException(msg);
            }
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadXmlFromStreamAndGetPath(xmlFileName, expressionXPath, namespaceManager, stream);
            }
        }

        internal override Stream CreateFileStreamFromFilePath(string deploymentFileLocationAndName, string deploymentFileName)
        {
            var fullFilePath = Path.Combine(PlatformEnvironment.RootDirectory, deploymentFileLocationAndName);
            if (!File.Exists(fullFilePath))
            {
                var message = String.Format(CultureInfo.InvariantCulture, "File {0} doesn't exist.", deploymentFileName);
                throw new DeploymentFileException(message);
            }
            // The caller owns the returned stream and must dispose it, as DeploymentFile does
            // after parsing.
            return File.Open(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
