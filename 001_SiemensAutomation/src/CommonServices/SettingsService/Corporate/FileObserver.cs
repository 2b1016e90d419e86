using System;
using System.IO;
using Siemens.Automation.FileIO;

namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    internal sealed class FileObserver : IDisposable
    {
        /// <summary>
        /// The file name is fixed. The default watcher filter is *.xml, so a change to any XML file
        /// in the folder re-imports this one file.
        /// </summary>
        private readonly string CorporateSettingsFileName = "CorporateSettings.xml";
        private const string CorporateSettingsFileExtension = "*.xml";
        internal event CorporateSettingsChanged OnCorporateSettingsChanged;
        private readonly string m_AbsoluteDiretoryPath;
        private FileSystemWatcher m_FileWatcher;
        private bool m_IsDisposed;
        private readonly object m_SyncRoot = new object();

        internal FileObserver(string absoluteDirectoryPath)
        {
            // Null or empty paths are rejected here, so every observer has a directory to watch.
            if (string.IsNullOrEmpty(absoluteDirectoryPath))
            {
                throw new ArgumentException("The paramater is null or empty");
            }
            this.m_AbsoluteDiretoryPath = absoluteDirectoryPath;
        }

        /// <summary>
        /// Gets the corporate settings file directory path.
        /// </summary>
        internal String CorporateSettingsDirectory
        {
            get { return m_AbsoluteDiretoryPath; }
        }


        /// <summary>
        /// Gets the corporate setting file path.
        /// </summary>
        internal string CorporateSettingsFile
        {
            get { return CorporateSettingsFileName; }
        }


        /// <summary>
        /// Checks whether the file is existing
        /// </summary>
        /// <returns><c>true</c> if the corporate settings file exists, otherwise <c>false</c>.</returns>
        internal bool IsFileExisting()
        {
            IDirectory directory;
            // Returns false, rather than throwing, both when the directory cannot be opened for
            // read and when the file is missing.
            if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(m_AbsoluteDiretoryPath, out directory))
            {
                using (directory)
                {
                    if (directory.FileExists(CorporateSettingsFileName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the file watcher.
        /// </summary>
        internal void StartFileWatcher(string filter = CorporateSettingsFileExtension)
        {
            IDirectory directory;
            // If the directory cannot be opened now, no watcher is created, and this class does
            // not try again later.
            if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(m_AbsoluteDiretoryPath, out directory))
            {
                using (directory)
                {
                    this.m_FileWatcher = new FileSystemWatcher(m_AbsoluteDiretoryPath, filter);
                    // Only Changed is handled. Creating, deleting or renaming a watched file
                    // raises no notification.
                    this.m_FileWatcher.Changed += this.FileChangedHandler;
                    this.m_FileWatcher.EnableRaisingEvents = true;
                }
            }
        }

        /// <summary>
        /// Handler for a change of a watched file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="filePath">The full path of the changed file.</param>
        internal delegate void CorporateSettingsChanged(object sender, string filePath);

        public void Dispose()
        {
            lock (m_SyncRoot)
            {
                if (m_IsDisposed)
                {
                    return;
                }

                if (this.m_FileWatcher != null)
                {
                    this.m_FileWatcher.Dispose();
                    this.m_FileWatcher = null;
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Handle file Changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.IO.FileSystemEventArgs" /> instance containing the event data.</param>
        private void FileChangedHandler(object sender, FileSystemEventArgs e)
        {
            // Raising is paused while the handler runs. The controller's handler blocks until the
            // import finishes, so changes made in that window are dropped. This also limits
            // repeated events from a single save. The finally block re-enables raising even if the
            // handler throws.
            FileSystemWatcher watcher = (FileSystemWatcher)sender;
            try
            {
                watcher.EnableRaisingEvents = false;
                OnCorporateSettingsChanged(this, e.FullPath);
            }
            finally
            {
                lock (m_SyncRoot)
                {
                    if (!m_IsDisposed)
                    {
                        watcher.EnableRaisingEvents = true;
                    }
                }
            }
        }
    }
}
