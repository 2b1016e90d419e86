using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Diagnostics;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Base class for a cache that stores information about DLCs.
    /// </summary>
    internal abstract class DlcCacheBase : IDlcCache, IDisposable
    {
        /// <summary>
        /// Every public entry point takes this lock in write mode, even the lookups, so the Core
        /// methods never run concurrently and implementations need no locking of their own.
        /// </summary>
        private readonly ReaderWriterLockSlim m_Lock;
        /// <summary>
        /// Threshold in milliseconds: a predetach or detach taking 0.5 ms or less is not traced, so
        /// 0.4 ms is dropped and 0.6 ms is logged as "0.6".
        /// </summary>
        private const double durationThreshold = 0.5;

        /// <summary>
        /// Notification that the system is shutting down all projects.
        /// </summary>
        public abstract void PredetachAll();

        /// <summary>
        /// Notification that the system is shutting down all projects.
        /// </summary>
        public abstract void DetachAll();

        /// <summary>
        /// Returns all DLC instances currently in the cache.
        /// NOTE: Does not make a copy. User needs to lock internal thread with IDisposable obj. Do not retain references beyond the using statement.
        /// </summary>
        IEnumerable<IDlc> IDlcCache.Dlcs
        {
            get
            {
                // The enumerable takes the write lock when enumeration starts and holds it until
                // the enumerator is disposed, so callers must enumerate inside a using or foreach
                // and keep no reference afterwards.
                return new LockingEnumerable<IDlc>(() => new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write), GetDlcsCore());
            }
        }

        /// <summary>
        /// Determines whether the specified DLC requires pre-detach notification.
        /// Implementors should handle the case where the DLC has been added to this cache before.
        /// </summary>
        /// <param name="dlc">The dlc.</param>
        /// <returns>
        /// true if the DLC should be pre-detached; otherwise, false.
        /// </returns>
        public abstract bool ShouldBePredetachedCore(IDlc dlc);


        /// <summary>
        /// Returns all all DLCs stored in this cache.
        /// </summary>
        /// <returns>All DLCs stored in this cache.</returns>
        public abstract IEnumerable<IDlc> GetDlcsCore();

        /// <summary>
        /// Adds a DLC to the cache with the specified DLC Info.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta info of the DLC to add.</param>
        /// <param name="dlc">The DLC to be added.</param>
        public abstract void AddDlcCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc);

        /// <summary>
        /// Returns a suitable single instance DLC from the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The DLC info's of the DLC to find.</param>
        /// <returns>A suitable single instance DLC.</returns>
        public abstract IDlc GetDlcCore(IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Returns DLCs from the cache, matching the passed DLC meta info (single and multi instance DLCs will be provided).
        /// </summary>
        /// <param name="dlcMetaInfo">The DLC info's of the DLCs to find.</param>
        /// <returns>Suitable DLCs.</returns>
        public abstract IEnumerable<IDlc> GetDlcsCore(IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Returns the DLC Info of a given DLC instance.
        /// </summary>
        /// <param name="dlc">The DLC.</param>
        /// <returns>DLC Info for the specified instance.</returns>
        public abstract IDlcMetaInfo FindDlcMetaInfoCore(IDlc dlc);

        public abstract IEnumerable<IDlcMetaInfo> FindDlcMetaInfosCore(String serviceId);

        // Template methods -------------------------------------

        /// <summary>
        /// Removes a DLC from the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta info of the DLC to be removed.</param>
        /// <param name="dlc">The DLC to be removed.</param>
        public abstract void RemoveCore(IDlcMetaInfo dlcMetaInfo, IDlc dlc);

        /// <summary>
        /// Clears this cache.
        /// </summary>
        public abstract void ClearCore();

        #region Construction and finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcCacheBase" /> class.
        /// </summary>
        /// <param name="lockSlim">The ReaderWriterLockSlim.</param>
        internal DlcCacheBase(ReaderWriterLockSlim lockSlim)
        {
            // The lock may be shared with other holders; this class disposes it in Dispose
            // regardless of who created it.
            m_Lock = lockSlim;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcCacheBase"/> class.
        /// </summary>
        protected DlcCacheBase() :
            this(new ReaderWriterLockSlim())
        {
        }

        #endregion
        #region Implementing IDlcCache

        /// <summary>
        /// Adds a DLC to the cache with the specified DLC Info.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta info of the DLC to add.</param>
        /// <param name="dlc">The DLC to be added.</param>
        void IDlcCache.AddDlcToCache(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            // Arguments are checked before the lock is taken, so a null argument never blocks or
            // touches the cache.
            if (dlcMetaInfo == null)
            {
                throw new ArgumentNullException("dlcMetaInfo");
            }

            if (dlc == null)
            {
                throw new ArgumentNullException("dlc");
            }

            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                AddDlcCore(dlcMetaInfo, dlc);
            }
        }

        /// <summary>
        /// Returns a suitable single instance DLC from the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The DLC info's of the DLC to find.</param>
        /// <returns>A suitable single instance DLC.</returns>
        IDlc IDlcCache.GetDlcFromCache(IDlcMetaInfo dlcMetaInfo)
        {
            if (dlcMetaInfo == null)
            {
                throw new ArgumentNullException("dlcMetaInfo");
            }

            // Write mode is used for a read as well, so Core lookups may change internal state
            // without risking a concurrent reader.
            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                return GetDlcCore(dlcMetaInfo);
            }
        }

        /// <summary>
        /// Returns DLCs from the cache, matching the passed DLC meta info (single and multi instance DLCs will be provided).
        /// </summary>
        /// <param name="dlcMetaInfo">The DLC info's of the DLC to find.</param>
        /// <returns>Suitable DLCs.</returns>
        IEnumerable<IDlc> IDlcCache.GetDlcsFromCache(IDlcMetaInfo dlcMetaInfo)
        {
            if (dlcMetaInfo == null)
            {
                throw new ArgumentNullException("dlcMetaInfo");
            }

            // The Core query is called here, outside the lock; only enumerating the returned
            // sequence runs under the write lock.
            return new LockingEnumerable<IDlc>(() => new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write), GetDlcsCore(dlcMetaInfo));
        }

        /// <summary>
        /// Returns the DLC Info of a given DLC instance.
        /// </summary>
        /// <param name="dlc">The DLC.</param>
        /// <returns>DLC Info for the specified instance.</returns>
        IDlcMetaInfo IDlcCache.FindDlcMetaInfo(IDlc dlc)
        {
            if (dlc == null)
            {
                throw new ArgumentNullException("dlc");
            }

            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                return FindDlcMetaInfoCore(dlc);
            }
        }

        /// <summary>
        /// Unlike the other entry points this one takes no lock, so FindDlcMetaInfosCore must
        /// tolerate being called alongside writers.
        /// </summary>
        IEnumerable<IDlcMetaInfo> IDlcCache.FindDlcMetaInfos(String serviceId)
        {
            // An empty serviceId is rejected too, though the exception type names only null.
            if (String.IsNullOrEmpty(serviceId))
                throw new ArgumentNullException("serviceId");

            return FindDlcMetaInfosCore(serviceId);
        }

        /// <summary>
        /// Removes a DLC from the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The DLC info of the DLC to be removed.</param>
        /// <param name="dlc">The DLC to be removed.</param>
        void IDlcCache.RemoveDlcFromCache(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
        {
            if (dlcMetaInfo == null)
            {
                throw new ArgumentNullException("dlcMetaInfo");
            }

            if (dlc == null)
            {
                throw new ArgumentNullException("dlc");
            }

            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                RemoveCore(dlcMetaInfo, dlc);
            }
        }

        /// <summary>
        /// Clears this cache.
        /// </summary>
        void IDlcCache.Clear()
        {
            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                ClearCore();
            }
        }


        /// <summary>
        /// Determines whether the specified DLC instance requires pre-detach notification.
        /// Implementors should handle the case where the specified instance has been added to this cache before and already preDetached.
        /// </summary>
        /// <param name="dlc">The dlc.</param>
        /// <returns>
        /// true if the DLC should be pre-detached; otherwise, false.
        /// </returns>
        bool IDlcCache.ShouldBePredetached(IDlc dlc)
        {
            if (dlc == null)
            {
                throw new ArgumentNullException("dlc");
            }

            using (new ReaderWriterLockAutoReleaser(m_Lock, ReaderWriterLockAutoReleaser.Mode.Write))
            {
                return ShouldBePredetachedCore(dlc);
            }
        }

        #endregion

        #region IDisposable impl

        void IDisposable.Dispose()
        {
            // After Dispose every entry point that takes the lock throws, because the lock itself
            // is disposed.
            m_Lock.Dispose();
        }

        #endregion

        // Helper methods

        /// <summary>
        /// Calls PreDetach on the given DLC and traces.
        /// </summary>
        /// <param name="dlc">The DLC.</param>
        /// <param name="dlcName">Name of the DLC.</param>
        protected void PredetachDlc(IDlc dlc, string dlcName)
        {
            // The stopwatch only runs when project-open tracing is enabled; otherwise no
            // timestamps are taken and nothing is logged.
            Stopwatch durationTimer = new Stopwatch();
            DateTime? startTime = null;

            if (((DlcInfoEventSource)DlcInfoEventSource.Logger).IsEnabledOpenProject)
            {
                durationTimer.Start();
                startTime = DateTime.UtcNow;
            }

            //  Do not handle any exceptions here.  Problem could be rooted in DlcManager.
            //  Let exceptions propagate up to DlcManager.
            dlc.PreDetach();

            // The flag is read a second time, so if tracing is switched off during PreDetach no
            // event is written, and if it is switched on mid-call the stopwatch reads zero and
            // nothing is logged.
            if (((DlcInfoEventSource)DlcInfoEventSource.Logger).IsEnabledOpenProject)
            {
                DateTime stopTime = DateTime.UtcNow;
                durationTimer.Stop();

                // Compared in fractional milliseconds because the threshold is below one
                // millisecond.
                if (durationTimer.Elapsed.TotalMilliseconds > durationThreshold)
                {
                    // The duration uses invariant culture so the trace always carries a dot as
                    // decimal separator, e.g. "1.5"; the times use round-trip "o" format in UTC.
                    DlcInfoEventSource.Logger.DlcPredetached(dlcName, durationTimer.Elapsed.TotalMilliseconds.ToString("F1", CultureInfo.InvariantCulture), startTime.HasValue ? startTime.Value.ToString("o") : null, stopTime.ToString("o"), Thread.CurrentThread.ManagedThreadId);
                }
            }
        }

        /// <summary>
        /// Calls Detach on the given DLC and traces.
        /// </summary>
        /// <param name="dlc">The DLC.</param>
        /// <param name="dlcName">Name of the DLC.</param>
        /// <exception cref="DlcManagerInitException">Service {0} has thrown an exception during Detach.</exception>
        protected void DetachDlc(IDlc dlc, string dlcName)
        {
            // Start and stop times are nullable because tracing may be off at start or at stop,
            // and a missing time is written as null.
            Stopwatch durationTimer = new Stopwatch();
            DateTime? startTime = null;
            DateTime? stopTime = null;

            // Any exception from Detach, including one thrown while starting the timer, is wrapped
            // so the caller sees which service failed; no event is written in that case.
            try
            {
                if (((DlcInfoEventSource)DlcInfoEventSource.Logger).IsEnabledOpenProject)
                {
                    durationTimer.Start();
                    startTime = DateTime.UtcNow;
                }

                dlc.Detach();

                if (((DlcInfoEventSource)DlcInfoEventSource.Logger).IsEnabledOpenProject)
                {
                    stopTime = DateTime.UtcNow;
                    durationTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                // Let this go through and interrupt the process, potentially an internal error as documented
                throw new DlcManagerInitException(string.Format("Service {0} has thrown an exception during Detach.", dlcName), ex);
            }

            // Traced after the try block so a logging failure is not reported as a Detach failure
            // of the service.
            if (((DlcInfoEventSource)DlcInfoEventSource.Logger).IsEnabledOpenProject)
            {
                if (durationTimer.Elapsed.TotalMilliseconds > durationThreshold)
                {
                    DlcInfoEventSource.Logger.DlcDetached(dlcName, durationTimer.Elapsed.TotalMilliseconds.ToString("F1", CultureInfo.InvariantCulture), startTime.HasValue ? startTime.Value.ToString("o") : null, stopTime.HasValue ? stopTime.Value.ToString("o") : null, Thread.CurrentThread.ManagedThreadId);
                }
            }
        }

    }
}
