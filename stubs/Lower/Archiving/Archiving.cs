// Stand-in for the host's Siemens.Automation.Archiving service: archives held in a caller's
// stream, written and read as password-protected ZIP files (SharpZipLib).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace Siemens.Automation.Archiving
{
    /// <summary>Archive formats.</summary>
    public enum ArchiveFormat
    {
        Zip
    }

    /// <summary>How strongly the entries are compressed.</summary>
    public enum CompressionOption
    {
        SplitCompressionHigh
    }

    /// <summary>An archive kept in a stream, with its format, compression and password.</summary>
    public class StreamBasedArchiveInfo
    {
        private readonly Stream m_Stream;
        private readonly ArchiveFormat m_Format;

        public StreamBasedArchiveInfo(Stream stream, ArchiveFormat format)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            m_Stream = stream;
            m_Format = format;
        }

        public Stream Stream
        {
            get { return m_Stream; }
        }

        public CompressionOption CompressionOption { get; set; }

        /// <summary>The password of the archive; null for none.</summary>
        public SecureString Password { get; set; }
    }

    /// <summary>The files of an archive opened for reading.</summary>
    public interface IDirectory : IDisposable
    {
        bool FileExists(string fileName);

        IFile GetFile(string fileName);
    }

    /// <summary>A new archive being written.</summary>
    public interface IWriteableDirectory : IDisposable
    {
        IWriteableFile CreateFile(string fileName);
    }

    /// <summary>A file of an archive opened for reading.</summary>
    public interface IFile : IDisposable
    {
        /// <summary>Opens the file; a wrong password or a damaged archive throws IOException.</summary>
        Stream OpenRead();
    }

    /// <summary>A file of an archive being written.</summary>
    public interface IWriteableFile : IDisposable
    {
        Stream OpenWrite();
    }

    /// <summary>Creates and opens archives.</summary>
    public interface IArchivingService
    {
        IWriteableDirectory CreateNew(StreamBasedArchiveInfo archiveInfo);

        IDirectory OpenRead(StreamBasedArchiveInfo archiveInfo);
    }

    /// <summary>Entry point of the archiving service.</summary>
    public static class ArchivingServiceFacade
    {
        private static readonly IArchivingService s_ArchivingService = new ZipArchivingService();

        public static IArchivingService ArchivingService
        {
            get { return s_ArchivingService; }
        }
    }

    internal sealed class ZipArchivingService : IArchivingService
    {
        public IWriteableDirectory CreateNew(StreamBasedArchiveInfo archiveInfo)
        {
            return new ZipWriteDirectory(archiveInfo);
        }

        public IDirectory OpenRead(StreamBasedArchiveInfo archiveInfo)
        {
            return new ZipReadDirectory(archiveInfo);
        }

        internal static string ToPlainText(SecureString password)
        {
            if (password == null)
            {
                return null;
            }
            IntPtr buffer = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                return Marshal.PtrToStringUni(buffer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(buffer);
            }
        }
    }

    internal sealed class ZipWriteDirectory : IWriteableDirectory
    {
        private readonly ZipOutputStream m_ZipStream;

        internal ZipWriteDirectory(StreamBasedArchiveInfo archiveInfo)
        {
            m_ZipStream = new ZipOutputStream(archiveInfo.Stream) { IsStreamOwner = false };
            m_ZipStream.SetLevel(9);
            m_ZipStream.Password = ZipArchivingService.ToPlainText(archiveInfo.Password);
        }

        public IWriteableFile CreateFile(string fileName)
        {
            return new ZipWriteFile(m_ZipStream, fileName);
        }

        public void Dispose()
        {
            m_ZipStream.Finish();
            m_ZipStream.Dispose();
        }
    }

    internal sealed class ZipWriteFile : IWriteableFile
    {
        private readonly ZipOutputStream m_ZipStream;
        private readonly string m_FileName;
        private readonly MemoryStream m_Content = new MemoryStream();

        internal ZipWriteFile(ZipOutputStream zipStream, string fileName)
        {
            m_ZipStream = zipStream;
            m_FileName = fileName;
        }

        public Stream OpenWrite()
        {
            return m_Content;
        }

        /// <summary>Writes the entry into the archive.</summary>
        public void Dispose()
        {
            byte[] content = m_Content.ToArray();
            m_ZipStream.PutNextEntry(new ZipEntry(m_FileName) { DateTime = DateTime.Now, Size = content.Length });
            m_ZipStream.Write(content, 0, content.Length);
            m_ZipStream.CloseEntry();
        }
    }

    internal sealed class ZipReadDirectory : IDirectory
    {
        private readonly ZipFile m_ZipFile;

        internal ZipReadDirectory(StreamBasedArchiveInfo archiveInfo)
        {
            MemoryStream content = new MemoryStream();
            archiveInfo.Stream.CopyTo(content);
            content.Position = 0;
            try
            {
                m_ZipFile = new ZipFile(content) { IsStreamOwner = true };
            }
            catch (ZipException ex)
            {
                throw new IOException("The archive could not be read: " + ex.Message, ex);
            }
            m_ZipFile.Password = ZipArchivingService.ToPlainText(archiveInfo.Password);
        }

        public bool FileExists(string fileName)
        {
            return m_ZipFile.GetEntry(fileName) != null;
        }

        public IFile GetFile(string fileName)
        {
            ZipEntry entry = m_ZipFile.GetEntry(fileName);
            if (entry == null)
            {
                throw new FileNotFoundException("The archive holds no file " + fileName, fileName);
            }
            return new ZipReadFile(m_ZipFile, entry);
        }

        public void Dispose()
        {
            ((IDisposable)m_ZipFile).Dispose();
        }
    }

    internal sealed class ZipReadFile : IFile
    {
        private readonly ZipFile m_ZipFile;
        private readonly ZipEntry m_Entry;

        internal ZipReadFile(ZipFile zipFile, ZipEntry entry)
        {
            m_ZipFile = zipFile;
            m_Entry = entry;
        }

        public Stream OpenRead()
        {
            try
            {
                MemoryStream content = new MemoryStream();
                using (Stream entryStream = m_ZipFile.GetInputStream(m_Entry))
                {
                    entryStream.CopyTo(content);
                }
                Crc32 crc = new Crc32();
                crc.Update(new ArraySegment<byte>(content.GetBuffer(), 0, (int)content.Length));
                if (m_Entry.HasCrc && crc.Value != m_Entry.Crc)
                {
                    throw new IOException("The archived file could not be read (wrong password or damaged archive): its checksum does not match");
                }
                content.Position = 0;
                return content;
            }
            catch (Exception ex) when (ex is SharpZipBaseException || ex is IndexOutOfRangeException)
            {
                // A wrong password passes the one-byte check of ZIP encryption 1 time in 256 and
                // leaves the inflater garbage, on which it fails with either exception.
                throw new IOException("The archived file could not be read (wrong password or damaged archive): " + ex.Message, ex);
            }
        }

        public void Dispose()
        {
        }
    }
}
