using Siemens.Automation.ObjectFrame;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Comparison support for sorting of collections. The interface inherits from IComparer, so when another attribute,
    /// provided in collection setting, is specified as string, comparer, if not found, will look up as HmiPropertyAccess.
    /// </summary>
    public interface ICoreObjectComparer : IComparer<ICoreObjectComparable>
    {
        /// <summary>
        /// Method is responsible to hold the ICoreObjectComparisonSupport out of other behaviours
        /// </summary>
        /// <param name="originalObject">
        /// Which is core object
        /// </param>
        /// <param name="originalIndex">
        /// Index of the object before the value list gets sorted. Supports negative indexing for special control
        /// of deleted objects while using the comparison object
        /// </param>
        /// <returns>
        /// Implemented core wrapper object. Stateless and therefore no need for caching.
        /// </returns>
        ICoreObjectComparable GetComparable(ICoreObject originalObject, int originalIndex);

        /// <summary>
        /// Sort direction; false sorts in descending order.
        /// </summary>
        bool Ascending { get; set; }

        /// <summary>
        /// Allows the implementor to provide a user friendly representation of the sorted mapping between
        /// the original index and the new index.
        /// </summary>
        /// <returns>An IList containing the old indices in the new order (basing the new index on the order in the list).</returns>
        IList<int> GetPreparedIndexMap();

        /// <summary>
        /// Used to supply a user friendly representation of the sorted mapping between the original index
        /// and the new index. Not every implementor supports this, which is indicated by the
        /// SupportsPreparedIndexMap property.
        /// </summary>
        void SetPreparedIndexMap(IList<int> value);

        /// <summary>
        /// Indicates whether get or setting a prepared index map is supported by the implementor.
        /// </summary>
        bool SupportsPreparedIndexMap { get; }
    }
}
