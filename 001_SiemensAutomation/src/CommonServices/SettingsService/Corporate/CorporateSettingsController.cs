/*
 * Loads corporate settings from an XML file in a directory named by a setting, and copies the
 * parsed values into the settings service. If that file is absent, it loads an embedded fallback
 * XML instead. A first FileObserver watches the corporate directory, and each change re-imports
 * the file on the synchronizer thread. When the file names a predefined centrally managed settings
 * path, startup reads those settings and starts a second observer on that file, whose later
 * changes only log a restart message. ImportCorporateSettings runs the import once, and Dispose
 * resets the update flag and stops both observers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.CommonServices.SettingsService.CentrallyManaged;
using Siemens.Automation.FileIO;

namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    /// <summary>
    /// Controller which process store location of Corporate Settings file.
    /// </summary>
    internal sealed class CorporateSettingsController : IDisposable
    {
        /// <summary>
        /// Created only during a startup import whose predefined central settings path is valid;
        /// null otherwise, which DisposePredefinedCentralSettingsFileObserver checks.
        /// </summary>
        private FileObserver m_PredefinedCentralSettingsFileObserver;
        private bool m_IsDisposed;

        #region const

        /// <summary>
        /// Predefined path where Corpoarte setting file is stored.
        /// </summary>
        private const string CorpoarteSettingsPath = "General/Application/CorporateSettingsStorageLocation";
        private const string CorporateLibraryPaths = "General/Application/Library/Corporate/LibraryPathList";
        private const string CompanyTrustedAddInsPath = "AddInSettings/CorporateSettings/CompanyTrustedAddInsPath";
        private const string UiLanguage = "_PREDEFINED/LANGUAGE/CURRENT_GUI_LANGUAGE";
        private const string DisplayLogInformation = "General/Application/DisplayLogInformationForUserDocumentation";
        private const string LookUpFromCentralStorageLocation = "General/Application/EnableLookupOfUserDocumentation";
        private const string CentralStorageLocation = "General/Application/UserDocumentationStorageLocation";
        private const string EnablePasswordPreference = "General/Application/EnablePasswordPreference";
        private const string DefaultPasswordPreference = "General/Application/PasswordPreference";

        /// <summary>
        /// With 5 attempts and a 100 ms pause after each failure, an unreadable file costs about
        /// 500 ms of sleeping before null is returned and feedback is logged.
        /// </summary>
        private const int s_RetryAttemptsForReadCorporateSettingsFromFile = 5;
        private const int s_DelayBeforeAttemptRetry = 100;

        private const string s_SettingsFeedbackServiceId = "Automation-CommonServices-SettingService";
        #endregion

        #region fields

        private readonly ISettingsService m_SettingsService;
        private readonly IFeedbackService m_FeedbackService;
        private readonly ISynchronizeInvoke m_SynchronizeInvoker;
        private readonly ISynchronizer m_ThreadSynchronizer;
        private readonly FileObserver m_FileOberserver;
        /// <summary>
        /// Set before the first import runs, so later calls to ImportCorporateSettings do nothing
        /// even if that first import threw.
        /// </summary>
        private bool m_IsFileAlreadyRead;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CorporateSettingsController"/> class.
        /// </summary>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="feedbackService">The feedback service.</param>
        /// <param name="threadSynchronizer">The thread synchronizer.</param>
        /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c>.</exception>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate parameter 'settingsService' is non-null before using it.",
            Justification = "Arguments are validated at the start of the constructor")]
        internal CorporateSettingsController(
            ISettingsService settingsService,
            IFeedbackService feedbackService,
            ISynchronizeInvoke threadSynchronizer)
        {
            if (null == settingsService)
            {
                throw new ArgumentNullException(nameof(settingsService));
            }

            if (null == feedbackService)
            {
                throw new ArgumentNullException(nameof(feedbackService));
            }

            if (null == threadSynchronizer)
            {
                throw new ArgumentNullException(nameof(threadSynchronizer));
            }

            m_SettingsService = settingsService;
            m_FeedbackService = feedbackService;
            m_SynchronizeInvoker = threadSynchronizer;

            // The same object must also implement ISynchronizer; otherwise this cast throws
            // InvalidCastException.
            m_ThreadSynchronizer = (ISynchronizer)threadSynchronizer;

            // FileObserver throws ArgumentException when this value is null or empty, so
            // construction fails without a storage location.
            var directoryPath = m_SettingsService.GetValue<string>(CorpoarteSettingsPath);
            m_FileOberserver = new FileObserver(directoryPath);
            // The watcher is started here, so corporate file changes are observed even before
            // ImportCorporateSettings is called.
            AddFileWatcher();
        }

        #endregion

        #region FileWatcher

        private void AddFileWatcher()
        {
            // StartFileWatcher uses the default "*.xml" filter, so a change to any XML file in the
            // corporate directory triggers a re-import. If the directory cannot be opened, no
            // watcher is created.
            m_FileOberserver.StartFileWatcher();
            m_FileOberserver.OnCorporateSettingsChanged += OnCorporateSettingsChanged;
        }

        #endregion

        internal void ImportCorporateSettings()
        {
            // This guard is not synchronized; it assumes calls come from one thread.
            if (!m_IsFileAlreadyRead)
            {
                m_IsFileAlreadyRead = true;
                TryImportSettings();
            }
        }

        public void Dispose()
        {
            if (m_IsDisposed)
            {
                return;
            }

            // Sets CanUpdatePredefinedCentrallyManagedSettingsPath back to true before the
            // observers are released.
            ResetCanUpdateCentralSettingsPath();
            m_FileOberserver.Dispose();
            DisposePredefinedCentralSettingsFileObserver();
            m_IsDisposed = true;
        }

        #region Disposable Functionality

        private void DisposePredefinedCentralSettingsFileObserver()
        {
            if (null != m_PredefinedCentralSettingsFileObserver)
            {
                m_PredefinedCentralSettingsFileObserver.OnCorporateSettingsChanged -=
                    OnPredefinedCentralSettingsFileChanged;
                m_PredefinedCentralSettingsFileObserver.Dispose();
            }
        }
        #endregion

        #region EventHandling

        private void OnCorporateSettingsChanged(object sender, string filePath)
        {
            // The handler runs on a FileSystemWatcher thread. When the synchronizer is not
            // operational, the change is dropped and is not re-read later.
            if (m_ThreadSynchronizer.IsOperational)
            {
                // ISynchronizeInvoke.Invoke blocks until the import finishes. FileObserver keeps
                // its events disabled while this handler runs, so changes arriving during the
                // import are not queued.
                m_SynchronizeInvoker.Invoke(new ImportSettingsDelegate(TryImportSettings), new object[]
                {
                    true
                });
            }
        }
        #endregion

        #region import hierarchy access

        /// <summary>
        /// isSettingsChanged is false for the initial import and true for imports triggered by a
        /// file change. It decides whether predefined central settings are read or only a restart
        /// message is shown.
        /// </summary>
        private void TryImportSettings(bool isSettingsChanged = false)
        {
            if (m_FileOberserver.IsFileExisting())
            {
                RunImport(isSettingsChanged);
            }
            else
            {
                // Used when the corporate directory or CorporateSettings.xml cannot be found. It
                // is always applied as a startup import, even when a file change triggered it.
                const string FallBackResource = "Siemens.Automation.CommonServices.SettingsService.Corporate.CorporateSettings.Fallback.xml";
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FallBackResource))
                {
                    if (null == stream)
                    {
                        throw new InvalidOperationException(string.Format("The needed resource {0} could not be loaded.", FallBackResource));
                    }

                    // Errors in parsing the fallback resource are not retried or caught; they
                    // propagate to the caller.
                    var items = this.RunImport(stream);
                    UpdateSettings(items, false);
                }
            }
        }

        /// <summary>
        /// Runs the import.
        /// </summary>
        /// <param name="isSettingsChanged">if set to <c>true</c> if the corporate settings file has been changed during runtime.</param>
        private void RunImport(bool isSettingsChanged)
        {
            CorporateSettingsItems items;
            // Both handles come from the user file service and are disposed once the items have
            // been read, before the settings are updated.
            using (var directory = FileServiceFacade.UserFileService.GetDirectoryForRead(m_FileOberserver.CorporateSettingsDirectory))
            {
                using (var file = directory.GetFile(m_FileOberserver.CorporateSettingsFile))
                {
                    items = this.TryGetCorporateSettingsItems(file);
                }
            }

            // Null means every read attempt failed. The only value changed then is the trusted
            // add-in path, which is cleared; all other settings keep their previous values.
            if (items != null)
            {
                this.UpdateSettings(items, isSettingsChanged);
            }
            else
            {
                ResetCompanyTrustedAddInPath();
            }
        }

        /// <summary>
        /// Tries to get settings from the corporate settings file by making some attempts.
        /// </summary>
        /// <param name="file">File containing the corporate settings.</param>
        /// <returns>An instance of <see cref="CorporateSettingsItems"/> containing all settings from the Corporate Settings file.</returns>
        internal CorporateSettingsItems TryGetCorporateSettingsItems(IFile file)
        {
            // Try to read the corporate settings file few times in case of unavailablility of file or in the case of the corrupted file.
            int attempts = s_RetryAttemptsForReadCorporateSettingsFromFile;
            // Keeps only the key of the last failure, so an XML error followed by an IO error
            // reports the IO message.
            string feedbackMessage = string.Empty;
            while (attempts > 0)
            {
                try
                {
                    using (Stream stream = file.OpenRead())
                    {
                        // Returning from inside using closes the stream first. Exceptions other
                        // than XmlException and IOException (schema validation failures are raised
                        // as XmlException) are not retried.
                        return this.RunImport(stream);
                    }
                }
                catch (XmlException)
                {
                    // That's fine to catch this exception, subsequently the operation will be retried, no need to log this exception.            
                    Thread.Sleep(s_DelayBeforeAttemptRetry);
                    attempts--;
                    feedbackMessage = "MsgNoValidCorporateSettingsFile";
                }
                catch (IOException)
                {
                    Thread.Sleep(s_DelayBeforeAttemptRetry);
                    attempts--;
                    // In case of the IO, system might not be responding to the file operation instantaneously,
                    // so we will wait for small time and proceed to make the file operation again.
                    feedbackMessage = "MsgNotAbleToOpenCorporateSettingsFile";
                }
            }

            // Provide feedback to the user that the needed action could not be performed because
            // there is invalid corporate settings file in the system.
            m_FeedbackService.DefaultContext.Log(s_SettingsFeedbackServiceId, feedbackMessage, DisplayStrategy.MessageListForce, null);
            // Reached only after all 5 attempts have failed.
            return null;
        }

        private CorporateSettingsItems RunImport(Stream stream)
        {
            var parser = new CorporateSettingsParser();
            return parser.ParserCorporateSettings(stream);
        }

        /// <summary>
        /// Writes a value only when its Is...Set flag is true, so an element missing from the file
        /// leaves the existing setting unchanged. The trusted add-in path is the exception: it
        /// defaults to an empty string and is written whenever that setting exists.
        /// </summary>
        private void UpdateSettings(CorporateSettingsItems items, bool isSettingsChanged = false)
        {
            if (items.IsPredefinedCentralSettingsPathsSet)
            {
                m_SettingsService.SetValue("General/Application/Corporate/PredefinedCentrallyManagedSettingsPathList",
                    items.PredefinedCentralSettingsPaths);
                m_SettingsService.SetValue("General/Application/Corporate/CanUpdatePredefinedCentrallyManagedSettingsPath",
                    items.CanUpdatePredefinedCentralSettingsPath);

                var predefinedCentralSettingsController =
                    ServiceProviderHelper.AccessService<IPredefinedCentralSettingsController>(m_SettingsService);

                // Evaluated after the new path list has been stored, so the controller checks the
                // path that was just imported.
                var isPathValid = predefinedCentralSettingsController.IsValidPathDefined();
                if (isSettingsChanged)
                {
                    // At runtime nothing is reloaded. A restart message appears only if predefined
                    // is the current location source and the new path is valid.
                    if (GetCentralSettingTypeToLoad() == CentrallyManagedSettingsLocationSource.Predefined & isPathValid)
                    {
                        ShowRestartMessage();
                    }
                }
                else
                {
                    // At startup the predefined central settings are read now, and the file is
                    // watched only when its path is valid. The parser allows at most one path, so
                    // index 0 is the only entry.
                    predefinedCentralSettingsController.ReadPredefinedCentralSettings();
                    if (isPathValid)
                    {
                        AddFileWatcher(items.PredefinedCentralSettingsPaths[0]);
                    }
                }
            }

            if (items.IsCorporateLibrarySet)
            {
                m_SettingsService.SetValue(CorporateLibraryPaths, items.CorporateLibraryPaths);
            }

            // Writes even an empty string, which clears a previously imported trusted add-in path
            // when the new file omits it.
            if (m_SettingsService.SettingExists(CompanyTrustedAddInsPath))
            {
                // add-ins is optional from Automation version 15 and later, keep compatibility to older Automation versions
                m_SettingsService.SetValue(CompanyTrustedAddInsPath, items.CompanyTrustedAddInsPath);
            }

            if (items.IsUiLangaugeSet)
            {
                m_SettingsService.SetValue(UiLanguage, items.UiLanguage);
            }

            if (items.IsDisplayLogInformationSet)
            {
                // Boolean.Parse accepts only "true" or "false" (case-insensitive, whitespace
                // trimmed); any other text throws FormatException, ending the update partway
                // through.
                m_SettingsService.SetValue(DisplayLogInformation, Boolean.Parse(items.DisplayLogInformation));
            }

            if (items.IsLookUpCentralStorageSet)
            {
                m_SettingsService.SetValue(LookUpFromCentralStorageLocation, Boolean.Parse(items.LookUpCentralStorage));
            }

            if (items.IsCentralStorageSet)
            {
                m_SettingsService.SetValue(CentralStorageLocation, items.CentralStorageLocation);
            }

            if (items.IsDefaultPasswordPreferenceSet)
            {
                m_SettingsService.SetValue(DefaultPasswordPreference, items.DefaultPasswordPreference);
            }

            if (items.IsEnablePasswordPreferenceSet)
            {
                m_SettingsService.SetValue(EnablePasswordPreference, Boolean.Parse(items.EnablePasswordPreference));
            }
        }
        #endregion

        #region PredefinedCentralSettingsFileWatcher

        /// <summary>
        /// For "C:\\Central\\Settings.xml" the observer watches "C:\\Central" with filter
        /// "Settings.xml". A bare file name yields an empty directory, and FileObserver rejects it
        /// with ArgumentException.
        /// </summary>
        private void AddFileWatcher(string path)
        {
            var directoryPath = Path.GetDirectoryName(path);
            var fileName = Path.GetFileName(path);
            m_PredefinedCentralSettingsFileObserver = new FileObserver(directoryPath);
            // Subscribed before the watcher starts, so no change is raised without a handler
            // attached.
            m_PredefinedCentralSettingsFileObserver.OnCorporateSettingsChanged +=
                OnPredefinedCentralSettingsFileChanged;
            m_PredefinedCentralSettingsFileObserver.StartFileWatcher(fileName);
        }

        /// <summary>
        /// The changed file is not re-read; the user is only told that a restart is needed.
        /// </summary>
        private void OnPredefinedCentralSettingsFileChanged(object sender, string filePath)
        {
            if (m_ThreadSynchronizer.IsOperational)
            {
                m_SynchronizeInvoker.Invoke(new NoParamDelegate(ShowRestartMessage), null);
            }
        }

        private void ShowRestartMessage()
        {
            m_FeedbackService.DefaultContext.Log(s_SettingsFeedbackServiceId,
                "PredefinedCentrallyManagedSettingValueUpdated", DisplayStrategy.MessageListForce, null);
        }

        private CentrallyManagedSettingsLocationSource GetCentralSettingTypeToLoad()
        {
            // The setting is stored as an int and cast to the enum without a range check.
            return (CentrallyManagedSettingsLocationSource)m_SettingsService.GetValue<int>("General/Application/CentrallyManagedSettingsStorageLocationSource");
        }

        /// <summary>
        /// Runs only from Dispose.
        /// </summary>
        private void ResetCanUpdateCentralSettingsPath()
        {
            m_SettingsService.SetValue("General/Application/Corporate/CanUpdatePredefinedCentrallyManagedSettingsPath",
                    true);
        }
        #endregion

        #region SetProperties

        /// <summary>
        /// Used when the corporate file exists but cannot be read, so a trusted add-in path from an
        /// earlier import does not stay in effect.
        /// </summary>
        private void ResetCompanyTrustedAddInPath()
        {
            if (m_SettingsService.SettingExists(CompanyTrustedAddInsPath))
            {
                // add-ins is optional from Automation version 15 and later, keep compatibility to older Automation versions
                m_SettingsService.SetValue(CompanyTrustedAddInsPath, string.Empty);
            }
        }
        #endregion

        /// <summary>
        /// ISynchronizeInvoke.Invoke takes a Delegate plus an object array, so the import is
        /// wrapped here and its bool is passed as the single array element.
        /// </summary>
        private delegate void ImportSettingsDelegate(bool isSettingsChanged);

        /// <summary>
        /// Used to marshal ShowRestartMessage, which takes no arguments, hence the null argument
        /// array.
        /// </summary>
        private delegate void NoParamDelegate();
    }
}
