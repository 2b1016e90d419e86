/*
 * Abstract source of deployment files for DeploymentFile. Subclasses decide where a file lives and
 * how it is opened, and the shared helper evaluates an XPath against a loaded stream.
 */
using System;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics.DeploymentFiles.Private;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Automation.Basics.DeploymentFiles
{
    internal abstract class InstallationPathService
    {
        /// <summary>
        /// Receives the calling document's namespace manager, so prefixed queries resolve against
        /// that document's namespaces.
        /// </summary>
        internal abstract string GetPathBasedOnXPathExpression(string xmlFileName, string expressionXPath,
                                                                      XmlNamespaceManager namespaceManager);

        internal abstract Stream CreateFileStreamFromFilePath(string deploymentFileLocationAndName,
                                                                     string deploymentFileName);

        /// <summary>
        /// Returns the inner text of the first node matching the XPath. Every failure, including a
        /// query that matches nothing, is caught and rethrown as a DeploymentFileException naming
        /// the file, with the original as inner exception.
        /// </summary>
        protected static string LoadXmlFromStreamAndGetPath(string xmlFileName, string expressionXPath,
                                                            XmlNamespaceManager namespaceManager, Stream stream)
        {
            try
            {
                var xmlDocument = new SecureXmlDocument();
                xmlDocument.Load(stream);
                XmlNode requestedNode = xmlDocument.SelectSingleNode(expressionXPath, namespaceManager);
                if (null == requestedNode)
                {
                    var message = string.Format("Error reading XPath {0}", expressionXPath);
                    throw new DeploymentFileException(message);
                }
                return requestedNode.InnerText;
            }
            catch (Exception exception)
            {
                var msg = String.Format("Error reading XML-file {0}", xmlFileName);
                throw new DeploymentFileException(msg, exception);
            }
        }
    }
}
