/*
 * Stores one resolved path and whether it must already exist as a directory when it is looked up.
 */
using System.IO;

namespace Siemens.Automation.Basics.DeploymentFiles.Private
{
    internal class DeploymentFileIdentifier
    {
        private readonly string m_DeploymentPathIdentifier;
        private readonly bool m_PathMustExistAlready;

        internal DeploymentFileIdentifier(string deploymentPathIdentifier, bool pathMustAlreadyExist)
        {
            m_DeploymentPathIdentifier = deploymentPathIdentifier;
            m_PathMustExistAlready = pathMustAlreadyExist;
        }

        /// <summary>
        /// Either returns true or throws. The exception comes only when the flag is set and
        /// Directory.Exists is false, which also holds for a null path.
        /// </summary>
        public bool CheckExist()
        {
            if (m_PathMustExistAlready && !Directory.Exists(m_DeploymentPathIdentifier))
            {
                var message = string.Format("Path {0} doesn't exist.", m_DeploymentPathIdentifier);
                throw new DeploymentFileException(message);
            }
            return true;
        }

        public string Path
        {
            get
            {
                return m_DeploymentPathIdentifier;
            }
        }
    }
}
