/*
 * Settings service that decides at construction which extra setting sources to load, and keeps its
 * tree in step with the user settings store. The base class is built first, so the constructor can
 * already query settings. Unless a full reset is requested, it then reads a pending manual import
 * and a user-defined local copy of centrally managed settings, queuing messages in one shared log
 * provider. It always subscribes to persistence change notifications, which reload settings into
 * the tree, and Dispose unsubscribes.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.SettingsService.CentrallyManaged;
using Siemens.Automation.CommonServices.SettingsService.Persistence;
using System;
using System.Linq;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal sealed class SettingsService : SettingsServiceBase, IServiceProvider, IDisposable
    {
        private IUserSettingsPersistenceProvider m_UserSettingPersistenceProvider;
        /// <summary>
        /// One shared message queue: it is passed to the readers and to every controller and is
        /// handed out through GetService, so callers can flush what the constructor queued.
        /// </summary>
        private readonly IImportSettingsLogMessageService m_ImportSettingsLogMessageServiceProvider = new ImportSettingsFeedBackMessageServiceProvider();

        internal SettingsService(IUserSettingsPersistenceProvider userSettingPersistenceProvider,
          ISettingsDataReaderFactory settingsDataReaderFactory = null, ISettingsDataWriterFactory settingsDataWriterFactory = null)
            : base(userSettingPersistenceProvider, settingsDataReaderFactory, settingsDataWriterFactory)
        {
            m_UserSettingPersistenceProvider = userSettingPersistenceProvider;

            // A full reset skips both imports, because CheckIfResetTriggered has already deleted
            // their files.
            if (!CheckIfResetTriggered())
            {      
                if(CheckManualImportSettingsValueExists())
                { 
                    this.SettingsMeta.ReadManualImportSettings(m_ImportSettingsLogMessageServiceProvider);
                    // The trigger is cleared only after the read returns; if
                    // ReadManualImportSettings throws, it stays set.
                    this.SetValue("General/Application/ImportTriggered", false);
                }

                // The conditions short-circuit, so the location value is checked, and a blank
                // location's local copy deleted, only when the source setting exists and equals
                // UserDefined.
                if (CheckCentrallyManagedSettingsStorageLocationSourceSettingsValueExists() &&
                    this.GetCentralSettingTypeToLoadBasedOnFeatureToggle() == CentrallyManagedSettingsLocationSource.UserDefined &&
                    CheckCentrallyManagedSettingsStorageLocationSettingsValueExists())
                {
                    this.SettingsMeta.ReadLocalCopyofCentrallyManagedSettings(m_ImportSettingsLogMessageServiceProvider);
                }
            }

            SubscribeToUserSettingsPersistenceChangeNotification();
        }

        public override void ReadSettings()
        {
            // Uses the Overwrite strategy, unlike the Reload strategy used when change
            // notifications arrive.
            this.SettingsMeta.ReadUserSettings(SettingDataReadStrategy.Overwrite);
        }

        public override void FlushSettings()
        {
            this.SettingsMeta.FlushSettings();
        }

        public override void ExportSettingsToFile(string filepath, ISettingServiceNodeFilter settingServiceNodeFilter)
        {
            this.SettingsMeta.ExportSettings(filepath, settingServiceNodeFilter);
        }

        public override void ImportSettingsServiceChanges(byte[] settingUpdate)
        {
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IImportSettingsLogMessageService))
            {
                return m_ImportSettingsLogMessageServiceProvider;
            }

            if(serviceType == typeof(IUserSettingsPersistenceProvider))
            {
                return m_UserSettingPersistenceProvider;
            }
            
            if (serviceType == typeof(IPredefinedCentralSettingsController))
            {
                // A new controller is created on every request, sharing this service, its meta and
                // the message queue.
                return new PredefinedCentralSettingsController(this, SettingsMeta,m_ImportSettingsLogMessageServiceProvider);
            }

            return null;
        }

        #region Dtor

        void IDisposable.Dispose()
        {
            UnsubscribeFromUserSettingsPersistenceChangeNotification();

            // Unsubscribing has to come first, because it needs this provider to find the
            // notifier.
            m_UserSettingPersistenceProvider = null;
            
        }
        #endregion
        #region Private Methods

        private bool CheckIfResetTriggered()
        {
            // Reset counts only when the Reset node exists and its Settings list holds the exact
            // entry "All"; for example {"Layout", "All"} triggers it, while {"all"} does not,
            // since the comparison is case-sensitive.
            if (this.SettingNodeExists("FrameApplication/Reset") &&
                this.GetValue<string[]>("FrameApplication/Reset/Settings").Any(setting => setting == "All"))
            {
                ExportImportSettingsFileHandler.DeleteManualImportSettingsFileFromImportDirectory();
                ExportImportSettingsFileHandler.DeleteLocalCopyOfCentrallyManagedSettingsFile();
                return true;
            }

            return false;
        }

        private bool CheckManualImportSettingsValueExists()
        {
            // When no import is pending, a leftover import file is deleted before returning false.
            if (!ExportImportSettingsEnvironment.IsManualImportPending(this))
            {
                ExportImportSettingsFileHandler.DeleteManualImportSettingsFileFromImportDirectory();
                return false;
            }

            return true;
        }

        private bool CheckCentrallyManagedSettingsStorageLocationSettingsValueExists()
        {
            if (!this.SettingNodeExists("General/Application/DefaultCentrallyManagedSettingsStorageLocation"))
            {
                return false;
            }

            // A missing node returns false without touching files; a null, empty or whitespace
            // location also deletes the local centrally managed copy.
            if (string.IsNullOrWhiteSpace(this.GetValue<string>("General/Application/DefaultCentrallyManagedSettingsStorageLocation")))
            {
                ExportImportSettingsFileHandler.DeleteLocalCopyOfCentrallyManagedSettingsFile();
                return false;
            }

            return true;
        }
        /// <summary>
        /// If the provider offers no change notifier, nothing is subscribed and the tree is never
        /// reloaded on persistence changes.
        /// </summary>
        private void SubscribeToUserSettingsPersistenceChangeNotification()
        {
            //When 'SettingsService' is created it Subscribes to notification for setting persistence change
            if (((IServiceProvider)m_UserSettingPersistenceProvider).TryGetService(
                out IUserSettingsPersistenceChangeNotifier userSettingsPersistenceChangedNotifier))
            {
                userSettingsPersistenceChangedNotifier.UserSettingsPersistenceChanged += OnUserSettingsPersistenceChanged;
            }
        }

        /// <summary>
        /// Looks the notifier up again instead of keeping it, so the provider field must still be
        /// set when this runs.
        /// </summary>
        private void UnsubscribeFromUserSettingsPersistenceChangeNotification()
        {
            if (((IServiceProvider)m_UserSettingPersistenceProvider).TryGetService(
                out IUserSettingsPersistenceChangeNotifier userSettingsPersistenceChangedNotifier))
            {
                userSettingsPersistenceChangedNotifier.UserSettingsPersistenceChanged -= OnUserSettingsPersistenceChanged;
            }
        }

        private void OnUserSettingsPersistenceChanged(object sender, EventArgs e)
        {
            // User settings are reloaded first, then all-user settings, each through a fresh
            // reader over the same tree.
            ImportSettingsForReload(m_UserSettingPersistenceProvider.UserSettings);
            ImportSettingsForReload(m_UserSettingPersistenceProvider.AllUserSettings);
        }

        private void ImportSettingsForReload(IUserSettingsPersistence settingsPersistence)
        {
            SettingsMetaReaderWrapper settingsDataReader = new SettingsMetaReaderWrapper(this.SettingsTree);
            settingsDataReader.ReadSettingsIfAvailable(settingsPersistence, SettingDataReadStrategy.Reload);
        }

        private bool CheckCentrallyManagedSettingsStorageLocationSourceSettingsValueExists()
        {
            return this.SettingNodeExists("General/Application/CentrallyManagedSettingsStorageLocationSource");
        }

        private CentrallyManagedSettingsLocationSource GetCentralSettingTypeToLoadBasedOnFeatureToggle()
        {
            // The stored integer is cast directly, so only a value equal to UserDefined enables
            // loading the local copy.
            return (CentrallyManagedSettingsLocationSource)(this.GetValue<int>("General/Application/CentrallyManagedSettingsStorageLocationSource"));
        }
        #endregion
    }
}
