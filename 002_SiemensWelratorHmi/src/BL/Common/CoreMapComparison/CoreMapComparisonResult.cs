/*
 * Holds the outcome of comparing two core maps: a dictionary from slash-joined paths to the values
 * they had before the change, plus lists of added, removed and modified record references and the
 * name of the identity field. Both constructors replace null inputs with empty collections, so the
 * properties never return null. HasChanges reads these collections, and Append merges two results
 * into a new one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Hmi.BL.Common.CoreMapComparison
{
    public class CoreMapComparisonResult<IDT> : ICoreMapComparisonResult<IDT>
    {
        #region Private Field
        private readonly string s_NameOfIdentityField;
        /// <summary>
        /// Keys are the display paths built by CoreMapComparer, for example "$/Items/[2]", and each
        /// value is what that path held before the change.
        /// </summary>
        private readonly Dictionary<string, object> s_OldValues;
        private readonly IReadOnlyList<VirtualRef<IDT>> s_RemovedRecordIds;
        private readonly IReadOnlyList<VirtualRef<IDT>> s_AddedRecordIds;
        private readonly IReadOnlyList<VirtualRef<IDT>> s_ModifiedRecordIds;

        #endregion

        #region Constructors
        public CoreMapComparisonResult(Dictionary<string, object> oldValueDictionary, IReadOnlyList<VirtualRef<IDT>> addedRecordIds, IReadOnlyList<VirtualRef<IDT>> removedRecordIds, IReadOnlyList<VirtualRef<IDT>> modifiedRecordIds, string nameOfIdentityField = "Id")
        {
            s_OldValues = oldValueDictionary ?? new Dictionary<string, object>();
            s_AddedRecordIds = addedRecordIds ?? new List<VirtualRef<IDT>>();
            s_RemovedRecordIds = removedRecordIds ?? new List<VirtualRef<IDT>>();
            s_ModifiedRecordIds = modifiedRecordIds ?? new List<VirtualRef<IDT>>();
            s_NameOfIdentityField = nameOfIdentityField;
        }

        /// <summary>
        /// Used when only modified records are known; the added and removed lists start empty.
        /// </summary>
        public CoreMapComparisonResult(Dictionary<string, object> oldValueDictionary, IReadOnlyList<VirtualRef<IDT>> modifiedRecordIds, string nameOfIdentityField = "Id")
        {
            s_OldValues = oldValueDictionary ?? new Dictionary<string, object>();
            s_ModifiedRecordIds = modifiedRecordIds ?? new List<VirtualRef<IDT>>();
            s_NameOfIdentityField = nameOfIdentityField;
            s_AddedRecordIds = new List<VirtualRef<IDT>>();
            s_RemovedRecordIds = new List<VirtualRef<IDT>>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the field that identifies a record.
        /// </summary>
        public string NameOfIdentityField
        {
            get { return s_NameOfIdentityField; }
        }

        /// <summary>
        /// Gets the value of a property before it was changed.
        /// </summary>
        public Dictionary<string, object> OldValues
        {
            get { return s_OldValues; }
        }

        /// <summary>
        /// Gets the a list of record views that were removed.
        /// </summary>
        public IReadOnlyList<VirtualRef<IDT>> RemovedRecordIds
        {
            get { return s_RemovedRecordIds; }
        }

        /// <summary>
        /// Gets the a list of record views that were added.
        /// </summary>
        public IReadOnlyList<VirtualRef<IDT>> AddedRecordIds
        {
            get { return s_AddedRecordIds; }
        }

        /// <summary>
        /// Gets a list of all modified records.
        /// </summary>
        public IReadOnlyList<VirtualRef<IDT>> ModifiedRecordIds
        {
            get { return s_ModifiedRecordIds; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true if anything has changed.
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Modified record ids are not considered, so a result holding only ModifiedRecordIds
            // reports no changes. The null checks never trigger for instances built by these
            // constructors, since both replace null with empty collections.
            return ((OldValues != null && OldValues.Count > 0) || (AddedRecordIds != null && AddedRecordIds.Count > 0) || (RemovedRecordIds != null && RemovedRecordIds.Count > 0));
        }

        /// <summary>
        /// Appends a CoreMapComparisonResult to the end of this instance.
        /// </summary>
        /// <param name="anotherCoreMapComparisonResult">The CoreMapComparisonResult object to append to this instance.</param>
        public ICoreMapComparisonResult<IDT> Append(ICoreMapComparisonResult<IDT> anotherCoreMapComparisonResult)
        {
            // This is this instance's own dictionary, not a copy: keys missing here are added to
            // it in place, and the returned result shares it. Where both results hold a path, the
            // value already here is kept; for example {"$/a": 1} appended with {"$/a": 2, "$/b":
            // 3} gives {"$/a": 1, "$/b": 3}.
            var combinedOldValues = s_OldValues;
            foreach (var oldValPair in anotherCoreMapComparisonResult.OldValues)
            {
                if (!combinedOldValues.ContainsKey(oldValPair.Key))
                {
                    combinedOldValues.Add(oldValPair.Key, oldValPair.Value);
                }
            }

            // The record lists are copied, so this instance's lists stay unchanged; the other
            // result's entries follow these, and Distinct drops repeats by VirtualRef equality,
            // keeping first occurrences in order.
            var combinedAddedRecordIds = s_AddedRecordIds.ToList();
            var combinedRemovedRecordIds = s_RemovedRecordIds.ToList();
            var combinedModifiedRecordIds = s_ModifiedRecordIds.ToList();
            combinedAddedRecordIds.AddRange(anotherCoreMapComparisonResult.AddedRecordIds);
            combinedRemovedRecordIds.AddRange(anotherCoreMapComparisonResult.RemovedRecordIds);
            combinedModifiedRecordIds.AddRange(anotherCoreMapComparisonResult.ModifiedRecordIds);

            // No identity field name is passed, so the returned result carries the constructor
            // default "Id".
            return new CoreMapComparisonResult<IDT>(combinedOldValues, combinedAddedRecordIds.Distinct().ToList(), combinedRemovedRecordIds.Distinct().ToList(), combinedModifiedRecordIds.Distinct().ToList());
        }

        #endregion
    }
}
