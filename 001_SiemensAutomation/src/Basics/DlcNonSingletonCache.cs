using System;
using System.Collections.Generic;
using System.Threading;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This cache resolves non-singleton instances. It allows the retrieval of all of 
    /// them or the most fitting.
    /// </summary>
    internal class DlcNonSingletonCache : DlcCacheBase
    {
        /// <summary>
        /// Keys are meta infos and values are weak references, newest first. The cache never keeps
        /// a component alive on its own.
        /// </summary>
        private readonly Dictionary<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> m_DlcCache = new();

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcNonSingletonCache"/> class.
        /// </summary>
        public DlcNonSingletonCache()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcNonSingletonCache"/> class.
        /// </summary>
        /// <param name="lockSlim">An established locking mechanism.</param>
        internal DlcNonSingletonCache(ReaderWriterLockSlim lockSlim)
            : base(lockSlim)
        {
        }

        #endregion //constructors

        #region overrides

        /// <summary>
        /// Predetaching a component can create or predetach others, so the whole cache is scanned
        /// again until a full pass predetaches nothing.
        /// </summary>
        public override void PredetachAll()
        {
            bool shouldRepeat;
            do
            {
                // The flag is cleared as soon as any component is predetached in this pass, which
                // forces another pass.
                shouldRepeat = true;
                // A sorted snapshot is iterated, so entries added to the dictionary during
                // predetach do not break enumeration. Those entries are picked up in the next
                // pass.
                foreach (KeyValuePair<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> pair in new SortedList<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>>(m_DlcCache, DlcMetaInfoComparer.Comparer))
                {
                    IList<ExtendedInternalDlcWeakReference> dlcs = pair.Value;
                    for (int i = 0; i < dlcs.Count;)
                    {
                        ExtendedInternalDlcWeakReference dlcReference = dlcs[i];
                        
                        //resolve the dlc, remove it if lost
                        IDlc dlc = dlcReference.DlcWeakReference.Target as IDlc;
                        if (dlc == null)
                        {
                            dlcs.RemoveAt(i);
                            continue;
                        }
                        else
                        {
                            ++i;
                        }
                        
                        if (dlcReference.ShouldBePredetached)
                        {
                            try
                            {
                                shouldRepeat = false;
                                PredetachDlc(dlc, pair.Key.ServiceId);
                                // The mark is only set after a successful predetach. A throwing
                                // component aborts the whole loop wrapped in
                                // DlcManagerInitException.
                                dlcReference.SetPredetached();
                            }
                            catch (Exception ex)
                            {
                                throw new DlcManagerInitException(String.Format("Dlc {0} has thrown an exception during PreDetach.", pair.Key), ex);
                            }
                        }
                    }
                }
            } while (shouldRepeat == false);
        }

        public override void DetachAll()
        {
            // Detach runs in reverse comparer order, the opposite of predetach. Each list is
            // emptied as it is processed.
            foreach (KeyValuePair<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> pair in new SortedList<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>>(m_DlcCache, DlcMetaInfoComparer.ReverseComparer))
            {
                IList<ExtendedInternalDlcWeakReference> dlcs = pair.Value;
                while (dlcs.Count > 0)
                {
                    //resolve the dlc, remove it if lost
                    IDlc dlc = dlcs[0].DlcWeakReference.Target as IDlc;
                    // The entry is removed before detaching, so a component that looks itself up
                    // during detach is no longer found.
                    dlcs.RemoveAt(0);

                    if (dlc != null)
                    {
                        DetachDlc(dlc, pair.Key.ServiceId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns all Dlc instances.
        /// </summary>
        /// <returns>An enumeration of all dlcs acquired.</returns>
        public override IEnumerable<IDlc> GetDlcsCore()
        {
            // The order is reversed like DetachAll. Dead references are pruned lazily while the
            // caller enumerates.
            foreach (KeyValuePair<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> pair in new SortedList<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>>(m_DlcCache, DlcMetaInfoComparer.ReverseComparer))
            {
                IList<ExtendedInternalDlcWeakReference> dlcList = pair.Value;
                for (int i = 0; i < dlcList.Count;)
                {
                    IDlc dlc = GetDlc(dlcList[i]);
                    // Check if the IDlc weak reference is dead
                    if (dlc == null)
                    {
                        dlcList.RemoveAt(i);
                    }
                    else
                    {
                        yield return dlc;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an instance of a Dlc together with its formerly used meta information to the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">Meta Information that has been used for construction of the dlc.</param>
        /// <param name="dlc">The dlc itself.</param>
        public override void AddDlcCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            // Get list of IDlc weak references for ServiceId and interfaceIds from DlcMetaInfo
            if (!m_DlcCache.TryGetValue(dlcMetaInfo, out IList<ExtendedInternalDlcWeakReference> dlcList))
            {   
                // Construct a new empty weak reference list if ServiceId is unknown.
                dlcList = new List<ExtendedInternalDlcWeakReference>();
                // Meta infos are keys by their own equality, so two distinct infos with the same
                // service id get separate lists.
                m_DlcCache.Add(dlcMetaInfo, dlcList);
            }
            // Every new DLC will be inserted at the beginning of the list
            dlcList.Insert(0, new ExtendedInternalDlcWeakReference(dlc));
        }

        /// <summary>
        /// Retrieves an instance for a specified meta information parameter. Might also return a null reference, if the
        /// required instance is not found in the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">Meta Information which has been used to construct the dlc.</param>
        /// <returns>The Dlc instance which has been associated with the meta information previously. Will
        /// return a null reference if there is no such instance.</returns>
        public override IDlc GetDlcCore(IDlcMetaInfo dlcMetaInfo)
        {
            if (!m_DlcCache.TryGetValue(dlcMetaInfo, out IList<ExtendedInternalDlcWeakReference> dlcs))
            {
                return null;
            }

            // Dead references at the front are dropped until a live one is found. The newest live
            // instance wins.
            while (dlcs.Count > 0)
            {
                // Take the first weak reference - it should be the most fitting.
                IDlc dlc = GetDlc(dlcs[0]);
                if (dlc != null)
                {
                    return dlc;
                }

                // the weak reference has not resolved - clean up silently
                dlcs.RemoveAt(0);
            }

            return null;
        }

        /// <summary>
        /// Retrieves instances for a specified meta information parameter.
        /// </summary>
        /// <param name="dlcMetaInfo">Meta Information which has been used to construct the dlc.</param>
        /// <returns>The Dlc instances which has been associated with the meta information previously.
        /// The returned enumeration will be empty, if there are no such dlc objects in the cache.</returns>
        public override IEnumerable<IDlc> GetDlcsCore(IDlcMetaInfo dlcMetaInfo)
        {
            // Get the list of IDlc weak references for ServiceId and interfaceIds from DlcMetaInfo
            if (!m_DlcCache.TryGetValue(dlcMetaInfo, out IList<ExtendedInternalDlcWeakReference> dlcList))
            {
                yield break;
            }

            // From the end, because the most fitting dlc is inserted at the beginning
            for (int i = dlcList.Count - 1; i >= 0; i--)
            {
                IDlc dlc = GetDlc(dlcList[i]);
                // Check if the IDlc weak reference is dead
                if (dlc == null)
                {
                    dlcList.RemoveAt(i);
                }
                else
                {
                    yield return dlc;
                }
            }
        }

        /// <summary>
        /// Retrieves all IDlcMetaInfo objects with this serviceId.
        /// </summary>
        /// <param name="serviceId">Service id the meta information has been registered with.</param>
        /// <returns>The DlcMetaInfos which have been associated with the serviceId previously. The
        /// returned enumeration will be empty if there are no such meta infos.</returns>
        public override IEnumerable<IDlcMetaInfo> FindDlcMetaInfosCore(string serviceId)
        {
            // The service id is matched by exact, case-sensitive string equality.
            foreach (IDlcMetaInfo dlcMetaInfo in m_DlcCache.Keys)
            {
                if (dlcMetaInfo.ServiceId == serviceId)
                {
                    yield return dlcMetaInfo;
                }
            }
        }

        /// <summary>
        /// Retrieves the meta information for a specified dlc. This operation is slow since a straightforward
        /// search over the whole cache needs to be implemented.
        /// </summary>
        /// <param name="dlc">The instance for which meta information will be retrieved.</param>
        /// <returns>Meta Information that has been used to construct the dlc. Might be a null reference, if either
        /// the dlc was not gained through the DLC manager or the meta information was already destroyed.</returns>
        public override IDlcMetaInfo FindDlcMetaInfoCore(IDlc dlc)
        {
            // Dead references are pruned along the way, so this lookup also changes the cache.
            foreach (KeyValuePair<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> pair in m_DlcCache)
            {
                IList<ExtendedInternalDlcWeakReference> dlcList = pair.Value;
                for (int i = 0; i < dlcList.Count;)
                {
                    IDlc currentDlc = GetDlc(dlcList[i]);
                    if (currentDlc == null)
                    {
                        dlcList.RemoveAt(i);
                        continue;
                    }
                    else
                    {
                        ++i;
                    }

                    if (currentDlc == dlc)
                    {
                        return pair.Key;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the given predetach value for a specified dlc. This operation is slow since a straightforward
        /// search over the whole cache needs to be implemented.
        /// </summary>
        /// <param name="dlc">The instance for which the predetach value will be retrieved.</param>
        /// <returns>Whether the dlc still has to be predetached. True if the dlc is not found in the cache.</returns>
        public override bool ShouldBePredetachedCore(IDlc dlc)
        {
            foreach (KeyValuePair<IDlcMetaInfo, IList<ExtendedInternalDlcWeakReference>> pair in m_DlcCache)
            {
                IList<ExtendedInternalDlcWeakReference> dlcList = pair.Value;
                for (int i = 0; i < dlcList.Count; )
                {
                    ExtendedInternalDlcWeakReference dlcRef = dlcList[i];
                    IDlc currentDlc = GetDlc(dlcRef);
                    if (currentDlc == null)
                    {
                        dlcList.RemoveAt(i);
                        continue;
                    }
                    else
                    {
                        ++i;
                    }

                    if (currentDlc == dlc)
                    {
                        return dlcRef.ShouldBePredetached;
                    }
                }
            }

            // An unknown or already collected component reports true, meaning it still needs a
            // predetach.
            return true;
        }

        public override void RemoveCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            // Get list of IDlc weak references for ServiceId and interfaceIds from DlcMetaInfo
            if (!m_DlcCache.TryGetValue(dlcMetaInfo, out IList<ExtendedInternalDlcWeakReference> dlcList))
            {
                return;
            }

            for (int i = 0; i < dlcList.Count;)
            {
                IDlc currentDlc = GetDlc(dlcList[i]);
                // Check if the IDlc weak reference is dead or if the remove the dlc
                if (currentDlc != null && currentDlc != dlc)
                {
                    ++i;
                }
                else
                {
                    dlcList.RemoveAt(i);
                    // stop if we have found the dlc to remove
                    if (currentDlc != null && currentDlc == dlc)
                    {
                        return;
                    }
                }
            }
        }

        public override void ClearCore()
        {
            // Each list is emptied first because callers may still hold references to the same
            // list objects.
            foreach (IList<ExtendedInternalDlcWeakReference> dlcs in m_DlcCache.Values)
            {
                dlcs.Clear();
            }

            m_DlcCache.Clear();
        }
        #endregion //overrides

        #region privates

        /// <summary>
        /// Resolves dlc weak reference.
        /// </summary>
        /// <param name="dlcWeakReference">Weak reference of dlc instance.</param>
        /// <returns>Resolved dlc instance, or null reference.</returns>
        private static IDlc GetDlc(ExtendedInternalDlcWeakReference dlcWeakReference)
        {
            return dlcWeakReference.DlcWeakReference.Target as IDlc;
        }
        #endregion //privates

        private class ExtendedInternalDlcWeakReference
        {
            public WeakReference DlcWeakReference { get; private set; }

            public bool ShouldBePredetached { get; private set; }

            public ExtendedInternalDlcWeakReference(IDlc dlc)
            {
                // A short weak reference, so the target reads null as soon as the object is
                // collected, without tracking resurrection.
                DlcWeakReference = new WeakReference(dlc, false);
                ShouldBePredetached = true;
            }

            public void SetPredetached()
            {
                ShouldBePredetached = false;
            }
        }
    }
}
