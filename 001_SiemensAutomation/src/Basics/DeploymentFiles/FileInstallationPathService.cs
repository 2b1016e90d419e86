/*
 * Reads deployment files through the file service using the installation strategy, under
 * meta\Global, on behalf of DeploymentFile. Both methods check that the file exists first and
 * throw a DeploymentFileException naming only the file when it is missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics.DeploymentFiles.Private;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Automation.Basics.DeploymentFiles
{
    internal class FileInstallationPathService : InstallationPathService
    {
        internal override string GetPathBasedOnXPathExpression(string xmlFileName, string expressionXPath, XmlNamespaceManager namespaceManager)
        {
            // Referenced files are resolved in the same meta\Global folder, so an href is a bare
            // file name relative to it.
            var filePath = FilePath.CreateFilePath(FileServiceStrategy.Installation, Path.Combine("meta\\Global\\", xmlFileName));
            if (!FileServiceFacade.FileService.ExistsFile(filePath))
            {
                var msg = String.Format("File {0} doesn't exist.", xmlFileName);
                throw new DeploymentFileException(msg);
            }
            // The stream is disposed after the XPath value is read; the base class wraps parse and
            // query errors.
            using (Stream stream = FileServiceFacade.FileService.ReadFile(filePath))
            {
                return LoadXmlFromStreamAndGetPath(xmlFileName, expressionXPath, namespaceManager, stream);
            }
        }

        internal override Stream CreateFileStreamFromFilePath(string deploymentFileLocationAndName, string deploymentFileName)
        {
            var filePath = FilePath.CreateFilePath(FileServiceStrategy.Installation, deploymentFileLocationAndName);
            if (!FileServiceFacade.FileService.ExistsFile(filePath))
            {
                var message = String.Format(CultureInfo.InvariantCulture, "File {0} doesn't exist.", deploymentFileName);
                throw new DeploymentFileException(message);
            }
            // The caller owns the returned stream; DeploymentFile disposes it after parsing.
            return FileServiceFacade.FileService.ReadFile(filePath);
        }
    }
}
