using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics.Threading;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Implements the DlcManager interface.
    /// </summary>
    internal class DlcManager : IDlcManager, IDlcContainer, IDlcAutoloader, Private.IDlcManagerInfrastructure, Private.IDlcManagerInternal, Private.IDlcManagerPrivate, ISortedDlcMetaInfo
    {
        /// <summary>
        /// The working context this DlcManager object belongs to, defining the runtime environment.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        /// <summary>
        /// The object that contains all meta information of the Dlcs.
        /// </summary>
        private IDlcMetaInfoRepository m_DlcMetaInfoRepository;

        /// <summary>
        /// The strategy object used when moving up the working context hierarchy.
        /// </summary>
        private IWorkingContextFallbackStrategy m_WorkingContextFallbackStrategy;

        /// <summary>
        /// Manager object for the lifetime of the Dlcs.
        /// </summary>
        private IDlcLifetimeManager m_DlcLifetimeManager;

        /// <summary>
        /// Manager object for the autoload of Dlcs.
        /// </summary>
        private readonly IDlcAutoloadResolver m_AutoloadResolver;

        /// <summary>
        /// Check on thread consistency for all public methods.
        /// </summary>
        private readonly ConfigurableThreadCheck m_ThreadCheck = new ConfigurableThreadCheck();
        /// <summary>
        /// Sorted autoload lists keyed by environment, packages and scope; child managers store and
        /// read them through their parent's manager so siblings share one sorted set. Entries are
        /// never removed here, and the dictionary has no locking.
        /// </summary>
        private Dictionary<DlcMetaInfoCacheKey, SortedSet<IDlcMetaInfo>> m_CachedSortedDlcMetaInfo = new Dictionary<DlcMetaInfoCacheKey, SortedSet<IDlcMetaInfo>>();
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcManager"/> class.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="dlcMetaInfoRepository">The dlc meta info repository.</param>
        /// <param name="workingContextFallbackStrategy">The working context fallback strategy.</param>
        /// <param name="dlcLifetimeManager">The dlc lifetime manager.</param>
        /// <param name="autoloadResolver">The autoload resolver.</param>
        internal DlcManager(IWorkingContext workingContext, IDlcMetaInfoRepository dlcMetaInfoRepository, IWorkingContextFallbackStrategy workingContextFallbackStrategy, IDlcLifetimeManager dlcLifetimeManager, IDlcAutoloadResolver autoloadResolver)
        {
            // All five collaborators are required; a null here would otherwise surface later as a
            // NullReferenceException far from the cause.
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            if (dlcMetaInfoRepository == null)
            {
                throw new ArgumentNullException("dlcMetaInfoRepository");
            }
            if (workingContextFallbackStrategy == null)
            {
                throw new ArgumentNullException("workingContextFallbackStrategy");
            }
            if (dlcLifetimeManager == null)
            {
                throw new ArgumentNullException("dlcLifetimeManager");
            }
            if (autoloadResolver == null)
            {
                throw new ArgumentNullException("autoloadResolver");
            }
            m_WorkingContext = workingContext;
            m_DlcMetaInfoRepository = dlcMetaInfoRepository;
            m_WorkingContextFallbackStrategy = workingContextFallbackStrategy;
            m_DlcLifetimeManager = dlcLifetimeManager;
            m_AutoloadResolver = autoloadResolver;
            // Fixes the thread used for later checks, so this constructor should run on the thread
            // that will call the public methods.
            m_ThreadCheck.Initialize();
        }
        #endregion

        #region Implementation of IDlcManager
        /// <summary>
        /// Loads the dlc in the own Working Context
        /// </summary>
        /// <param name="serviceId">The Service Id.</param>
        /// <returns>The loaded Service.</returns>
        IDlc IDlcManager.Load(string serviceId)
        {
            return Load(serviceId, null, false, null);
        }

        /// <summary>
        /// Loads the dlc in the own Working Context.
        /// </summary>
        /// <param name="serviceId">The Service Id.</param>
        /// <param name="dlcVersion">The version of Dlc.</param>
        /// <returns>The loaded Dlc.</returns>
        IDlc IDlcManager.Load(string serviceId, DlcVersion dlcVersion)
        {
            return Load(serviceId, dlcVersion, false, null);
        }

        /// <summary>
        /// Loads the dlc in the own Working Context.
        /// </summary>
        /// <param name="serviceId">The dlc id.</param>
        /// <param name="throwOnError">if set to <c>true</c> throws the exception if the dlc with <paramref name="serviceId"/> is not available or not loadable.</param>
        /// <returns>
        /// The loaded <see cref="IDlc"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">When <paramref name="serviceId"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">When <paramref name="serviceId"/> has a length of 0.</exception>
        /// <exception cref="DlcManagerException">When no suitable scope is found.</exception>
        IDlc IDlcManager.Load(string serviceId, bool throwOnError)
        {
            return Load(serviceId, null, throwOnError, null);
        }

        /// <summary>
        /// Loads the dlc in the own Working Context
        /// </summary>
        /// <param name="serviceId">The Service Id.</param>
        /// <param name="dlcVersion">The version of Dlc.</param>
        /// <param name="throwOnError">if set to <c>true</c> throws the exception if the dlc with <paramref name="serviceId"/> is not available or not loadable.</param>
        /// <returns>
        /// The loaded <see cref="IDlc"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">When <paramref name="serviceId"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">When <paramref name="serviceId"/> has a length of 0.</exception>
        /// <exception cref="DlcManagerException">When no suitable scope is found.</exception>
        IDlc IDlcManager.Load(string serviceId, DlcVersion dlcVersion, bool throwOnError)
        {
            return Load(serviceId, dlcVersion, throwOnError, null);
        }

        /// <summary>
        /// Loads the Service in the matching Working Context from the list of Container
        /// Objects as fallback.
        /// </summary>
        /// <param name="serviceId">The Service Id.</param>
        /// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
        /// <param name="selectedObjects">Object list.</param>
        /// <returns>The loaded Service.</returns>
        IDlc IDlcManager.Load(string serviceId, bool throwOnError, IList selectedObjects)
        {
            return Load(serviceId, null, throwOnError, selectedObjects);
        }

        /// <summary>
        /// Loads the Service in the matching Working Context from the list of Container
        /// Objects as fallback.
        /// </summary>
        /// <param name="serviceId">The Service Id.</param>
        /// <param name="dlcVersion">The version of Dlc.</param>
        /// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
        /// <param name="selectedObjects">Object list.</param>
        /// <returns>The loaded Service.</returns>
        IDlc IDlcManager.Load(string serviceId, DlcVersion dlcVersion, bool throwOnError, IList selectedObjects)
        {
            return Load(serviceId, dlcVersion, throwOnError, selectedObjects);
        }

        /// <summary>
        /// Loads all dlcs matching the given filter in the own Working Context.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>An array of loaded Dlcs.</returns>
        /// <remarks>
        /// Non-loadable Dlcs, singletons in parent Working Contexts or Working Contexts of
        /// other types are not included in the result.
        /// </remarks>
        IDlc[] IDlcManager.Load(DlcLoadFilter filter)
        {
            return Load(filter, false);
        }

        /// <summary>
        /// Loads all dlcs matching the given filter in the own Working Context.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="throwOnError">if set to <c>true</c> throws the exception if any matching <see cref="IDlc"/> is not available or not loadable.</param>
        /// <returns>The loaded <see cref="IDlc"/>.</returns>
        IDlc[] IDlcManager.Load(DlcLoadFilter filter, bool throwOnError)
        {
            return Load(filter, throwOnError);
        }

        /// <summary>
        /// Load the Service in the matching Working Context based on a temporary id.
        /// </summary>
        /// <param name="dlcTemporaryId"></param>
        /// <returns>The loaded Service.</returns>
        IDlc IDlcManager.Load(int dlcTemporaryId)
        {
            return Load(dlcTemporaryId, false);
        }

        /// <summary>
        /// Load the Service in the matching Working Context
        /// </summary>
        /// <param name="dlcTemporaryId">The Service temporary Id.</param>
        /// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
        /// <returns>The loaded Service, otherwise <c>null</c> if service cannot be found.</returns>
        IDlc IDlcManager.Load(int dlcTemporaryId, bool throwOnError)
        {
            return Load(dlcTemporaryId, throwOnError);
        }

        /// <summary>
        /// Finds an already cached&#32;DLC. Otherwise, returns <c>null</c>.
        /// </summary>
        /// <param name="serviceId">The dlc id.</param>
        /// <returns>
        /// The found&#32;<see cref="IDlc"/> or <c>null</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">When <paramref name="serviceId"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">When <paramref name="serviceId"/> has a length of 0.</exception>
        IDlc IDlcManager.FindCachedDlc(string serviceId)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("serviceId has a length of 0", "serviceId");
            }

            // Arguments are validated before the closed check, so a closed manager still reports
            // bad arguments first.
            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                // The lookup starts at this manager's context; the fallback strategy may move it
                // to a parent context.
                var startWorkingContext = m_WorkingContext;

                IDlcMetaInfo dlcMetaInfo;
                // A null version asks the repository for the default entry of this service id.
                if (!m_DlcMetaInfoRepository.TryGet(new DlcId(serviceId, null), out dlcMetaInfo))
                {
                    return null;
                }

                IWorkingContext targetWorkingContext;
                // Same gate as TryLoad: missing meta info, unavailable option packages or no
                // target context all yield null rather than an exception.
                if (dlcMetaInfo == null || !m_DlcMetaInfoRepository.AreServicesAvailable(dlcMetaInfo.StartOnlyWhenOptionPackagesAreAvailableEnumerable) ||
                    !m_WorkingContextFallbackStrategy.TryGetTargetWorkingContext(startWorkingContext, dlcMetaInfo, out targetWorkingContext))
                {
                    return null;
                }

                IDlc dlc;
                // The cache lookup runs on the target context's manager, which may differ from
                // this one, so a dlc cached in a parent is found from a child.
                if (!((Private.IDlcManagerPrivate)targetWorkingContext.DlcManager).TryGetCached(dlcMetaInfo, out dlc))
                {
                    return null ;
                }

                return dlc;
            }
        }

        /// <summary>
        /// Finds all cached&#32;DLCs matching the given filter in the own Working Context.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>An array of found&#32;Dlcs.</returns>
        /// <remarks>
        /// Non-loadable Dlcs, singletons in parent Working Contexts or Working Contexts of
        /// other types are not included in the result.
        /// </remarks>
        IEnumerable<IDlc> IDlcManager.FindCachedDlcs(DlcLoadFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            ThrowIfClosed();

            // Singletons and non-singletons live in different context sets, so each kind is
            // searched only in its own candidates.
            var singletonWorkingContexts = m_WorkingContextFallbackStrategy.FindSingletonGlobalWorkingContextCandidates(m_WorkingContext);

            var nonSingletonWorkingContexts = m_WorkingContextFallbackStrategy.FindWorkingContextCandidates(m_WorkingContext, false);

            var singletonDlcMetaInfoList = new List<IDlcMetaInfo>();
            var nonSingletonDlcMetaInfoList = new List<IDlcMetaInfo>();
            // FindDlcMetaInfos has no version filter, so every matching version is included,
            // unlike Load(filter).
            foreach (var dlcMetaInfo in FindDlcMetaInfos(filter))
            {
                if (dlcMetaInfo.Mode == DlcMode.SingletonGlobal)
                {
                    singletonDlcMetaInfoList.Add(dlcMetaInfo);
                }
                else
                {
                    nonSingletonDlcMetaInfoList.Add(dlcMetaInfo);
                }
            }

            var result = new List<IDlc>();
            // Singletons are added before non-singletons, which fixes the order of the result.
            AddLoadedDlcsToList(singletonWorkingContexts, singletonDlcMetaInfoList, result);
            AddLoadedDlcsToList(nonSingletonWorkingContexts, nonSingletonDlcMetaInfoList, result);
            return result;
        }

        /// <summary>
        /// Load the Service in the matching Working Context
        /// </summary>
        /// <param name="info">Type of Service.</param>
        /// <returns>The loaded Service.</returns>
        T IDlcManager.Load<T>(FixedServiceId info)
        {
            // An id of -1 marks an invalid FixedServiceId and is rejected before any lookup.
            if (info.Id == -1)
            {
                throw new ArgumentOutOfRangeException("info", "The FixedServiceNumberDlcInfo is not valid.");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var metaInfo = m_DlcMetaInfoRepository.FindByFixedId(info);
                if (metaInfo == null)
                {
                    // Unlike TryLoad, an unknown fixed id throws here instead of returning null.
                    throw new DlcManagerException(string.Format("It is not possible to load a Service with the FixedServiceId. FixedServiceId{0} ", info.Id));
                }

                // The double cast is needed because IDlc and T are not known to be related; a
                // wrong T throws InvalidCastException.
                return (T)(object)DoLoad(metaInfo, m_WorkingContext);
            }
        }

        /// <summary>
        /// Tries to load the Service in the matching Working Context
        /// Instead of creating an exception if the DLC is not found it returns null
        /// </summary>
        /// <typeparam name="T">Type to load</typeparam>
        /// <param name="info">Id of Service.</param>
        /// <returns>The loaded Service. Null if the DLC cannot be found or loaded.</returns>
        T IDlcManager.TryLoad<T>(FixedServiceId info)
        {
            if (info.Id == -1)
            {
                throw new ArgumentOutOfRangeException("info", "The FixedServiceNumberDlcInfo is not valid.");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                // A null result is allowed here; TryLoad treats null meta info as a failed load
                // and leaves the result null.
                var metaInfo = m_DlcMetaInfoRepository.FindByFixedId(info);
                IDlc result;

                TryLoad(metaInfo, m_WorkingContext, out result);

                // A failed load returns null cast to T; for a value type T this throws.
                return (T)(object)result;
            }
        }

        /// <summary>
        /// Looks up the service id of the given DLC temporary id.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <returns>The temporary id of the DLC service or DLC.InvalidDlcTemporaryId if the service id is not related to a DLC.</returns>
        int IDlcManager.LookupDlcTemporaryId(string serviceId)
        {
            return LookupDlcTemporaryId(serviceId, null);
        }

        /// <summary>
        /// Looks up the service id of the given DLC temporary id.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="dlcVersion">The version of Dlc.</param>
        /// <returns>The temporary id of the DLC service or DLC.InvalidDlcTemporaryId if the service id is not related to a DLC.</returns>
        int IDlcManager.LookupDlcTemporaryId(string serviceId, DlcVersion dlcVersion)
        {
            return LookupDlcTemporaryId(serviceId, dlcVersion);
        }

        /// <summary>
        /// Look up the id of the service.
        /// </summary>
        /// <param name="serviceId"> Text identifier used for deserialisation. </param>
        /// <returns> Fixed id of the service. Id -1 if not known. <c>FixedServiceId.InvalidServiceId</c> </returns>
        /// <exception cref="ArgumentNullException">Service identifier must not be null.</exception>
        /// <exception cref="ArgumentException">Service identifier must not be empty.</exception>
        FixedServiceId IDlcManager.LookUpFixedServiceId(string serviceId)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("serviceId has a length of 0", "serviceId");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var info = m_DlcMetaInfoRepository.LookupFixedServiceId(serviceId);
                return info;
            }
        }

        /// <summary>
        /// Tries to look up the id of the service  Instead of creating an exception if the DLC is not found it returns -1
        /// </summary>
        /// <param name="serviceId"> Text identifier used for deserialisation. </param>
        /// <returns> Fixed id of the service. </returns>
        /// <exception cref="ArgumentNullException">Service identifier must not be null.</exception>
        /// <exception cref="ArgumentException">Service identifier must not be empty.</exception>
        FixedServiceId IDlcManager.TryLookUpFixedServiceId(string serviceId)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("serviceId has a length of 0", "serviceId");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var info = m_DlcMetaInfoRepository.TryLookupFixedServiceId(serviceId);
                return info;
            }
        }

        /// <summary>
        /// Returns a value indicating whether all singleton global Dlcs can be unloaded.
        /// </summary>
        /// <remarks>
        /// This method will not test singletons in parent Working Contexts.
        /// </remarks>
        bool IDlcManager.CanUnload
        {
            get
            {
                ThrowIfClosed();

                using (m_ThreadCheck.Enter())
                {
                    return m_DlcLifetimeManager.CanUnload();
                }
            }
        }
        
        /// <summary>
        /// Unloads the non singleton <see cref="IDlc"/>.
        /// </summary>
        /// <param name="nonSingletonDlc">The non singleton <see cref="IDlc"/>.</param>
        /// <returns>
        /// <c>true</c> if the <see cref="nonSingletonDlc"/> could be unloaded in own Working Context or an parent Working Context; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">When <paramref name="nonSingletonDlc"/> is <c>null</c>.</exception>
        /// <remarks>
        /// This method cannot unload singletons.
        /// </remarks>
        bool IDlcManager.Unload(IDlc nonSingletonDlc)
        {
            if (nonSingletonDlc == null)
            {
                throw new ArgumentNullException("nonSingletonDlc");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                // get working context candidates
                var workingContextCandidates = m_WorkingContextFallbackStrategy.FindWorkingContextCandidatesForUnload(m_WorkingContext);

                foreach (var candidate in workingContextCandidates)
                {
                    // check if the manager is available:
                    // might not be the case when unloading Dlcs in runtime area while in vmadmin context
                    if (candidate.DlcManager != null && ((DlcManager)candidate.DlcManager).LocalUnload(nonSingletonDlc))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Finds all dlc meta infos matching a specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>An enumerable list of the dlc meta info instances.</returns>
        IEnumerable<IDlcMetaInfo> IDlcManager.FindDlcMetaInfos(DlcLoadFilter filter)
        {
            return FindDlcMetaInfos(filter);
        }

        /// <summary>
        /// Gets the meta info of the specified dlc.
        /// </summary>
        /// <param name="loadedDlc">The loaded dlc.</param>
        /// <returns>The meta info of the dlc; <c>null</c> if such a dlc does not exist.</returns>
        IDlcMetaInfo IDlcManager.GetMetaInfo(IDlc loadedDlc)
        {
            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var workingContextCandidates = m_WorkingContextFallbackStrategy.FindWorkingContextCandidates(m_WorkingContext, true);

                foreach (var candidate in workingContextCandidates)
                {
                    // The first context whose lifetime manager knows the dlc supplies the meta
                    // info; later contexts are not checked.
                    var metaInfo = ((DlcManager)candidate.DlcManager).FindLocalDlcMetaInfo(loadedDlc);
                    if (metaInfo != null)
                    {
                        return metaInfo;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the latest DLC meta info of the specified DLC service.
        /// </summary>
        /// <param name="serviceId">The DLC service id.</param>
        /// <returns>The DLC meta info of the DLC; <c>null</c> if such a DLC does not exist.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="serviceId"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">When <paramref name="serviceId"/> has a length of 0.</exception>
        IDlcMetaInfo IDlcManager.GetMetaInfo(string serviceId)
        {
            return GetMetaInfo(serviceId, null);
        }

        /// <summary>
        /// Gets the DLC meta info of the specified DLC service id and DLC version.
        /// </summary>
        /// <param name="serviceId">The DLC service id.</param>
        /// <param name="dlcVersion">The DLC version.</param>
        /// <returns>The DLC meta info of the DLC; <c>null</c> if such a DLC does not exist.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="serviceId"/> is <c>null</c>.</exception>
        IDlcMetaInfo IDlcManager.GetMetaInfo(string serviceId, DlcVersion dlcVersion)
        {
            return GetMetaInfo(serviceId, dlcVersion);
        }
        #endregion

        #region Implementation of IDlcAutoloader
        /// <summary>
        /// Autoloads the DLCs corresponding to AutoloadScope of the <see cref="IWorkingContext"/>.
        /// </summary>
        /// <returns>An enumerable list of the dlcs in the order of loading.</returns>
        IEnumerable<IDlc> IDlcAutoloader.AutoloadByScope()
        {
            ThrowIfClosed();

            // No scope means nothing to autoload; null is returned, not an empty sequence, so
            // callers must check for null.
            if (string.IsNullOrEmpty(m_WorkingContext.AutoloadScope))
            {
                return null;
            }

            using (m_ThreadCheck.Enter())
            {
                // The repository itself is passed as the meta info sequence, so the cast requires
                // it to enumerate its entries.
                var dlcs = DoLoad(m_AutoloadResolver.GetAutoloadsByScope((IEnumerable<IDlcMetaInfo>)m_DlcMetaInfoRepository, m_WorkingContext));
                return dlcs;
            }
            
        }

        /// <summary>
        /// Autoloads the DLC's for a ProjectPackages set.
        /// </summary>
        /// <returns>
        /// An enumerable list of loaded DLC's of the dlcs in the order of loading.
        /// </returns>
        public IEnumerable<IDlc> AutoloadByScope(IProjectPackages packages)
        {
            ThrowIfClosed();

            if (string.IsNullOrEmpty(m_WorkingContext.AutoloadScope))
            {
                return null;
            }

            using (m_ThreadCheck.Enter())
            {
                var dlcs = DoLoad(m_AutoloadResolver.GetAutoloadsByScope((IEnumerable<IDlcMetaInfo>)m_DlcMetaInfoRepository, m_WorkingContext, packages));
                return dlcs;
            }
        }

        /// <summary>
        /// Autoload the DLCs corresponding to AutoloadScope of the working context. A Load is tried for every DLC; indicators for success and failure are returned.
        /// True if all DLCs could be successfully loaded, false if at least one DLC load fails
        /// </summary>
        /// <returns></returns>
        bool IDlcAutoloader.TryAutoloadByScope(out IEnumerable<IDlc> loadedDlcs)
        {
            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                // Here an empty scope counts as failure and loadedDlcs is null, unlike
                // AutoloadByScope, which just returns null.
                if (string.IsNullOrEmpty(m_WorkingContext.AutoloadScope))
                {
                    loadedDlcs = null;
                    return false;
                }

                bool result = TryLoad(m_AutoloadResolver.GetAutoloadsByScope((IEnumerable<IDlcMetaInfo>)m_DlcMetaInfoRepository, m_WorkingContext), out loadedDlcs);

                return result;
            }
        }
        #endregion

        #region Implementation of IDlcManagerInternal
        /// <summary>
        /// Creates a new dlc manager based on the data of this dlc manager for the specified working context.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>A new dlc manager object that contains all data of the calling dlc manager for the specified working context.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="workingContext"/> is <c>null</c>.</exception>
        IDlcManager Private.IDlcManagerInternal.CreateDlcManagerForContext(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            ThrowIfClosed();

            // The new manager shares the repository, strategy and resolver; only the lifetime
            // manager is cloned for the new context.
            return new DlcManager(workingContext, m_DlcMetaInfoRepository, m_WorkingContextFallbackStrategy, m_DlcLifetimeManager.Clone(m_WorkingContext, workingContext), m_AutoloadResolver);
        }

        /// <summary>
        /// Loads all DLCs that must be loaded on creation of the working context based on the given packages.
        /// </summary>
        /// <param name="projectPackages">The project packages.</param>
        void Private.IDlcManagerInternal.DoLoadOnCreationOfContext(IProjectPackages projectPackages)
        {
            DoLoadOnCreationOfContext(projectPackages, null);
        }

        /// <summary>
        /// Loads all DLCs that must be loaded on creation of a working context with a given scope based on the given packages.
        /// </summary>
        /// <param name="projectPackages">The project packages.</param>
        /// <param name="scope">The scope.</param>
        void Private.IDlcManagerInternal.DoLoadOnCreationOfContext(IProjectPackages projectPackages, string scope)
        {
            DoLoadOnCreationOfContext(projectPackages, scope);
        }

        /// <summary>
        /// Loads all DLCs that must be loaded on creation of the working context based on the given packages.
        /// The return value tells whether all DLCs could be successfully loaded.
        /// </summary>
        /// <param name="projectPackages">The project packages.</param>
        bool Private.IDlcManagerInternal.TryLoadOnCreationOfContext(IProjectPackages projectPackages)
        {
            return TryLoadOnCreationOfContext(projectPackages, null);
        }

        /// <summary>
        /// Loads all DLCs that must be loaded on creation of a working context with a given scope based on the given packages.
        /// The return value tells whether all DLCs could be successfully loaded.
        /// </summary>
        /// <param name="projectPackages">The project packages.</param>
        /// <param name="scope">The scope.</param>
        bool Private.IDlcManagerInternal.TryLoadOnCreationOfContext(IProjectPackages projectPackages, string scope)
        {
            return TryLoadOnCreationOfContext(projectPackages, scope);
        }
        #endregion

        #region Implementation of IDlcManagerInfrastructure
        /// <summary>
        /// Removes the reference that is held for the working context from the DLC manager.
        /// In case the manager is the last one (i.e. when not being<see cref="Siemens.Automation.Basics.Private.IDlcManagerInternal.CreateDlcManagerForContext"/>
        /// then also all data held in singletons is released.
        /// </summary>
        bool Private.IDlcManagerInfrastructure.Close()
        {
            // A second Close throws ObjectDisposedException instead of returning false.
            ThrowIfClosed();

            // Dlcs held for this context are released before the references are cleared.
            m_DlcLifetimeManager.Unload(m_WorkingContext);
            m_DlcLifetimeManager = null;

            m_WorkingContextFallbackStrategy = null;
            m_DlcMetaInfoRepository = null;
            // Clearing the working context last marks the manager closed; ThrowIfClosed tests only
            // this field.
            m_WorkingContext = null;

            return true;
        }
        #endregion

        #region Implementation of IDlcContainer
        /// <summary>
        /// Gets the non singletons.
        /// </summary>
        /// <value>The non singletons.</value>
        IEnumerable<DlcInfo> IDlcContainer.NonSingletons
        {
            get
            {
                return ((IDlcContainer)m_DlcLifetimeManager).NonSingletons;
            }
        }

        /// <summary>
        /// Gets the work context singletons.
        /// </summary>
        /// <value>The work context singletons.</value>
        IEnumerable<DlcInfo> IDlcContainer.WorkingContextSingletons
        {
            get
            {
                return ((IDlcContainer)m_DlcLifetimeManager).WorkingContextSingletons;
            }
        }

        /// <summary>
        /// Gets the global singletons.
        /// </summary>
        /// <value>The global singletons.</value>
        IEnumerable<DlcInfo> IDlcContainer.GlobalSingletons
        {
            get
            {
                return ((IDlcContainer)m_DlcLifetimeManager).GlobalSingletons;
            }
        }
        #endregion

        #region Implementation of IDlcManagerPrivate
        /// <summary>
        /// Loads the dlc based on the specified dlc meta info in own working context without checking if it already exists.
        /// </summary>
        /// <param name="dlcMetaInfo">The dlc meta info.</param>
        /// <returns>The loaded dlc.</returns>
        IDlc Private.IDlcManagerPrivate.LocalLoad(IDlcMetaInfo dlcMetaInfo)
        {
            ThrowIfClosed();

            // Cloning candidates are searched from this context, so a dlc loaded elsewhere in the
            // hierarchy can be the source.
            var dlcCandidateForCloning = FindDlcForCloning(dlcMetaInfo, m_WorkingContext);

            return m_DlcLifetimeManager.Load(m_WorkingContext, dlcMetaInfo, dlcCandidateForCloning);
        }

        /// <summary>
        /// Tries to loads the dlc based on the specified dlc meta info in own working context without checking if it already exists. 
        /// </summary>
        /// <param name="dlcMetaInfo">The dlc meta info.</param>
        /// <returns>True if the dlc could be loaded, otherwise false.</returns>
        bool Private.IDlcManagerPrivate.TryLocalLoad(IDlcMetaInfo dlcMetaInfo, out IDlc dlc)
        {
            ThrowIfClosed();
            var dlcCandidateForCloning = FindDlcForCloning(dlcMetaInfo, m_WorkingContext);

            return m_DlcLifetimeManager.TryLoad(m_WorkingContext, dlcMetaInfo, dlcCandidateForCloning, out dlc);
        }

        /// <summary>
        /// Tries the get an already loaded dlc with given dlcmetainfo
        /// </summary>
        /// <param name="dlcMetaInfo"></param>
        /// <param name="dlc"></param>
        /// <returns>True if the dlc was found, otherwise false.</returns>
        bool Private.IDlcManagerPrivate.TryGetCached(IDlcMetaInfo dlcMetaInfo, out IDlc dlc)
        {
            ThrowIfClosed();
            return m_DlcLifetimeManager.TryGetCached(m_WorkingContext, dlcMetaInfo, out dlc);
        }
        #endregion

        /// <summary>
        /// The unsorted list is ignored; only the sorted set is stored, and an existing entry for
        /// the key is replaced.
        /// </summary>
        void ISortedDlcMetaInfo.AddSortedDlcMetaInfo(DlcMetaInfoCacheKey dlcMetaInfoCacheKey, IEnumerable<IDlcMetaInfo> dlcMetaInfoList, SortedSet<IDlcMetaInfo> sortedSetList)
        {
            m_CachedSortedDlcMetaInfo[dlcMetaInfoCacheKey] = sortedSetList;
        }

        SortedSet<IDlcMetaInfo> ISortedDlcMetaInfo.GetSortedDlcMetaInfo(DlcMetaInfoCacheKey dlcMetaInfoCacheKey)
        {
            SortedSet<IDlcMetaInfo> dlcMetaInfoList = null;
            m_CachedSortedDlcMetaInfo.TryGetValue(dlcMetaInfoCacheKey, out dlcMetaInfoList);
            return dlcMetaInfoList;
        }

        #region Private Methods

        /// <summary>
        /// Unloads non singleton dlcs in own context.
        /// </summary>
        /// <param name="nonSingletonDlc">The non singleton dlc.</param>
        /// <returns><c>true</c> if unload was successful; otherwise <c>false</c>.</returns>
        private bool LocalUnload(IDlc nonSingletonDlc)
        {
            ThrowIfClosed();

            return m_DlcLifetimeManager.Unload(nonSingletonDlc);
        }

        private IDlc FindLocalDlcForCloning(IDlcMetaInfo dlcMetaInfo)
        {
            ThrowIfClosed();

            return m_DlcLifetimeManager.FindDlcForCloning(dlcMetaInfo);
        }

        private IEnumerable<IDlc> FindLocallyCachedDlcs(IEnumerable<IDlcMetaInfo> dlcMetaInfos)
        {
            ThrowIfClosed();

            return m_DlcLifetimeManager.FindCachedDlcs(dlcMetaInfos);
        }

        private IDlcMetaInfo FindLocalDlcMetaInfo(IDlc loadedDlc)
        {
            ThrowIfClosed();

            return m_DlcLifetimeManager.FindDlcMetaInfo(loadedDlc);
        }

        private bool TryLoadOnCreationOfContext(IProjectPackages projectPackages, string scope)
        {
            ThrowIfClosed();
            IEnumerable<IDlc> dlcs;

            // The sorted set comes from the parent's cache; a top-level context has no parent, so
            // it always builds its own set.
            var cachedSortedDlcMeta = GetCachedSortedDlcMeta(m_WorkingContext, projectPackages, scope);

            // The autoload list is computed even when a cached set is found; it is used only to
            // build a new set.
            var dlcMetaInfoList = m_AutoloadResolver.GetAutoloadsOnContextCreation(m_DlcMetaInfoRepository, m_WorkingContext, projectPackages, scope);

            
            if(cachedSortedDlcMeta == null)
            {
                var dlcMetaInfoKey = new DlcMetaInfoCacheKey(m_WorkingContext.WorkingContextEnvironment, projectPackages, scope);
                // Sorting by DlcMetaInfoComparer fixes the load order; entries the comparer treats
                // as equal collapse into one.
                cachedSortedDlcMeta = new SortedSet<IDlcMetaInfo>(dlcMetaInfoList, DlcMetaInfoComparer.Comparer);

                var parentWorkingContext = m_WorkingContext.ParentWorkingContext;
                if(parentWorkingContext != null)
                {
                    var manager = (ISortedDlcMetaInfo)parentWorkingContext.DlcManager;
                    // The set is stored on the parent so sibling contexts with the same key can
                    // reuse it.
                    manager?.AddSortedDlcMetaInfo(dlcMetaInfoKey, dlcMetaInfoList, cachedSortedDlcMeta);
                }
            }

            // Failures of single dlcs do not stop the loop; the rest still load and false is
            // returned.
            return TryLoad(cachedSortedDlcMeta, out dlcs);
           
        }

        private SortedSet<IDlcMetaInfo> GetCachedSortedDlcMeta(IWorkingContext workingContext, IProjectPackages projectPackages, string scope)
        {
            // The workingContext parameter is not used; the key and parent come from this
            // manager's own context.
            var key = new DlcMetaInfoCacheKey(m_WorkingContext.WorkingContextEnvironment, projectPackages, scope);

            SortedSet<IDlcMetaInfo> values = null;

            var parentWorkingContext = m_WorkingContext.ParentWorkingContext;
            if (parentWorkingContext != null)
            {
                var manager =(ISortedDlcMetaInfo) parentWorkingContext.DlcManager;
                values = manager?.GetSortedDlcMetaInfo(key);
            }

            return values;
        }

        private IDlc Load(int dlcTemporaryId, bool throwOnError)
        {
            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var dlcMetaInfo = m_DlcMetaInfoRepository.FindByTemporaryId(dlcTemporaryId);

                // Throwing mode lets errors from DoLoad propagate; otherwise a failed load gives
                // null.
                if (throwOnError)
                {
                    return DoLoad(dlcMetaInfo, m_WorkingContext);
                }

                IDlc dlc;
                TryLoad(dlcMetaInfo, m_WorkingContext, out dlc);

                return dlc;
            }
        }

        private IDlc[] Load(DlcLoadFilter filter, bool throwOnError)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                var dlcMetaInfos = m_DlcMetaInfoRepository.Query(filter)
                    .Where(dlcMetaInfo => dlcMetaInfo.IsLatestVersion);

                IEnumerable<IDlc> dlcs;
                if (throwOnError)
                {
                    dlcs = DoLoad(dlcMetaInfos);
                }
                else
                {
                    // The sorted overload is used here, so the load order and any entries
                    // collapsed by the comparer can differ from the throwing branch.
                    TryLoad(dlcMetaInfos, out dlcs);
                }

                // In non-throwing mode the array holds only the dlcs that loaded, so it can be
                // shorter than the query result.
                return dlcs.ToArray();
            }
        }

        private IDlc Load(string serviceId, DlcVersion dlcVersion, bool throwOnError, IEnumerable selectedObjects)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("serviceId has a length of 0", "serviceId");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                if (throwOnError)
                {
                    var targetWorkingContext = m_WorkingContext;
                    if (selectedObjects != null)
                    {
                        // The selection is materialized once so it can be both passed on and
                        // listed in the error message.
                        var selectedObjectsArray = selectedObjects.Cast<object>().ToArray();
                        if (!m_WorkingContextFallbackStrategy.TryGetCommonWorkingContext(selectedObjectsArray, m_WorkingContext.IsViewContext, out targetWorkingContext))
                        {
                            var selectedObjectsString = string.Join(", ", selectedObjectsArray.Select(x => x.ToString()));
                            throw new DlcManagerException(string.Format("Cannot load the DLC with the service ID {0}. Unable to find a common working context for the selected elements ({1}).", serviceId, selectedObjectsString));
                        }
                    }

                    // Get throws for an unknown id, unlike TryGet in the other branch.
                    return DoLoad(m_DlcMetaInfoRepository.Get(new DlcId(serviceId, dlcVersion)), targetWorkingContext);
                }
                else
                {
                    var targetWorkingContext = m_WorkingContext;
                    if (selectedObjects != null)
                    {
                        if (!m_WorkingContextFallbackStrategy.TryGetCommonWorkingContext(selectedObjects, m_WorkingContext.IsViewContext, out targetWorkingContext))
                        {
                            return null;
                        }
                    }

                    IDlcMetaInfo dlcMetaInfo;
                    if (!m_DlcMetaInfoRepository.TryGet(new DlcId(serviceId, dlcVersion), out dlcMetaInfo))
                    {
                        return null;
                    }

                    IDlc dlc;
                    return !TryLoad(dlcMetaInfo, targetWorkingContext, out dlc) ? null : dlc;
                }
            }
        }

        private int LookupDlcTemporaryId(string serviceId, DlcVersion dlcVersion)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("serviceId has a length of 0", "serviceId");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                return m_DlcMetaInfoRepository.LookupDlcTemporaryId(new DlcId(serviceId, dlcVersion));
            }
        }

        private IEnumerable<IDlcMetaInfo> FindDlcMetaInfos(DlcLoadFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                return m_DlcMetaInfoRepository.Query(filter);
            }
        }

        private IDlcMetaInfo GetMetaInfo(string serviceId, DlcVersion dlcVersion)
        {
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }

            if (serviceId.Length == 0)
            {
                throw new ArgumentException("The service id must not be empty.", "serviceId");
            }

            ThrowIfClosed();

            using (m_ThreadCheck.Enter())
            {
                IDlcMetaInfo metaInfo;
                // The TryGet result is ignored; metaInfo is expected to be null when the id is
                // unknown.
                m_DlcMetaInfoRepository.TryGet(new DlcId(serviceId, dlcVersion), out metaInfo);
                return metaInfo;
            }
        }

        private void DoLoadOnCreationOfContext(IProjectPackages projectPackages, string scope)
        {
            ThrowIfClosed();

            // DoLoad stops at the first failure, so dlcs after a failing one are not loaded.
            DoLoad(m_AutoloadResolver.GetAutoloadsOnContextCreation(m_DlcMetaInfoRepository, m_WorkingContext, projectPackages, scope));
        }

        private IEnumerable<IDlc> DoLoad(IEnumerable<IDlcMetaInfo> dlcMetaInfos)
        {
            List<IDlc> dlcs = new List<IDlc>();
            foreach (var dlcMetaInfo in dlcMetaInfos)
            {
                // Loads go in enumeration order, unsorted, unlike the TryLoad overloads.
                dlcs.Add(DoLoad(dlcMetaInfo, m_WorkingContext));
            }

            return dlcs;
        }

        private bool TryLoad(IEnumerable<IDlcMetaInfo> dlcMetaInfos, out IEnumerable<IDlc> dlcs)
        {
            bool result = true;
            IList<IDlc> loadedDlcs = new List<IDlc>();
            // Sorting puts the loads in comparer order; items the comparer treats as equal are
            // loaded only once.
            foreach (var dlcMetaInfo in new SortedSet<IDlcMetaInfo>(dlcMetaInfos, DlcMetaInfoComparer.Comparer))
            {
                IDlc dlc;
                if (TryLoad(dlcMetaInfo, m_WorkingContext, out dlc))
                {
                    loadedDlcs.Add(dlc);
                }
                else
                {
                    result = false;
                }
            }

            dlcs = loadedDlcs;

            return result;
        }

        private bool TryLoad(SortedSet<IDlcMetaInfo> dlcMetaInfos, out IEnumerable<IDlc> dlcs)
        {
            bool result = true;
            IList<IDlc> loadedDlcs = new List<IDlc>();
            foreach (var dlcMetaInfo in dlcMetaInfos)
            {
                IDlc dlc;
                if (TryLoad(dlcMetaInfo, m_WorkingContext, out dlc))
                {
                    loadedDlcs.Add(dlc);
                }
                else
                {
                    result = false;
                }
            }

            dlcs = loadedDlcs;

            return result;
        }

        private IDlc DoLoad(IDlcMetaInfo dlcMetaInfo, IWorkingContext startWorkingContext)
        {
            // Missing option packages block the load before a target context is picked.
            if (!m_DlcMetaInfoRepository.AreServicesAvailable(dlcMetaInfo.StartOnlyWhenOptionPackagesAreAvailableEnumerable))
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("Necessary packages for loading service {0} missing.", dlcMetaInfo);
                stringBuilder.AppendLine("Necessary packages are: ");
                // The flag is true after the first item and adds separators between entries; the
                // list printed is PackageDependencyEnumerable, not the option packages that were
                // tested.
                bool first = false;
                foreach (var package in dlcMetaInfo.PackageDependencyEnumerable)
                {
                    if (first)
                    {
                        stringBuilder.Append(", ");
                    }

                    stringBuilder.Append(package);
                    first = true;
                }

                throw new DlcManagerException(stringBuilder.ToString());
            }

            var targetWorkingContext = m_WorkingContextFallbackStrategy.GetTargetWorkingContext(startWorkingContext, dlcMetaInfo);
            // The load runs in the target context's manager so the dlc is owned there.
            return ((Private.IDlcManagerPrivate)targetWorkingContext.DlcManager).LocalLoad(dlcMetaInfo);
        }

        private bool TryLoad(IDlcMetaInfo dlcMetaInfo, IWorkingContext startWorkingContext, out IDlc dlc)
        {
            IWorkingContext targetWorkingContext;
            // Null meta info, missing packages and no target context all fail quietly with a null
            // dlc.
            if (dlcMetaInfo == null || !m_DlcMetaInfoRepository.AreServicesAvailable(dlcMetaInfo.StartOnlyWhenOptionPackagesAreAvailableEnumerable) ||
                !m_WorkingContextFallbackStrategy.TryGetTargetWorkingContext(startWorkingContext, dlcMetaInfo, out targetWorkingContext))
            {
                dlc = null;

                return false;
            }

            return ((Private.IDlcManagerPrivate)targetWorkingContext.DlcManager).TryLocalLoad(dlcMetaInfo, out dlc);
        }

        private IDlc FindDlcForCloning(IDlcMetaInfo dlcMetaInfo, IWorkingContext startWorkingContext)
        {
            // Only dlcs that need cloning search the hierarchy; the first candidate found is used.
            if (dlcMetaInfo.NeedsCloningBehavior)
            {
                var workingContextCandidates = m_WorkingContextFallbackStrategy.FindWorkingContextCandidatesForLoad(startWorkingContext, dlcMetaInfo);

                foreach (var workingContext in workingContextCandidates)
                {
                    var dlcCandidateForCloning = ((DlcManager)workingContext.DlcManager).FindLocalDlcForCloning(dlcMetaInfo);

                    if (dlcCandidateForCloning != null)
                    {
                        return dlcCandidateForCloning;
                    }
                }
            }

            return null;
        }

        private static void AddLoadedDlcsToList(IEnumerable<IWorkingContext> workingContexts, IList<IDlcMetaInfo> dlcMetaInfoList, List<IDlc> loadedDlcs)
        {
            foreach (var workingContext in workingContexts)
            {
                // The cast assumes each context's manager is this DlcManager class.
                loadedDlcs.AddRange(((DlcManager)workingContext.DlcManager).FindLocallyCachedDlcs(dlcMetaInfoList));
            }
        }
        #endregion

        /// <summary>
        /// Throws an exception if the DLC manager has been closed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// The dlc manager has already been closed.
        /// </exception>
        private void ThrowIfClosed()
        {
            if (m_WorkingContext == null)
            {
                throw new ObjectDisposedException("DlcManager", "Close already called.");
            }
        }
    }
}
