using System;
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// A path relative to the area of a file service strategy (installation, all users, temp).
    /// </summary>
    [PublicUse]
    [Serializable]
    public sealed class FilePath
    {
        private readonly FileServiceStrategy m_Strategy;
        private readonly string m_RelativePath;

        private FilePath(FileServiceStrategy strategy, string relativePath)
        {
            m_Strategy = strategy;
            m_RelativePath = relativePath;
        }

        /// <summary>
        /// Creates the path <paramref name="relativePath"/> in the area of <paramref name="strategy"/>.
        /// </summary>
        public static FilePath CreateFilePath(FileServiceStrategy strategy, string relativePath)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException("relativePath");
            }
            return new FilePath(strategy, relativePath);
        }

        /// <summary>
        /// Appends <paramref name="relativePath"/> to <paramref name="basePath"/>, in the same area.
        /// </summary>
        public static FilePath CombineFilePath(FilePath basePath, string relativePath)
        {
            if (basePath == null)
            {
                throw new ArgumentNullException("basePath");
            }
            return CreateFilePath(basePath.m_Strategy, Path.Combine(basePath.m_RelativePath, relativePath));
        }

        /// <summary>
        /// The area of the path.
        /// </summary>
        public FileServiceStrategy Strategy
        {
            get { return m_Strategy; }
        }

        /// <summary>
        /// The path relative to its area.
        /// </summary>
        public string RelativePath
        {
            get { return m_RelativePath; }
        }

        /// <summary>
        /// The path as "Strategy:RelativePath".
        /// </summary>
        public override string ToString()
        {
            return m_Strategy + ":" + m_RelativePath;
        }
    }
}
