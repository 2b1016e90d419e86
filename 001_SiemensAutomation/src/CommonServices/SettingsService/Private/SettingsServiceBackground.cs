using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    ///  This class provides functionality to access user settings and support application settings services.
    /// </summary>
    internal class SettingsServiceBackground : SettingsServiceBase
    {
        #region Constructors and Destructors
        /// <summary>
        /// The reader and writer factories default to null and are handed to the base unchanged.
        /// </summary>
        internal SettingsServiceBackground(IUserSettingsPersistenceProvider userSettingPersistenceProvider,
            ISettingsDataReaderFactory settingsDataReaderFactory = null,
            ISettingsDataWriterFactory settingsDataWriterFactory = null)
            : base (userSettingPersistenceProvider, settingsDataReaderFactory, settingsDataWriterFactory)
        {
        }

        #endregion

        #region MarshalByRefObject virtual methods

        /// <remarks>
        /// This method performs nothing in this class.
        /// </remarks> 
        public override void ReadSettings()
        {

        }

        /// <remarks>
        /// This method performs nothing in this class
        /// </remarks> 
        public override void FlushSettings()
        {

        }

        public override void ExportSettingsToFile(string filepath, ISettingServiceNodeFilter settingServiceNodeFilter)
        {
        }

        /// <summary>
        /// This is the only member of the class that changes state. The update bytes are applied as
        /// a settings tree.
        /// </summary>
        public override void ImportSettingsServiceChanges(byte[] settingUpdate)
        {
            // A null array makes the MemoryStream constructor throw ArgumentNullException. The
            // stream is disposed when ImportSettingsTree returns, so nothing may keep it for later
            // reads.
            using (var stream = new System.IO.MemoryStream(settingUpdate))
            {
                ImportSettingsTree(stream);
            }
        }
        #endregion
    }
}
