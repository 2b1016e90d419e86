using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.FileService;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Global.Common.Services;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Internal Context creator class.
    /// </summary>
    [Serializable]
    internal class ManagerContextCreator : IContextCreator
    {
        #region constants
        /// <summary>
        /// Cache file name of the type resolver, kept in the common read-write application data
        /// folder.
        /// </summary>
        const string s_TypeResolverFileName = "TypeResolver.types";
        #endregion

        #region member fields

        FilePath m_typeResolverCacheFile;

        bool m_currentDirectoryInitialized;

        #endregion

        #region properties
        /// <summary>
        /// The path is resolved once and reused for later reads, saves and the cache check.
        /// </summary>
        private FilePath TypeResolverCacheFile
        {
            get
            {
                if (m_typeResolverCacheFile == null)
                {
                    m_typeResolverCacheFile = AppPaths.Instance.GetFilenamePath("CommonApplicationDataReadWrite", s_TypeResolverFileName);
                }

                return m_typeResolverCacheFile;
            }
        }
        #endregion

        #region IContextCreator Members
        public void InitializeTypeResolver()
        {
            // An unreadable cache returns null and falls back to a full assembly scan, same as a
            // missing file.
            if (FileServiceFacade.FileService.ExistsFile(TypeResolverCacheFile))
            {
                System.Collections.IDictionary cache = TypeListReader.Read(TypeResolverCacheFile);
                if (cache != null)
                {
                    TypeResolver.InitializeCache(cache);
                }
                else
                {
                    TypeResolver.ScanAllAssemblies();
                }
            }
            else
            {
                TypeResolver.ScanAllAssemblies();
            }
        }

        /// <summary>
        /// Saves the type resolver.
        /// </summary>
        public void SaveTypeResolver()
        {
            TypeResolver.Save(TypeResolverCacheFile);
        }

        /// <summary>
        /// Saves and closes resolver cache (.types) file.
        /// </summary>
        public void CloseTypeResolver()
        {
            TypeResolver.SaveAndClose(TypeResolverCacheFile);
        }

        /// <summary>
        /// Required to load assemblies (and dependencies) from the bin directory. This is required, because some assemblies are in
        /// the GAC and dependencies to non GAC assemblies would not be loaded by the AssemblyResolver (see resolver
        /// HandleResolvingLocal in Environment).
        /// </summary>
        internal void InitializeCurrentDirectory()
        {
            // Runs only once per instance; later calls keep whatever current directory is in
            // place.
            if (!m_currentDirectoryInitialized)
            {
                System.Environment.CurrentDirectory = FileServiceFacade.FileService.GetAbsolutePath(AppPaths.Instance.BinDirectoryFilePath);
                m_currentDirectoryInitialized = true;
            }
        }

        /// <summary>
        /// Checks some things and then calls <see cref="AppPaths.EmptyCacheFolders()"/> to cleans up the hd cache.
        /// The hd cache is cleaned when any of the below things has happened:
        /// 1. One assembly has been created new since the last cleanup.
        /// 2. One of the above assemblies has been compiled in the delta (development) since the last cleanup.
        /// 3. The command line parameter 'ClearCaches' has been passed to the process.
        /// 
        /// Installers usually copy many assemblies at once so there is no safe way to check if any coherent set
        /// of assemblies has been installed with 3. but delta compiled assemblies should have a new creation date and trigger 1.
        /// </summary>
        internal void InitialzeCacheFolder()
        {
            // The argument must match exactly, with case, to force cleaning.
            bool shouldCachesBeCleaned = System.Environment.GetCommandLineArgs().Any(arg => "ClearCaches".Equals(arg));
            // Without a cache file there is nothing to compare against and, unless forced, no
            // folder is emptied.
            if (!shouldCachesBeCleaned && FileServiceFacade.FileService.ExistsFile(TypeResolverCacheFile))
            {
                FileInfo cacheFileInfo = new FileInfo(FileServiceFacade.FileService.GetAbsolutePath(TypeResolverCacheFile));
                // Walk all assembly cross reference entry points that will ever have new assemblies at least.
                // See: M:TypeResolver.ScanAssembly and the if with the fileName Siemens.Welrator.Hmi.* in TypeResolver.
                List<FilePath> assembliesForPotentialCacheUpdates = new List<FilePath>
                {
                    FilePath.CombineFilePath(AppPaths.Instance.BinDirectoryFilePath, "Siemens.Welrator.Hmi.Common.dll"),
                    FilePath.CombineFilePath(AppPaths.Instance.BinDirectoryFilePath, "Siemens.Welrator.Hmi.Common.UI.dll"),
                };

                // Every assembly ending in .scan.dll in the bin directory also triggers cleaning
                // when newer than the cache.
                assembliesForPotentialCacheUpdates.AddRange(FileServiceFacade.FileService.GetFiles(AppPaths.Instance.BinDirectoryFilePath, "*.scan.dll"));

                foreach (FilePath assemblyForPotentialCacheUpdate in assembliesForPotentialCacheUpdates)
                {
                    FileInfo fileInfo = new FileInfo(FileServiceFacade.FileService.GetAbsolutePath(assemblyForPotentialCacheUpdate));

                    // The first newer assembly is enough; the remaining files are not checked.
                    if (WasAssemblyCreatedAfterLastCacheUpdate(cacheFileInfo, fileInfo)
                        || WasAssemblyDeltaCompiledAfterLastCacheUpdate(cacheFileInfo, fileInfo))
                    {
                        shouldCachesBeCleaned = true;
                        break;
                    }
                }
            }

            if (shouldCachesBeCleaned)
            {
                AppPaths.Instance.EmptyCacheFolders();
            }
        }

        /// <summary>
        /// In a release Acceptance or in a BID a new version of the assembly normally has a new creation time.
        /// </summary>
        private static bool WasAssemblyCreatedAfterLastCacheUpdate(FileInfo cacheFileInfo, FileInfo assemblyFileInfo)
        {
            // A newer creation time than the cache's last write means the file was installed after
            // the cache was written.
            return assemblyFileInfo.CreationTimeUtc > cacheFileInfo.LastWriteTimeUtc;
        }

        /// <summary>
        /// In the development version the assembly normally has irrelevant creation times (for example new checkout).
        /// But a recompilation after checkin changes the last write time.
        /// 
        /// Because CreationTime and LastWriteTime are better indicators of whether an cached entry is still up-to-date in
        /// TypeResolver.ScanAssembly if the file has changed after the scan-update of the cache we currently just invalidate
        /// the whole cache instead. In theory the cost of not using the typecache of these assemblies is higher than for all others.
        /// </summary>
        private static bool WasAssemblyDeltaCompiledAfterLastCacheUpdate(FileInfo cacheFileInfo, FileInfo fileInfo)
        {
            // Comparing last write times catches rebuilt files whose creation time is older than
            // the cache.
            return fileInfo.LastWriteTimeUtc > cacheFileInfo.LastWriteTimeUtc;
        }

        #endregion
    }
}
