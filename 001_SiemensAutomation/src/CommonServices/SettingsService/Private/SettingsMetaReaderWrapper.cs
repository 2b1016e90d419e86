/*
 * Feeds stored settings data into an existing SettingTree, either from a user settings persistence
 * or from an imported archive file, by passing the stream and a read strategy to
 * SettingsDataReader. The two paths handle failures differently: persistence reads swallow access,
 * IO, meta and XML errors, while imported reads let exceptions reach the caller.
 */
using System;
using Siemens.Automation.CommonServices.SettingsService.Persistence;
using System.Xml;
using System.IO;

using Siemens.Automation.CommonTrace;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal sealed class SettingsMetaReaderWrapper
    {
        private readonly SettingTree m_SettingTree;

        internal SettingsMetaReaderWrapper(SettingTree settingTree)
        {
            m_SettingTree = settingTree;
        }

        #region Provide read of Settings with strategies

        /// <summary>
        /// Reads the settings read from the given Persistence by using a given file reader.
        /// </summary>
        /// <param name="userSettingsPersistence">The user settings persistence</param>
        /// <param name="strategy">Describes what to do when reading</param>
        internal void ReadSettingsIfAvailable(IUserSettingsPersistence userSettingsPersistence, SettingDataReadStrategy strategy)
        {
            if (userSettingsPersistence == null)
            {
                throw new ArgumentNullException("userSettingsPersistence");
            }

            Stream settingsStream;

            // Nothing is read when the persistence cannot be accessed or yields no data.
            if (TryReadSettingsStreamFromPeristence(userSettingsPersistence, out settingsStream))
            {
                ReadSettingsDataFromStream(strategy, settingsStream);
            }
        }

        private void ReadSettingsDataFromStream(SettingDataReadStrategy strategy, Stream settingsStream)
        {
            try
            {
                // The false argument is the appendChildsExplicity flag that ReadImportedSettings
                // lets callers set.
                new SettingsDataReader(m_SettingTree, false).ReadSettings(settingsStream, strategy);
            }
            catch (Exception ex) when (ex is IOException || ex is SettingsMetaException || ex is XmlException)
            {

            }
            finally
            {
                // The stream is disposed here in every case, so the caller hands over ownership of
                // it.
                settingsStream?.Dispose();
            }
        }

        private static bool TryReadSettingsStreamFromPeristence(IUserSettingsPersistence userSettingsPersistence, out Stream settingsStream)
        {
            // Starts as Stream.Null so the out parameter is set on every return path; a null or
            // Stream.Null result counts as no data.
            settingsStream = Stream.Null;

            try
            {
                settingsStream = userSettingsPersistence.Read();
            }
            catch (UserSettingsPersistenceAccessFailedException)
            {
                return false;
            }

            if (settingsStream != null && settingsStream != Stream.Null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the specified settings file
        /// </summary>
        /// <param name="absoluteSettingsFilePath">The specified settings file</param>
        internal bool ReadImportedSettings(string absoluteSettingsFilePath, SettingDataReadStrategy settingDataReadStrategy, bool appendChildsExplicity = false)
        {
            // Returns false without reading when the file does not exist; otherwise returns true
            // after reading, and any exception from opening or reading reaches the caller.
            if (ExportImportSettingsFileHandler.FileExists(absoluteSettingsFilePath))
            {
                SettingsDataReader settingsDataReader = new SettingsDataReader(m_SettingTree, appendChildsExplicity);

                using (var settingsStream = ExportImportSettingsFileHandler.GetArchivedFileStreamForRead(absoluteSettingsFilePath))
                {
                    settingsDataReader.ReadSettings(settingsStream, settingDataReadStrategy);
                }

                return true;
            }

            return false;
        }

        #endregion
    }
}
