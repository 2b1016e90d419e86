// Stand-in for the host's Siemens.Automation.FileIO layer: directory and file handles on the
// local file system, obtained through FileServiceFacade.UserFileService. Paths are used as given.
using System;
using System.IO;

namespace Siemens.Automation.FileIO
{
    /// <summary>A directory opened for reading.</summary>
    public interface IDirectory : IDisposable
    {
        bool FileExists(string fileName);

        bool DirectoryExists(string directoryName);

        /// <summary>Opens a file of this directory; throws FileNotFoundException if it is missing.</summary>
        IFile GetFile(string fileName);
    }

    /// <summary>A directory opened for writing.</summary>
    public interface IWriteableDirectory : IDirectory
    {
        /// <summary>Creates (or truncates) a file of this directory.</summary>
        IWriteableFile CreateFile(string fileName);

        void CreateDirectory(string directoryName);

        void DeleteFile(string fileName);
    }

    /// <summary>A file opened for reading.</summary>
    public interface IFile : IDisposable
    {
        Stream OpenRead();
    }

    /// <summary>A file opened for writing.</summary>
    public interface IWriteableFile : IFile
    {
        Stream OpenWrite();
    }

    /// <summary>Opens directories of the user's file system.</summary>
    public interface IUserFileService
    {
        bool TryGetDirectoryForRead(string directoryPath, out IDirectory directory);

        bool TryGetDirectoryForWrite(string directoryPath, out IWriteableDirectory directory);

        /// <summary>Throws DirectoryNotFoundException if the directory does not exist.</summary>
        IDirectory GetDirectoryForRead(string directoryPath);

        /// <summary>Throws DirectoryNotFoundException if the directory does not exist.</summary>
        IWriteableDirectory GetDirectoryForWrite(string directoryPath);
    }

    /// <summary>Entry point of the file layer.</summary>
    public static class FileServiceFacade
    {
        private static readonly IUserFileService s_UserFileService = new LocalUserFileService();

        public static IUserFileService UserFileService
        {
            get { return s_UserFileService; }
        }
    }

    internal sealed class LocalUserFileService : IUserFileService
    {
        public bool TryGetDirectoryForRead(string directoryPath, out IDirectory directory)
        {
            IWriteableDirectory writeable;
            bool found = TryGetDirectoryForWrite(directoryPath, out writeable);
            directory = writeable;
            return found;
        }

        public bool TryGetDirectoryForWrite(string directoryPath, out IWriteableDirectory directory)
        {
            directory = null;
            if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
            {
                return false;
            }
            directory = new LocalDirectory(directoryPath);
            return true;
        }

        public IDirectory GetDirectoryForRead(string directoryPath)
        {
            return GetDirectoryForWrite(directoryPath);
        }

        public IWriteableDirectory GetDirectoryForWrite(string directoryPath)
        {
            IWriteableDirectory directory;
            if (!TryGetDirectoryForWrite(directoryPath, out directory))
            {
                throw new DirectoryNotFoundException("Directory not found: " + directoryPath);
            }
            return directory;
        }
    }

    internal sealed class LocalDirectory : IWriteableDirectory
    {
        private readonly string m_Path;

        internal LocalDirectory(string path)
        {
            m_Path = path;
        }

        public bool FileExists(string fileName)
        {
            return File.Exists(System.IO.Path.Combine(m_Path, fileName));
        }

        public bool DirectoryExists(string directoryName)
        {
            return Directory.Exists(System.IO.Path.Combine(m_Path, directoryName));
        }

        public IFile GetFile(string fileName)
        {
            string filePath = System.IO.Path.Combine(m_Path, fileName);
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found: " + filePath, filePath);
            }
            return new LocalFile(filePath);
        }

        public IWriteableFile CreateFile(string fileName)
        {
            string filePath = System.IO.Path.Combine(m_Path, fileName);
            File.WriteAllBytes(filePath, new byte[0]);
            return new LocalFile(filePath);
        }

        public void CreateDirectory(string directoryName)
        {
            Directory.CreateDirectory(System.IO.Path.Combine(m_Path, directoryName));
        }

        public void DeleteFile(string fileName)
        {
            File.Delete(System.IO.Path.Combine(m_Path, fileName));
        }

        public void Dispose()
        {
        }
    }

    internal sealed class LocalFile : IWriteableFile
    {
        private readonly string m_Path;

        internal LocalFile(string path)
        {
            m_Path = path;
        }

        public Stream OpenRead()
        {
            return new FileStream(m_Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public Stream OpenWrite()
        {
            return new FileStream(m_Path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        public void Dispose()
        {
        }
    }
}
