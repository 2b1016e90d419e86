using Siemens.Automation.Basics.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace Siemens.Automation.Basics
{
    // DLC Repository.
    //
    //             // interface IDlcMetaInfoRepository //
    //                         ↑             ↑
    //                         ~             ~
    //           // DlcMetaInfoRepository Implementation Layer //
    //                         ↑             ↑
    //                         DlcManager      ConfigurationImpl (for service managements)
    //
    internal class DlcMetaInfoRepository : IDlcMetaInfoRepository, IEnumerable<IDlcMetaInfo>, IDlcMetaInfoRepositoryInit, IDisposable
    {
        #region Constants.

        // Size for the initial size for internal data structures.
        private const int s_DefaultDlcCount = 1000;

        // Internal exception message.
        private const string s_InitNotFinishedExceptionMessage = "Initialization phase not ended with EndInit()!";

        #endregion Constants.

        #region Private members.

        // DLC repository singleton.
        private static DlcMetaInfoRepository s_Singleton;

        // Main DLC storage is a dictionary called "map", from serviceId to a
        // collection of versioned DLCs (i.e. multiple versions of the same
        // DLC-serviceId).  Additional infos about DLC properties, including
        // provided interfaces and version information, will be concentrated
        // in each "DlcMetaInfo" instance.
        //
        //          serviceA (map key)   versionA, versionB, ... (sorted list)
        //          ↓
        //         (map value)
        //
        //          serviceB (map key)   versionC, versionD, ... (sorted list)
        //          ↓
        //         (map value)
        //              .
        //              .
        //              .
        private readonly PEDictionary<string, SortedList<DlcVersion, IDlcMetaInfoInternal>> m_DlcMetaInfoDictionary;

        // In order to allow fast DLC inquiries of individual DlcMetaInfo
        // instances, a temporary id => dlcMetaInfo cache is maintained, where
        // the temporary id is an index into the cache list.  In many DlcManager
        // interface methods, the expensive lookup into the DLC repository is
        // avoided by querying only this cached dlcMetaInfos.
        //
        //
        //          0 => ifm.ag.al.fb.LIB_FB1[v2]
        //          1 => ifm.ag.al.fb.LIB_FB2[v3]
        //          2 => ifm.ag.al.fb.LIB_FB1_CLASS [v4]
        //              .
        //              .
        //              .
        //
        private readonly PEList<IDlcMetaInfo> m_DlcMetaInfoCache;

        // Temporary cache (id => DlcMetaInfo) for fast DLC inquiries of
        // individual DlcMetaInfo instances by fixed service id.
        private readonly PEDictionary<int, IDlcMetaInfo> m_FixedIdDlcMetaInfoCache;

        // States whether initialization has finished.
        private bool m_IsInitialized;

        // Read/write lock of the repository, allowing multiple simultaneous
        // readers and a dedicated single writer.
        private readonly ReaderWriterLockSlim m_Lock;

        // Direct access to all DLCs implementing an interface.
        //
        //          interfaceId1 (map key)   serviceIdA, serviceIdB, ...(hash set)
        //          ↓
        //         (map value)
        //
        //          interfaceId2 (map key)   serviceIdC, serviceIdD, ... (hash set)
        //          ↓
        //         (map value)
        //              .
        //              .
        //              .
        //
        //        key  : This is the value contained in the "InterfaceIds" meta data key
        //        value: This is contains all service ids implementing the interface
        //
        private readonly IDictionary<string, HashSet<IDlcMetaInfo>> m_InterfaceIdDlcServiceIdsMappingTable;

        public static DlcMetaInfoRepository Singleton
        {
            get
            {
                // This lazy creation is not synchronised, so racing first calls may each build
                // their own instance. The setter can replace the instance at any time.
                return s_Singleton ?? (s_Singleton = new DlcMetaInfoRepository());
            }
            set
            {
                s_Singleton = value;
            }
        }

        #endregion Private members.

        #region Lifecycle.

        internal DlcMetaInfoRepository()
        {
            m_DlcMetaInfoDictionary = new PEDictionary<string, SortedList<DlcVersion, IDlcMetaInfoInternal>>(s_DefaultDlcCount);
            m_DlcMetaInfoCache = new PEList<IDlcMetaInfo>();
            m_FixedIdDlcMetaInfoCache = new PEDictionary<int, IDlcMetaInfo>();
            m_Lock = new ReaderWriterLockSlim();
            m_InterfaceIdDlcServiceIdsMappingTable = new PEDictionary<string, HashSet<IDlcMetaInfo>>();
        }

        #endregion Lifecycle.

        #region Enumeration interface.

        IEnumerator<IDlcMetaInfo> IEnumerable<IDlcMetaInfo>.GetEnumerator()
        {
            return GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion Enumeration interface.

        #region IDlcMetaInfoRepositoryInit implementation.

        /// <summary>
        /// The flag is read under the read lock so that it is ordered with respect to EndInit,
        /// which sets it under the write lock.
        /// </summary>
        bool IDlcMetaInfoRepositoryInit.IsInitialized
        {
            get
            {
                using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
                {
                    return m_IsInitialized;
                }
            }
        }

        void IDlcMetaInfoRepositoryInit.AddDlcMetaInfo(IDlcMetaInfo dlcMetaInfo)
        {
            if (dlcMetaInfo == null)
            {
                throw new ArgumentNullException("dlcMetaInfo");
            }

            using (var autoLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                // After EndInit the repository is read-only, because latest-version flags and
                // substitution links are computed only once.
                if (m_IsInitialized)
                {
                    throw new DlcManagerException("Adding elements to DlcMetaInfoRepository after calling EndInit() is not allowed.");
                }
                AddDlcMetaInfo(dlcMetaInfo);
                // Both structures are updated under the same write lock, so no reader can see the
                // entry in the version map without its interface mapping.
                AddDlcMetaInfoToMappingTable(dlcMetaInfo);
            }
        }

        void IDlcMetaInfoRepositoryInit.AddDlcMetaInfos(IEnumerable<IDlcMetaInfo> dlcMetaInfos)
        {
            if (dlcMetaInfos == null)
            {
                throw new ArgumentNullException("dlcMetaInfos");
            }

            using (var autoLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                if (m_IsInitialized)
                {
                    throw new DlcManagerException("Adding elements to DlcMetaInfoRepository after calling EndInit() is not allowed.");
                }
                // The whole sequence is added under one write lock, so readers see either none of
                // it or all of it.
                foreach (IDlcMetaInfo dlcMetaInfo in dlcMetaInfos)
                {
                    if (dlcMetaInfo == null)
                    {
                        throw new ArgumentNullException("dlcMetaInfos", "Null reference in sequence of DlcMetaInfos encountered.");
                    }
                    AddDlcMetaInfo(dlcMetaInfo);
                    // A null element in the sequence throws, but the elements before it have
                    // already been added and remain in place.
                    AddDlcMetaInfoToMappingTable(dlcMetaInfo);
                }
            }
        }

        void IDlcMetaInfoRepositoryInit.EndInit()
        {
            using (var autoWriteLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                // A second EndInit call does nothing. Marking latest versions and linking
                // substitutions each run only once.
                if (!m_IsInitialized)
                {
                    // Mark latest versions.
                    foreach (KeyValuePair<string, SortedList<DlcVersion, IDlcMetaInfoInternal>> mapElement in m_DlcMetaInfoDictionary)
                    {
                        SortedList<DlcVersion, IDlcMetaInfoInternal> dlcs = mapElement.Value;
                        // Entries are sorted by DlcVersion, so the last entry is the highest
                        // version. No list is ever empty, because one is created only together
                        // with its first entry. A service registered only as v1 and v3 marks v3 as
                        // latest.
                        dlcs.Values[dlcs.Count - 1].SetAsLatestVersion(isLatestVersion: true);
                    }
                    // Complete initialization of factories of substituted DLC meta info instances.
                    foreach (IDlcMetaInfo dlcMetaInfo in GetAllDlcMetaInfos())
                    {
                        if (dlcMetaInfo.SubstitutesOtherService)
                        {
                            // Initialize substituting DlcMetaInfo object.
                            foreach (DlcVersion substitutedServiceVersion in dlcMetaInfo.SubstitutesServiceIdVersionsEnumerable)
                            {
                                // The substitution link has to be made after every entry has been
                                // added, because the substituted service may be registered later
                                // than the service that substitutes it. A target version that is
                                // not registered is skipped silently.
                                IDlcMetaInfo substitutedDlcMetaInfo = FindDlcMetaInfoWithoutSubstitution(new DlcId(dlcMetaInfo.SubstitutesServiceId, substitutedServiceVersion));
                                if (substitutedDlcMetaInfo != null)
                                {
                                    // Initialize portion of meta information of the substituted service using the
                                    // dlcMetaInfo, i.e. the original service substituting the substitutedMetaInfo.
                                    substitutedDlcMetaInfo.UpdateSubstituteServiceIdEntries(dlcMetaInfo);
                                }
                            }
                        }
                    }
                    m_IsInitialized = true;
                }
            }
        }

        #endregion IDlcMetaInfoRepositoryInit implementation.

        #region IDlcMetaInfoRepository implementation.

        IDlcMetaInfo IDlcMetaInfoRepository.Get(DlcId dlcId)
        {
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                IDlcMetaInfo dlcMetaInfo = FindDlcMetaInfoWithSubstitution(dlcId);
                if (dlcMetaInfo == null)
                {
                    throw new DlcManagerException(string.Format("No information for service {0} with version {1}", dlcId.ServiceId, dlcId.Version));
                }
                return dlcMetaInfo;
            }
        }

        bool IDlcMetaInfoRepository.TryGet(string serviceId, out IDlcMetaInfo dlcMetaInfo)
        {
            // Ensure that ServiceId is not null,
            // exception message is identical to the case dlcMetaInfo.ServiceId is null
            if (serviceId == null)
                throw new ArgumentNullException("serviceId");

            // Get substituting dlcmetainfo object, fall back is the latest version
            // of the dlc.
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                // A null version selects the latest entry, which is then substituted if it has a
                // substitute.
                dlcMetaInfo = FindDlcMetaInfoWithSubstitution(new DlcId(serviceId, null));
                return dlcMetaInfo != null;
            }
        }

        bool IDlcMetaInfoRepository.TryGet(DlcId dlcId, out IDlcMetaInfo dlcMetaInfo)
        {
            // Get substituting DlcMetaInfo object.
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                dlcMetaInfo = FindDlcMetaInfoWithSubstitution(dlcId);
                return dlcMetaInfo != null;
            }
        }

        IEnumerable<IDlcMetaInfo> IDlcMetaInfoRepository.Query(DlcLoadFilter filter)
        {
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filter");
                }

                // Convert to hash sets for efficiency, also those sets have better behavior when
                // hashing requests is performed for non existing keys (hashes to different bucket).
                HashSet<string> serviceIds = ConvertStringEnumerationToKeyedStringCollection(filter.ServiceIds);
                HashSet<string> interfaceIds = ConvertStringEnumerationToKeyedStringCollection(filter.InterfaceIds);
                HashSet<string> keywords = ConvertStringEnumerationToKeyedStringCollection(filter.Keywords);

                // At least one non-empty criterion is required. Null and empty strings are dropped
                // before this count, so a filter made only of empty strings is rejected too.
                if ((serviceIds.Count + interfaceIds.Count + keywords.Count) == 0)
                {
                    throw new ArgumentException("Filter has no filter criteria.", "filter");
                }

                // Matches by interface id include every registered version, not only the latest.
                HashSet<IDlcMetaInfo> resultElements = FindDlcMetaInfosByInterfaceId(interfaceIds);

                if (serviceIds.Count + keywords.Count > 0)
                {
                    foreach (KeyValuePair<string, SortedList<DlcVersion, IDlcMetaInfoInternal>> mapElement in m_DlcMetaInfoDictionary)
                    {
                        bool queryMatchesServiceId = serviceIds.Contains(mapElement.Key);

                        // Add only the latest version of the DlcMetaInfo.

                        foreach (KeyValuePair<DlcVersion, IDlcMetaInfoInternal> dlcMetaInfoKeyValue in mapElement.Value)
                        {
                            IDlcMetaInfoInternal dlcMetaInfo = dlcMetaInfoKeyValue.Value;
                            // A service-id match adds only the latest version. Older versions of
                            // the same service can still get in through the keyword branch,
                            // because that branch checks all versions.
                            if (queryMatchesServiceId && dlcMetaInfo.IsLatestVersion)
                            {
                                resultElements.Add(dlcMetaInfo);
                            }
                            else if (keywords.Count > 0)
                            {
                                // Check if one of the queried keywords is in the set of keywords of a service,
                                // note that this can be optimized using suitable set operations.
                                // Since most queries should not use the keywords at all, performance is adequate.
                                foreach (string keyword in dlcMetaInfo.KeywordsEnumerable)
                                {
                                    if (keywords.Contains(keyword))
                                    {
                                        resultElements.Add(dlcMetaInfo);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                if (!filter.IncludeSubstitutedDlcs)
                {
                    // Remove all substituted DLC meta infos, i.e. all DLCmetaInfos which subsitute
                    // another service, in contrast to substituting another service.
                    resultElements.RemoveWhere(x => x.SubstitutionParameters != null);
                }
                return resultElements;
            }
        }

        // Lookup DLC temporary id of given DLC. Creates a temporary DLC id if requested DLC is not already in cache.
        int IDlcMetaInfoRepository.LookupDlcTemporaryId(DlcId dlcId)
        {
            // A write lock is taken even though this is a lookup, because the cache list can grow
            // here. Two readers could otherwise both miss and append the same entry twice. A
            // temporary id is the entry's position in the list, and entries are never removed, so
            // an id stays valid once it has been given out.
            using (var autoWriteLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                IDlcMetaInfo dlcMetaInfo = FindDlcMetaInfoWithSubstitution(dlcId);
                if (dlcMetaInfo == null)
                {
                    // -1 means the id could not be resolved, even after following substitutions.
                    return -1;
                }
                // The entry cached is the one reached after substitution, so a substituted id
                // shares its temporary id with the service that substitutes it.
                int index = m_DlcMetaInfoCache.IndexOf(dlcMetaInfo);
                if (index >= 0)
                {
                    // Ok, already a temporary id, just return index of dlc meta info.
                    return index;
                }
                // Create a temporary cache id.
                index = m_DlcMetaInfoCache.Count;
                m_DlcMetaInfoCache.Add(dlcMetaInfo);
                return index;
            }
        }

        public IReadOnlyCollection<IDlcMetaInfo> LookupDlcsByInterfaceIds(IEnumerable<string> interfaceIds)
        {
            // This runs without the repository lock and, unlike Query, skips the substitution
            // filtering. A null interfaceIds throws from Where.
            return FindDlcMetaInfosByInterfaceId(interfaceIds.Where(id => !string.IsNullOrEmpty(id)));
        }

        IDlcMetaInfo IDlcMetaInfoRepository.FindByTemporaryId(int dlcTemporaryId)
        {
            // The bounds check reads Count before the read lock is taken. This relies on the list
            // only ever growing, so an index that was in range stays in range.
            if ((dlcTemporaryId < 0) || (dlcTemporaryId >= m_DlcMetaInfoCache.Count))
            {
                throw new ArgumentOutOfRangeException("dlcTemporaryId");
            }
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                return m_DlcMetaInfoCache[dlcTemporaryId];
            }
        }

        FixedServiceId IDlcMetaInfoRepository.TryLookupFixedServiceId(string serviceId)
        {
            return LookupFixedServiceId(serviceId, _ => FixedServiceId.InvalidFixedServiceId);
        }

        FixedServiceId IDlcMetaInfoRepository.LookupFixedServiceId(string serviceId)
        {
            return LookupFixedServiceId(serviceId,
                requestedServiceId =>
                {
                    throw new ArgumentOutOfRangeException("requestedServiceId", $"Could not lookup a fixed service number info for service id {requestedServiceId}.");
                });
        }

        IDlcMetaInfo IDlcMetaInfoRepository.FindByFixedId(FixedServiceId fixedServiceId)
        {
            // A write lock serialises this read, although the dictionary is written only during
            // initialisation.
            using (var autoWriteLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                IDlcMetaInfo result;
                // Entry must be constant, since all internal state of DlcMetaInfo entities is constant.
                return m_FixedIdDlcMetaInfoCache.TryGetValue(fixedServiceId.Id, out result) ? result : null;
            }
        }

        bool IDlcMetaInfoRepository.AreServicesAvailable(IEnumerable<string> serviceIds)
        {
            if (serviceIds == null)
                throw new ArgumentNullException("serviceIds");

            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                foreach (string serviceId in serviceIds)
                {
                    // It is sufficient to check whether the service id is known,
                    // i.e. present in the Dlc meta information map.
                    if (!m_DlcMetaInfoDictionary.ContainsKey(serviceId))
                    {
                        return false;
                    }
                }

                // Key is available for all service ids in enumeration
                return true;
            }
        }

        #endregion IDlcMetaInfoRepository implementation.

        #region General interface.

        public void Dispose()
        {
            // The lock is disposed first, so any later call that tries to lock throws
            // ObjectDisposedException. Only the interface table is cleared; the other maps keep
            // their contents.
            m_Lock.Dispose();
            m_InterfaceIdDlcServiceIdsMappingTable.Clear();
        }

        private void AddDlcMetaInfoToMappingTable(IDlcMetaInfo dlcMetaInfo)
        {
            foreach (string interfaceId in dlcMetaInfo.InterfaceIdsEnumerable)
            {
                if (!string.IsNullOrEmpty(interfaceId))
                {
                    if (m_InterfaceIdDlcServiceIdsMappingTable.TryGetValue(interfaceId, out HashSet<IDlcMetaInfo> dlcMetaInfos))
                    {
                        // Already an entry for this interface id.
                        dlcMetaInfos.Add(dlcMetaInfo);
                    }
                    else
                    {
                        m_InterfaceIdDlcServiceIdsMappingTable.Add(interfaceId, new HashSet<IDlcMetaInfo> { dlcMetaInfo });
                    }
                }
            }
        }

        /// <summary>
        /// Finds all dlcs which implement the specified interfaces.
        /// </summary>
        /// <remarks>
        /// In addition to the exact interface match also the generic match is performed if the interfaceId is of
        /// the form baseClass`numParameters[[type]] where type is a specialization of baseClass`numParameters.
        ///
        /// </remarks>
        private HashSet<IDlcMetaInfo> FindDlcMetaInfosByInterfaceId(IEnumerable<string> interfaceIds)
        {
            HashSet<IDlcMetaInfo> result = new HashSet<IDlcMetaInfo>();
            foreach (string interfaceId in interfaceIds)
            {
                if (m_InterfaceIdDlcServiceIdsMappingTable.TryGetValue(interfaceId, out HashSet<IDlcMetaInfo> dlcMetaInfos))
                {
                    // Yes, there are DLCs which implement this interface.
                    result.UnionWith(dlcMetaInfos);
                }
            }

            foreach (string interfaceId in interfaceIds)
            {
                // After the exact matches, a specialised generic id such as Name`1[[...]] is also
                // looked up by its definition prefix "Name`1". Every implementer of that
                // definition is then wrapped with the requested type arguments.
                string genericTypeDefinitionInterfaceId = TryMapToGenericInterfaceId(interfaceId);
                if (genericTypeDefinitionInterfaceId != null)
                {
                    // This is a specialized generic type query. Try to lookup the generic type definition.
                    if (m_InterfaceIdDlcServiceIdsMappingTable.TryGetValue(genericTypeDefinitionInterfaceId, out HashSet<IDlcMetaInfo> dlcMetaInfos))
                    {
                        Type[] typeArguments = ExtractTypeArguments(interfaceId);

                        // The same service may appear twice if it implements the same generic interface
                        // multiple times, e.g. IReceiver<int>, IReceiver<double>.

                        // Wrap dlc infos with DlcMetaInfoGeneric.
                        result.UnionWith(dlcMetaInfos.Select(mi => new DlcMetaInfoGeneric(mi, typeArguments)));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Map from a fully qualified interface type name to its generic type definition.
        /// </summary>
        private string TryMapToGenericInterfaceId(string interfaceId)
        {
            // The first backtick marks a generic name. The first '[' after it starts the type
            // argument list, and everything before that '[' is returned as the definition id.
            // "A`1" without arguments returns null.
            int i = interfaceId.IndexOf('`');
            if (i < 0)
            {
                return null; // Not a generic type.
            }

            // Search for the next occurrence of a type parameter argument
            i = interfaceId.IndexOf('[', i + 1);
            if (i < 0)
            {
                return null; // Generic type definition without type arguments.
            }

            string genericTypeDefinitionId = interfaceId.Substring(0, i);

            return genericTypeDefinitionId;
        }

        private Type[] ExtractTypeArguments(string interfaceId)
        {
            // Cut out everything that is between square brackets. Note that this doesn't work correctly with nested generic classes.
            Regex regEx = new Regex(@"\[[^\[\]]*\]");

            return regEx.Matches(interfaceId)
                .Cast<Match>()
                .Select(m => m.Value)
                .ToList() // To prevent global substitute on value, avoid re, execution of matches select
                .Select(t => t.Substring(1, t.Length - 2))
                .Select(t => Type.GetType(t,
                    assemblyResolver: null,
                    typeResolver: ResolveTypeInAssembly,
                    throwOnError: true)
                    ?? throw new InvalidOperationException("Cannot resolve type " + t)) // Throw an exception if the type could not be resolved.
                .ToArray();
        }

        internal static Type ResolveTypeInAssembly(Assembly ass, string typeName, bool ignoreCase)
        {
            if (ass == null)
                throw new ArgumentNullException(nameof(ass));

            // SingleOrDefault throws if two types in the assembly share the same full name under
            // the chosen comparison. GetTypes throws if some types in the assembly cannot be
            // loaded.
            return ass.GetTypes().Where(t => string.Compare(t.FullName, typeName, ignoreCase) == 0).SingleOrDefault();
        }

        /// <summary>
        /// Take care that no duplicates are given to the result.
        /// </summary>
        private static HashSet<string> ConvertStringEnumerationToKeyedStringCollection(IEnumerable<string> items)
        {
            // A null sequence gives an empty set. Null and empty strings are dropped, and
            // duplicates collapse.
            HashSet<string> result = new HashSet<string>();
            if (items != null)
            {
                foreach (string item in items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        private void AddDlcMetaInfo(IDlcMetaInfo dlcMetaInfo)
        {
            // Get DlcMetaInfo entry of service id
            string serviceId = dlcMetaInfo.ServiceId;
            if (!m_DlcMetaInfoDictionary.TryGetValue(serviceId, out SortedList<DlcVersion, IDlcMetaInfoInternal> serviceSortedList))
            {
                // Yet unknown service identifier, create a new SortedList.
                serviceSortedList = new SortedList<DlcVersion, IDlcMetaInfoInternal>();
                m_DlcMetaInfoDictionary.Add(serviceId, serviceSortedList);
            }

            // Add dlcMetaInfo instance to version sorted list
            var dlcVersion = dlcMetaInfo.DlcVersion;
            if (serviceSortedList.ContainsKey(dlcVersion))
            {
                string doubleDlcVersionTxt =
                    $"The service:'{dlcMetaInfo.ServiceId}' is already registered with DlcVersion:'{dlcMetaInfo.DlcVersion}'.";

                // By default a repeated service and version pair aborts initialisation. If the
                // environment switch is set, the first registration wins and the duplicate is only
                // reported on stderr.
                if (!DlcManagerEnvironment.GetEnvironmentVariableBool("PE_DlcManagerIgnoreDoubleEntry", false))
                {
                    throw new DlcManagerInitException(doubleDlcVersionTxt);
                }
                else
                {
                    Console.Error.WriteLine(doubleDlcVersionTxt);
                }
            }
            else
            {
                // The cast requires every added entry to also implement IDlcMetaInfoInternal. Any
                // other implementation fails here with InvalidCastException.
                serviceSortedList.Add(dlcVersion, (IDlcMetaInfoInternal)dlcMetaInfo);
            }

            // As the fixed id is optional, only when assigned by the dlc factory, add it to the fixed id -> serviceid map
            var fixedServiceId = dlcMetaInfo.FixedServiceId;
            if (fixedServiceId != FixedServiceId.InvalidFixedServiceId)
            {
                // Dictionary.Add throws if the same fixed number is registered twice. The
                // duplicate-version tolerance above does not apply here, so a tolerated duplicate
                // that carries a fixed id still fails at this point.
                m_FixedIdDlcMetaInfoCache.Add(fixedServiceId.Id, dlcMetaInfo);
            }
        }

        /// <summary>
        /// Unifies behavior of Looking up a fixed service id for service id, error handling can be supplied using the notFoundHandler,
        /// e.g. returning InvalidFixedServiceId for IDlcMetaInfoRepository.TryLookupFixedServiceId, or an exception for LookupFixedServiceId
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="notFoundHandler">error handler, i.e. may just return an invalid value (as in TryLookupFixedServiceId) or throw exception (LookupFixedServiceId)</param>
        /// <returns></returns>
        private FixedServiceId LookupFixedServiceId(string serviceId, Func<string, FixedServiceId> notFoundHandler)
        {
            using (var _ = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                // This is a linear scan over all fixed ids, since there is no reverse map from
                // service id to fixed id. If one service id appears under several fixed numbers,
                // the first one enumerated is returned.
                foreach (KeyValuePair<int, IDlcMetaInfo> elem in m_FixedIdDlcMetaInfoCache)
                {
                    if (elem.Value.ServiceId == serviceId)
                    {
                        return new FixedServiceId(elem.Key);
                    }
                }
            }
            // Either throw if error handler throws error, or return any other (error) value. Communicate that there is no valid fixed service id available.
            return notFoundHandler(serviceId);
        }

        private IDlcMetaInfo FindDlcMetaInfoWithSubstitution(DlcId dlcId)
        {
            IDlcMetaInfo result = FindDlcMetaInfoWithoutSubstitution(dlcId);
            if (result != null)
            {
                DlcId substitutionParameters = result.SubstitutionParameters;
                if (substitutionParameters != null)
                {
                    // The lookup follows substitution chains recursively until it reaches an entry
                    // whose SubstitutionParameters is null. If A is substituted by B and B by C, a
                    // query for A returns C. A cycle would recurse without end.
                    result = FindDlcMetaInfoWithSubstitution(substitutionParameters);
                }
            }
            return result;
        }

        /// <summary>
        /// Find a specific DlcMetaInfo object for a given DLC id.
        /// Ignoring a potential DLC substitution.
        /// </summary>
        private IDlcMetaInfo FindDlcMetaInfoWithoutSubstitution(DlcId dlcId)
        {
            if (!m_DlcMetaInfoDictionary.TryGetValue(dlcId.ServiceId, out SortedList<DlcVersion, IDlcMetaInfoInternal> serviceSortedList))
            {
                return null;
            }

            // Get dlc info of newest version
            DlcVersion version = dlcId.Version;
            // A null or negative version means "newest". For example, a query for version -1 of a
            // service registered as v1 and v2 returns v2. Any other version must match exactly, or
            // the result is null.
            if (version == null || version.IsNegative())
            {
                return serviceSortedList.Values[serviceSortedList.Count - 1];
            }
            // On a miss, TryGetValue leaves dlcMetaInfo at its default of null, so a version that
            // does not exist returns null.
            serviceSortedList.TryGetValue(version, out IDlcMetaInfoInternal dlcMetaInfo);
            return dlcMetaInfo;
        }

        /// <summary>
        /// Getting the enumerator is guarded to throw an exception before calling EndInit().
        /// </summary>
        private IEnumerator<IDlcMetaInfo> GetEnumerator()
        {
            using (var autoReadLock = new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Read))
            {
                if (!m_IsInitialized)
                {
                    throw new DlcManagerException(s_InitNotFinishedExceptionMessage);
                }
                return GetAllDlcMetaInfos().GetEnumerator();
            }
        }

        private IEnumerable<IDlcMetaInfo> GetAllDlcMetaInfos()
        {
            // GetAllDlcMetaInfos is lazy, so it holds no lock of its own; whoever walks the result
            // is responsible for locking. GetEnumerator hands this sequence out after its read
            // lock has already been released, so enumeration then runs unlocked.
            foreach (KeyValuePair<string, SortedList<DlcVersion, IDlcMetaInfoInternal>> mapElement in m_DlcMetaInfoDictionary)
            {
                foreach (KeyValuePair<DlcVersion, IDlcMetaInfoInternal> dlcMetaInfoKeyValue in mapElement.Value)
                {
                    yield return dlcMetaInfoKeyValue.Value;
                }
            }
        }

        #endregion General interface.
    }
}
