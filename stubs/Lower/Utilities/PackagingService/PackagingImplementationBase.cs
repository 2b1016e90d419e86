// Stand-in for Siemens.Automation.Utilities.PackagingService.PackagingImplementationBase of the host's
// packaging utilities: a package is a zip archive (a stream, or a file on disk) whose entries are read and
// written. Password protection and dictionaries are not supported and are refused.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Utilities.IO;

namespace Siemens.Automation.Utilities.PackagingService
{
    public abstract class PackagingImplementationBase : IDisposable
    {
        private readonly ZipArchive m_Archive;

        protected PackagingImplementationBase(Stream stream, PackagingParameterBase parameters, FileAccess access, object reserved)
        {
            CheckParameters(parameters);
            m_Archive = new ZipArchive(stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Create, true);
        }

        protected PackagingImplementationBase(string packagePath, PackagingParameterBase parameters, object reserved)
        {
            CheckParameters(parameters);
            m_Archive = parameters.ForWriting
                ? new ZipArchive(File.Create(packagePath), ZipArchiveMode.Create, false)
                : new ZipArchive(File.OpenRead(packagePath), ZipArchiveMode.Read, false);
        }

        private static void CheckParameters(PackagingParameterBase parameters)
        {
            if (parameters.IsPasswordProtected || parameters.IsDictionaryUsed)
            {
                throw new NotSupportedException("Password protected packages and dictionaries are not supported.");
            }
        }

        protected string[] GetFiles(string filter)
        {
            var names = m_Archive.Entries.Select(e => e.FullName);
            if (filter != null)
            {
                var regex = new Regex("^" + Regex.Escape(filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
                names = names.Where(n => regex.IsMatch(Path.GetFileName(n)));
            }
            return names.ToArray();
        }

        protected UtilityStream OpenStream(string entryName)
        {
            ZipArchiveEntry entry = FindEntry(entryName);
            if (entry == null)
            {
                throw new FileNotFoundException("The package has no entry " + entryName, entryName);
            }
            var buffer = new MemoryStream();
            using (Stream s = entry.Open())
            {
                s.CopyTo(buffer);
            }
            buffer.Position = 0;
            return new UtilityStream(buffer, false);
        }

        protected bool Exists(string entryName)
        {
            return FindEntry(entryName) != null;
        }

        protected void AddFile(string filename, Stream stream)
        {
            using (Stream s = m_Archive.CreateEntry(filename.Replace('\\', '/')).Open())
            {
                stream.CopyTo(s);
            }
        }

        private ZipArchiveEntry FindEntry(string entryName)
        {
            string name = entryName.Replace('\\', '/');
            return m_Archive.Entries.FirstOrDefault(e => string.Equals(e.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Dispose()
        {
            m_Archive.Dispose();
        }
    }
}
