using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private.Persistence
{
    /// <summary>
    /// Settings kept in one XML file. A missing file reads as no settings; a file that cannot be
    /// read or written raises <see cref="UserSettingsPersistenceAccessFailedException"/>.
    /// </summary>
    internal sealed class UserSettingsFilePersistence : IUserSettingsPersistence
    {
        private readonly string m_FilePath;

        internal UserSettingsFilePersistence(string filePath)
        {
            m_FilePath = filePath;
        }

        /// <summary>
        /// The whole file in memory; null when there is no file.
        /// </summary>
        public Stream Read()
        {
            try
            {
                if (!File.Exists(m_FilePath))
                {
                    return null;
                }
                return new MemoryStream(File.ReadAllBytes(m_FilePath));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new UserSettingsPersistenceAccessFailedException((MultilingualText)("Cannot read the settings file " + m_FilePath), ex);
            }
        }

        /// <summary>
        /// Replaces the file with the whole content of the stream.
        /// </summary>
        public void Write(Stream settingsStream)
        {
            if (settingsStream == null)
            {
                throw new ArgumentNullException("settingsStream");
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
                if (settingsStream.CanSeek)
                {
                    settingsStream.Position = 0;
                }
                string tempPath = m_FilePath + ".tmp";
                using (var fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    settingsStream.CopyTo(fileStream);
                }
                if (File.Exists(m_FilePath))
                {
                    File.Delete(m_FilePath);
                }
                File.Move(tempPath, m_FilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new UserSettingsPersistenceAccessFailedException((MultilingualText)("Cannot write the settings file " + m_FilePath), ex);
            }
        }
    }
}
