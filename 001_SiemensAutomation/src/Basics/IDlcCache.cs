using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface to cache all the loaded DLCs in a <see cref="IWorkingContext"/>.
    /// </summary>
    internal interface IDlcCache : IDisposable
    {
        /// <summary>
        /// Gets all the loaded DLCs in the cache.
        /// </summary>
        IEnumerable<IDlc> Dlcs
        {
            // Only DLCs held in this cache are listed here, unlike GetDlcsFromCache and
            // FindDlcMetaInfos, which also match DLCs outside the cache.
            get;
        }

        /// <summary>
        /// The <see cref="IDlcManager"/> calls this method on all cached DLCs to remove all cross references between services.
        /// </summary>
        void PredetachAll();

        /// <summary>
        /// The <see cref="IDlcManager"/> calls this method on all cached DLCs to totally deactivate the DLC and mark it as unloaded.
        /// </summary>
        void DetachAll();

        /// <summary>
        /// Adds the specified DLC to the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta info of the added DLC.</param>
        /// <param name="dlc">The DLC to add.</param>
        void AddDlcToCache(IDlcMetaInfo dlcMetaInfo, IDlc dlc);

        /// <summary>
        /// Gets an existing DLC from the cache.
        /// <code>null</code> is returned, if there is no valid item for this key.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta info of the required DLC.</param>
        /// <returns>Returns the required DLC from the cache.</returns>
        IDlc GetDlcFromCache(IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Gets all maches for a given key. If there is no valid item for this key,
        /// <code>null</code> is returned. This method returns all <see cref="IDlc"/>s matching the given meta information,
        /// even those that are not in the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta data that define the search of specific cache items.</param>
        /// <returns>Returns all <see cref="IDlc"/>s from the cache matching the given meta data.</returns>
        IEnumerable<IDlc> GetDlcsFromCache(IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Gets the <see cref="IDlcMetaInfo"/> for a given <see cref="IDlc"/>, if existing.
        /// <code>null</code> is returned, if there is no valid item.
        /// </summary>
        /// <param name="dlc">The dlc to serach for.</param>
        /// <returns>Returns the meta info of the given <see cref="IDlc"/>.</returns>
        IDlcMetaInfo FindDlcMetaInfo(IDlc dlc);

        /// <summary>
        /// Searches for all <see cref="IDlcMetaInfo"/>s for a given service id. 
        /// <code>null</code> is returned, if there is no valid item.
        /// This method finds all <see cref="IDlc"/>s matching the given identifier, even if they are not in the cache.
        /// </summary>
        /// <param name="serviceId">The service id to serach for.</param>
        /// <returns>Returns the meta info of the given service id.</returns>
        IEnumerable<IDlcMetaInfo> FindDlcMetaInfos(string serviceId);

        /// <summary>
        /// Removes a meta information from the cache.
        /// </summary>
        /// <param name="dlcMetaInfo">The meta data for the <see cref="IDlc"/> that is to be removed.</param>
        /// <param name="dlc">The dlc to remove.</param>
        void RemoveDlcFromCache(IDlcMetaInfo dlcMetaInfo, IDlc dlc);

        /// <summary>
        /// Clears the whole cache.
        /// </summary>
        void Clear();

        /// <summary>
        /// Checks, if a given <see cref="IDlc"/> should already be predetach()ed.
        /// </summary>
        /// <param name="dlc">The dlc which is to be checked.</param>
        /// <returns>True, if the dlc should be predetached, false otherwise.</returns>
        bool ShouldBePredetached(IDlc dlc);
    }
}
