/*
 * Cache of sorted DLC meta-info sets keyed by DlcMetaInfoCacheKey: the add call takes a key, a
 * source list and its sorted set, and the get call returns a sorted set for a key.
 */
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [Private]
    interface ISortedDlcMetaInfo
    {
        void AddSortedDlcMetaInfo(DlcMetaInfoCacheKey dlcMetaInfoCacheKey, IEnumerable<IDlcMetaInfo> dlcMetaInfoList, SortedSet<IDlcMetaInfo> sortedSetList);
        SortedSet<IDlcMetaInfo> GetSortedDlcMetaInfo(DlcMetaInfoCacheKey dlcMetaInfoCacheKey);
    }
}
