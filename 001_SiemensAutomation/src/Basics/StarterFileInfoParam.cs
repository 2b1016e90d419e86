/*
 * Holds the options for StarterFileInfo.FromDirectoryPath: the directory, whether failures throw,
 * and the library, multiuser and version choices that pick the extension when no starter file is
 * found on disk. The factory writes the normalized and case-corrected directory back into
 * DirectoryPath.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public class StarterFileInfoParam
    {
        private string m_Extension;
        private Version m_Version;
        private bool m_ThrowException;
        private bool m_IsMultiUserSession;
        private bool m_IsLibrary;
        private string m_DirectoryPath;

        public string DirectoryPath
        {
            get { return m_DirectoryPath; }
            set { m_DirectoryPath = value; }
        }

        public bool IsLibrary
        {
            get { return m_IsLibrary; }
            set { m_IsLibrary = value; }
        }

        public bool IsMultiUserSession
        {
            get { return m_IsMultiUserSession; }
            set { m_IsMultiUserSession = value; }
        }

        public bool ThrowException
        {
            get { return m_ThrowException; }
            set { m_ThrowException = value; }
        }

        public Version Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// Unless set explicitly, this is recomputed on every read from IsLibrary,
        /// IsMultiUserSession and Version. IsLibrary wins over IsMultiUserSession, and a null
        /// Version gives the current extension setting.
        /// </summary>
        internal string Extension
        {
            get { return m_Extension ?? GetExtension(); }
            set { m_Extension = value; }
        }

        private string GetExtension()
        {
            if (m_IsLibrary)
            {
                return TiaExtensionHandler.GetLibraryExtension(m_Version);
            }

            if (m_IsMultiUserSession)
            {
                return TiaExtensionHandler.GetLocalSessionExtension(m_Version);
            }

            return TiaExtensionHandler.GetProjectExtension(m_Version);
        }
    }
}
