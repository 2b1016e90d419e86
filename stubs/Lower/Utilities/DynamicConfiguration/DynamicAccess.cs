// Stand-in for the host's dynamic configuration access (Siemens.Automation.Utilities.DynamicConfiguration):
// the files of an area below one root folder (fixed, or asked for on first use), on disk. Paths may use '\' (read as '/', each part matched without regard to case);
// listed paths are relative to the root. There is no file catalog, so an integrity check fails only for a
// missing folder. Nothing is cached, so invalidating the cache has nothing to drop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Utilities.ApplicationConfiguration;
using Siemens.Automation.Utilities.IO;

namespace Siemens.Automation.Utilities.DynamicConfiguration
{
    public sealed class DynamicAccess : IDynamicAccess, IDynamicConfiguration
    {
        private readonly Lazy<string> m_RootDirectory;

        public DynamicAccess(string rootDirectory)
            : this(() => rootDirectory)
        {
        }

        /// <summary>The root is asked for on first use.</summary>
        public DynamicAccess(Func<string> rootDirectory)
        {
            m_RootDirectory = new Lazy<string>(() => Path.GetFullPath(rootDirectory()));
        }

        public string RootDirectory => m_RootDirectory.Value;

        public string GetAbsolutePath(string relativePath) =>
            ResolveCase(Path.Combine(RootDirectory, (relativePath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar)));

        // The code names installation paths as on Windows, where case does not matter ("meta\Global"
        // for Meta/Global): a missing part of the path is matched against the existing entries
        // without regard to case; a part that matches nothing is kept as given.
        private string ResolveCase(string path)
        {
            string root = RootDirectory;
            if (File.Exists(path) || Directory.Exists(path) || !path.StartsWith(root, StringComparison.Ordinal))
            {
                return path;
            }
            string current = root;
            foreach (string part in path.Substring(root.Length).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(current, part);
                if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(current))
                {
                    next = Directory.EnumerateFileSystemEntries(current)
                                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) ?? next;
                }
                current = next;
            }
            return current;
        }

        private string Relative(string absolutePath) =>
            absolutePath.Substring(RootDirectory.Length).TrimStart(Path.DirectorySeparatorChar);

        public bool FileExists(string relativePath) => File.Exists(GetAbsolutePath(relativePath));
        public bool ExistsFile(string relativePath) => File.Exists(GetAbsolutePath(relativePath));
        public bool ExistsDirectory(string relativePath) => Directory.Exists(GetAbsolutePath(relativePath));
        public UtilityStream OpenFile(string relativePath) => new UtilityStream(File.OpenRead(GetAbsolutePath(relativePath)), true);
        public Stream ReadFile(string relativePath) => File.OpenRead(GetAbsolutePath(relativePath));
        public Stream OpenFileForWriting(string relativePath) => WriteFile(relativePath);

        public Stream CreateFile(string relativePath, string packageName)
        {
            string path = GetAbsolutePath(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite);
        }

        public Stream WriteFile(string relativePath)
        {
            string path = GetAbsolutePath(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        public Stream WriteAppendFile(string relativePath)
        {
            string path = GetAbsolutePath(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new FileStream(path, FileMode.Append, FileAccess.Write);
        }

        public IList<string> GetAllFiles(string relativeFolderPath, string pattern, GetFilesOptions options)
        {
            string folder = GetAbsolutePath(relativeFolderPath);
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            var option = (options & GetFilesOptions.Recursive) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            return Directory.GetFiles(folder, pattern, option).Select(Relative).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        public IEnumerable<string> GetFiles(string relativePath) => GetFiles(relativePath, "*");
        public IEnumerable<string> GetFiles(string relativePath, string pattern) => Directory.GetFiles(GetAbsolutePath(relativePath), pattern).Select(Relative).ToList();
        public IEnumerable<string> GetDirectories(string relativePath) => GetDirectories(relativePath, SearchOption.TopDirectoryOnly);
        public IEnumerable<string> GetDirectories(string relativePath, SearchOption option) => Directory.GetDirectories(GetAbsolutePath(relativePath), "*", option).Select(Relative).ToList();
        public long GetFileSize(string relativePath) => new FileInfo(GetAbsolutePath(relativePath)).Length;
        public DateTime GetModifiedTime(string relativePath) => File.GetLastWriteTime(GetAbsolutePath(relativePath));
        public void DeleteFile(string relativePath) => File.Delete(GetAbsolutePath(relativePath));
        public void RenameFile(string oldRelativePath, string newRelativePath) => File.Move(GetAbsolutePath(oldRelativePath), GetAbsolutePath(newRelativePath));
        public void MoveFile(string sourceRelativePath, string destinationRelativePath) => File.Move(GetAbsolutePath(sourceRelativePath), GetAbsolutePath(destinationRelativePath));
        public void CreateDirectory(string relativePath) => Directory.CreateDirectory(GetAbsolutePath(relativePath));
        public void DeleteDirectory(string relativePath) => Directory.Delete(GetAbsolutePath(relativePath), true);
        public void RenameDirectory(string relativePath, string newRelativePath) => Directory.Move(GetAbsolutePath(relativePath), GetAbsolutePath(newRelativePath));
        public void MoveDirectory(string relativePath, string destinationRelativePath) => Directory.Move(GetAbsolutePath(relativePath), GetAbsolutePath(destinationRelativePath));

        public void CopyFile(string sourceRelativePath, string destinationRelativePath, bool overwrite) => File.Copy(GetAbsolutePath(sourceRelativePath), GetAbsolutePath(destinationRelativePath), overwrite);

        public void CopyDirectory(string relativePath, string destinationRelativePath, bool overwrite)
        {
            string source = GetAbsolutePath(relativePath);
            string destination = GetAbsolutePath(destinationRelativePath);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(destination, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, overwrite);
            }
        }

        public void InvalidateCache()
        {
        }

        public void InvalidateCache(string relativePath)
        {
        }

        public IIntegrityCheckResult CheckDirectoryIntegrity(string relativePath) =>
            new IntegrityResult(Directory.Exists(GetAbsolutePath(relativePath)));

        private sealed class IntegrityResult : IIntegrityCheckResult
        {
            public IntegrityResult(bool isValid) { IsValid = isValid; }
            public bool IsValid { get; }
            public IEnumerable FailedFiles => new object[0];
        }
    }
}
