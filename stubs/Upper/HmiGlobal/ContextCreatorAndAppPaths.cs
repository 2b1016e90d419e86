// Stand-in for the HMI global services (Siemens.Welrator.Hmi.Global.Common.Services): the context
// creator contract and AppPaths, the HMI's folders. The folders lie below the install root (the
// parent of the folder that holds the assemblies): Data/Hmi/<id> for data, Cache/Hmi/<id> for caches.
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics.FileService;

namespace Siemens.Welrator.Hmi.Global.Common.Services
{
    /// <summary>Start-up and shut-down housekeeping of the HMI contexts; the code calls it on its own class, never through this contract.</summary>
    public interface IContextCreator
    {
    }

    /// <summary>The HMI's folders, as install-relative paths (strategy Installation and plain), as the installation file service takes them.</summary>
    public sealed class AppPaths
    {
        private static readonly AppPaths s_instance = new AppPaths();
        private static readonly HashSet<string> s_cacheFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "CommonApplicationDataReadWrite", "LocalApplicationData"
        };

        private AppPaths() { }

        public static AppPaths Instance { get { return s_instance; } }

        /// <summary>The install root: the parent of the folder that holds the assemblies.</summary>
        private static string RootDirectory
        {
            get { return Path.GetDirectoryName(Path.GetDirectoryName(typeof(AppPaths).Assembly.Location)); }
        }

        private static string RelativeFolder(string folderId)
        {
            if (string.IsNullOrEmpty(folderId)) { throw new ArgumentNullException("folderId"); }
            return Path.Combine(s_cacheFolders.Contains(folderId) ? "Cache" : "Data", "Hmi", folderId);
        }

        /// <summary>The folder that holds the assemblies.</summary>
        public FilePath BinDirectoryFilePath
        {
            get { return FilePath.CreateFilePath(FileServiceStrategy.Installation, Path.GetFileName(Path.GetDirectoryName(typeof(AppPaths).Assembly.Location))); }
        }

        /// <summary>The folder of an id, relative to the install root; it is created when missing.</summary>
        public string GetSubdirectory(string folderId)
        {
            string path = RelativeFolder(folderId);
            Directory.CreateDirectory(Path.Combine(RootDirectory, path));
            return path;
        }

        public FilePath GetSubdirectoryFilePath(string folderId)
        {
            GetSubdirectory(folderId);
            return FilePath.CreateFilePath(FileServiceStrategy.Installation, RelativeFolder(folderId));
        }

        public FilePath GetFilenamePath(string folderId, string fileName)
        {
            return FilePath.CombineFilePath(GetSubdirectoryFilePath(folderId), fileName);
        }

        /// <summary>Creates (or overwrites) a file below the install root.</summary>
        public Stream CreateFile(FilePath filePath)
        {
            if (filePath == null) { throw new ArgumentNullException("filePath"); }
            if (filePath.Strategy != FileServiceStrategy.Installation) { throw new NotSupportedException("Only files below the install root are created here: " + filePath); }
            return File.Create(Path.Combine(RootDirectory, filePath.RelativePath));
        }

        /// <summary>Deletes the files of the cache folders.</summary>
        public void EmptyCacheFolders()
        {
            foreach (string folderId in s_cacheFolders)
            {
                foreach (string file in Directory.GetFiles(Path.Combine(RootDirectory, GetSubdirectory(folderId))))
                {
                    File.Delete(file);
                }
            }
        }
    }
}
