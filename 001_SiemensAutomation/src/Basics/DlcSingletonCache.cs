/*
 * Keeps at most one DLC instance per meta info and runs the predetach and detach passes over them.
 * A private DlcDictionary holds a forward map from meta info to an entry with a predetach flag,
 * plus a reverse map from DLC to meta info, and updates both together. Enumerations sort a fresh
 * copy of the forward map with DlcMetaInfoComparer: one order for predetach, and the reverse order
 * for detach and listing. Because each pass walks a copy, the cache can change while that copy is
 * being walked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Siemens.Automation.Basics
{
    internal class DlcSingletonCache : DlcCacheBase
    {
        /// <summary>
        /// The actual cache to store the DLCs.
        /// </summary>
        private readonly DlcDictionary m_DlcCache = new DlcDictionary();

        public DlcSingletonCache()
        {
            m_DlcCache = new DlcDictionary();
        }

        internal DlcSingletonCache(ReaderWriterLockSlim lockSlim): base(lockSlim)
        {
        }

        /// <summary>
        /// Each pass predetaches every entry still flagged and clears its flag. Any work in a pass
        /// sets doNext to false and forces another pass, so entries added while predetaching, which
        /// are not in that pass's copy, are handled later. The loop ends after a pass that finds
        /// nothing flagged, and a failure is rethrown as DlcManagerInitException naming the entry.
        /// </summary>
        public override void PredetachAll()
        {
            bool doNext;

            do
            {
                doNext = true;
                foreach (var item in m_DlcCache.Items)
                {
                    var extendedDlc = item.Value;
                    if (!extendedDlc.ShouldBePredetached)
                        continue;

                    try
                    {
                        doNext = false;
                        PredetachDlc(extendedDlc.Dlc, item.Key.ServiceId);
                        extendedDlc.SetPredetached();
                    }
                    catch (Exception e)
                    {
                        throw new DlcManagerInitException($"Dlc {item.Key} has thrown an exception during PreDetach.", e);
                    }
                }
            } while (!doNext);
        }

        public override void DetachAll()
        {
            // Walks a sorted copy, so removing each entry right after detaching it does not break
            // the enumeration.
            foreach (var item in m_DlcCache.ReversedItems)
            {
                DetachDlc(item.Value.Dlc, item.Key.ServiceId);
                m_DlcCache.Remove(item.Key, item.Value.Dlc);
            }
        }

        /// <summary>
        /// An IEnumerable of all cached <see cref="IDlc"/>s
        /// </summary>
        public override IEnumerable<IDlc> GetDlcsCore()
        {
            // ReversedItems is read at call time, so the lazy Select runs over a copy taken then,
            // not over later changes.
            return m_DlcCache.ReversedItems.Select(extendedDlcItem => extendedDlcItem.Value.Dlc);
        }

        public override void AddDlcCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            // Error if already contained
            if (m_DlcCache.Contains(dlcMetaInfo))
                throw new DlcManagerException($"Singleton Dlc {dlcMetaInfo} already contained in Dlc cache.");

            m_DlcCache.Add(dlcMetaInfo, dlc);
        }

        public override IDlc GetDlcCore(IDlcMetaInfo dlcMetaInfo)
        {
            // Delivers null if not found
            if (!m_DlcCache.TryGetDlc(dlcMetaInfo, out var foundDlc))
                return null;
            return foundDlc.Dlc;
        }

        public override IEnumerable<IDlc> GetDlcsCore(IDlcMetaInfo dlcMetaInfo)
        {
            // Return empty list if not found
            if (!m_DlcCache.TryGetDlc(dlcMetaInfo, out var foundDlc))
                return new IDlc[0];
            return new[] { foundDlc.Dlc };
        }

        public override IEnumerable<IDlcMetaInfo> FindDlcMetaInfosCore(string serviceId)
        {
            return from dlcMeta in m_DlcCache.DlcMetaInfos where dlcMeta.ServiceId == serviceId select dlcMeta;
        }

        public override IDlcMetaInfo FindDlcMetaInfoCore(IDlc dlc)
        {
            return m_DlcCache.GetMetaInfo(dlc);
        }

        /// <summary>
        /// Predetach state is kept per entry in ExtendedInternalDlc instead, and this override
        /// throws on every call.
        /// </summary>
        public override bool ShouldBePredetachedCore(IDlc dlc)
        {
            throw new NotSupportedException();
        }

        public override void RemoveCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            // Removal requires the stored DLC to be the same instance, since == on the interface
            // compares references. A different DLC under the same meta info is left in place.
            if (m_DlcCache.TryGetDlc(dlcMetaInfo, out var internalDlc) && internalDlc.Dlc == dlc)
            {
                m_DlcCache.Remove(dlcMetaInfo, dlc);
            }
        }

        public override void ClearCore()
        {
            m_DlcCache.Clear();
        }

        #region Internal Helper Classes
        /// <summary>
        /// Two dictionaries are kept in step. Add throws ArgumentException when the meta info or
        /// the DLC is already a key, and Remove and Clear act on both maps.
        /// </summary>
        private class DlcDictionary
        {
            private readonly Dictionary<IDlcMetaInfo, ExtendedInternalDlc> m_DlcCache =
                new Dictionary<IDlcMetaInfo, ExtendedInternalDlc>();
            private readonly Dictionary<IDlc,IDlcMetaInfo> m_DlcReverseCache =
                new Dictionary<IDlc, IDlcMetaInfo>();

            public IEnumerable<IDlcMetaInfo> DlcMetaInfos => m_DlcCache.Keys;

            public bool Contains(IDlcMetaInfo metaInfo)
            {
                return m_DlcCache.ContainsKey(metaInfo);
            }

            public void Add(IDlcMetaInfo metaInfo, IDlc dlc)
            {
                m_DlcCache.Add(metaInfo, new ExtendedInternalDlc(dlc));
                m_DlcReverseCache.Add(dlc,metaInfo);
            }

            public void Remove(IDlcMetaInfo metaInfo, IDlc dlc)
            {
                m_DlcCache.Remove(metaInfo);
                m_DlcReverseCache.Remove(dlc);
            }

            public void Clear()
            {
                m_DlcCache.Clear();
                m_DlcReverseCache.Clear();
            }

            public bool TryGetDlc(IDlcMetaInfo metaInfo, out ExtendedInternalDlc dlc)
            {
                return m_DlcCache.TryGetValue(metaInfo, out dlc);
            }

            /// <summary>
            /// Returns null when the DLC is not cached, since TryGetValue leaves the out value at
            /// its default.
            /// </summary>
            public IDlcMetaInfo GetMetaInfo(IDlc dlc)
            {
                IDlcMetaInfo metaInfo;
                m_DlcReverseCache.TryGetValue(dlc, out metaInfo);
                return metaInfo;
            }

            public IEnumerable<KeyValuePair<IDlcMetaInfo, ExtendedInternalDlc>> Items
            {
                // Builds a new SortedList on each read, so callers get a snapshot ordered by
                // DlcMetaInfoComparer.Comparer; ReversedItems uses the reverse comparer.
                get { return new SortedList<IDlcMetaInfo, ExtendedInternalDlc>(m_DlcCache, DlcMetaInfoComparer.Comparer); }
            }

            public IEnumerable<KeyValuePair<IDlcMetaInfo, ExtendedInternalDlc>> ReversedItems
            {
                get { return new SortedList<IDlcMetaInfo, ExtendedInternalDlc>(m_DlcCache, DlcMetaInfoComparer.ReverseComparer); }
            }

            public int Count => m_DlcCache.Count;
        }

        /// <summary>
        /// New entries start flagged for predetach. SetPredetached clears the flag once, and
        /// nothing sets it back.
        /// </summary>
        private class ExtendedInternalDlc
        {
            public IDlc Dlc { get; private set; }
            public bool ShouldBePredetached { get; private set; }

            public ExtendedInternalDlc(IDlc dlc)
            {
                Dlc = dlc;
                ShouldBePredetached = true;
            }

            public void SetPredetached()
            {
                ShouldBePredetached = false;
            }
        }
        #endregion
    }
}
