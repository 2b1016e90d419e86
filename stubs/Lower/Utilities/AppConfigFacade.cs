// Stand-in for the host's application configuration facade (Siemens.Automation.Utilities.ApplicationConfiguration):
// it names the folders of the installation in which assemblies are searched: the folder of the
// running program and the folder of this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.Automation.Utilities.ApplicationConfiguration
{
    /// <summary>Hands out the file system access of the application configuration.</summary>
    public static class AppConfigFacade
    {
        /// <summary>Returns the access to the assembly folders; the configuration file, where given, is not read.</summary>
        public static IFileSystemInternalReadAccess GetFileSystemAccess(string applicationConfigurationFile)
        {
            var folders = new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(AppConfigFacade).Assembly.Location) };
            return new FileSystemReadAccess(folders.Where(f => !string.IsNullOrEmpty(f))
                                                   .Select(f => Path.GetFullPath(f).TrimEnd(Path.DirectorySeparatorChar))
                                                   .Distinct(StringComparer.OrdinalIgnoreCase));
        }

        private sealed class FileSystemReadAccess : IFileSystemInternalReadAccess
        {
            private readonly List<IConfiguredDirectory> m_Directories;

            public FileSystemReadAccess(IEnumerable<string> folders)
            {
                m_Directories = folders.Select(f => (IConfiguredDirectory)new ConfiguredDirectory(f)).ToList();
            }

            public ICollection<IConfiguredDirectory> Directories => m_Directories;

            public string TryGetAbsolutePathForAssembly(string assemblyFileName) => TryGetAbsolutePathForAssembly(assemblyFileName, null);

            public string TryGetAbsolutePathForAssembly(string assemblyFileName, string relativePath)
            {
                foreach (var directory in m_Directories)
                {
                    var path = Path.Combine(directory.AbsolutePath, relativePath ?? string.Empty, assemblyFileName);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
                return null;
            }
        }

        private sealed class ConfiguredDirectory : IConfiguredDirectory
        {
            public ConfiguredDirectory(string absolutePath) { AbsolutePath = absolutePath; }
            public string AbsolutePath { get; }
        }
    }

    /// <summary>A folder of the installation.</summary>
    public interface IConfiguredDirectory
    {
        string AbsolutePath { get; }
    }

    /// <summary>Finds assemblies in the installation's folders.</summary>
    public interface IFileSystemReadAccess
    {
        string TryGetAbsolutePathForAssembly(string assemblyFileName);
        string TryGetAbsolutePathForAssembly(string assemblyFileName, string relativePath);
    }

    /// <summary>The installation's folders and the assemblies in them.</summary>
    public interface IFileSystemInternalReadAccess : IFileSystemReadAccess
    {
        ICollection<IConfiguredDirectory> Directories { get; }
    }
}
