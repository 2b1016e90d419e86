using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Hmi.BL.Common.CoreMapComparison
{
    /// <summary>
    /// Compares two nested trees of dictionaries and lists, recording each changed value under a
    /// "/"-joined path rooted at "$", plus the ids of records added, removed or modified under the
    /// observed list paths. One instance keeps per-call state in fields, so calls to Compare must
    /// not overlap.
    /// </summary>
    public class CoreMapComparer<IDT> : ICoreMapComparer<IDT>
    {
        #region Private Fields

        private readonly string s_UniqueIdentifierFieldName;
        private readonly IList<string> s_RecordRootsToObserve;

        private bool m_idCouplingEnabled;
        private bool m_skipNodesOnChildCountMismatch;
        private Dictionary<string, object> m_changes;
        private List<VirtualRef<IDT>> m_addedRecordIds;
        private List<VirtualRef<IDT>> m_removedRecordIds;
        private List<VirtualRef<IDT>> m_modifiedRecordIds;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the CoreMapComparer class.
        /// </summary>
        /// <param name="uniqueFieldName">The name of the index field.</param>
        public CoreMapComparer(string uniqueFieldName = null)
        {
            this.s_UniqueIdentifierFieldName = uniqueFieldName;
            this.m_idCouplingEnabled = false;
        }

        /// <summary>
        /// Constructs a CoreMapComparer object and allows specifying the name of the Id column and a list of record paths that need to be tracked.
        /// </summary>
        /// <param name="uniqueFieldName">The id column name.</param>
        /// <param name="recordRootsToObserve">List of core map object paths to observe record changes.</param>
        public CoreMapComparer(string uniqueFieldName, string[] recordRootsToObserve)
        {
            // Id coupling is switched on by this constructor, so records could not be matched
            // without an id field name.
            if (string.IsNullOrEmpty(uniqueFieldName))
            {
                throw new ArgumentException("The Id field name cannot be null or empty if recordRootsToObserve array is specified.", "uniqueFieldName");
            }

            this.s_UniqueIdentifierFieldName = uniqueFieldName;
            // A null recordRootsToObserve throws here.
            this.s_RecordRootsToObserve = recordRootsToObserve.ToList();
            this.m_idCouplingEnabled = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether Id-based record coupling should be enabled.
        /// <remarks>Id-based record coupling is enabled automatically if recordRootsToObserve array and the unique identifier field name are specified through the constructor.</remarks>
        /// </summary>
        public bool IsIdBasedCouplingEnabled
        {
            get { return this.m_idCouplingEnabled; }
            set { this.m_idCouplingEnabled = value; }
        }

        public IList<string> RecordRootsToObserve
        {
            get { return s_RecordRootsToObserve; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares two core maps and returns the difference detailed in a CoreMapComparisonResult object.
        /// </summary>
        /// <param name="oldCoreMap">The original core map object.</param>
        /// <param name="newCoreMap">The final core map object.</param>
        /// <param name="skipNodesOnChildCountMismatch">If true, the search for differences will no longer observe the children of a node whose child counts mismatch. Otherwise, all children should be observed.</param>
        /// <returns>A CoreMapComparisonResult object that contains the list of changes and paths of the recordset rows that were added or removed.</returns>
        public ICoreMapComparisonResult<IDT> Compare(IDictionary oldCoreMap, IDictionary newCoreMap, bool skipNodesOnChildCountMismatch = false)
        {
            // All result lists are recreated on each call, so results from a previous Compare are
            // not touched.
            m_skipNodesOnChildCountMismatch = skipNodesOnChildCountMismatch;
            m_changes = new Dictionary<string, object>();
            m_addedRecordIds = new List<VirtualRef<IDT>>();
            m_removedRecordIds = new List<VirtualRef<IDT>>();
            m_modifiedRecordIds = new List<VirtualRef<IDT>>();
            var pathSegments = new Stack<string>();

            // Every recorded path starts with "$", e.g. "$/Screens/[@Id=7]/Name", and observed
            // roots must be written the same way.
            pathSegments.Push("$");

            // If either map is null, the result is empty rather than reporting the whole tree as
            // added or removed.
            if (oldCoreMap != null && newCoreMap != null)
                SearchForDifferencesRecursive(oldCoreMap, newCoreMap, pathSegments);
         
            // The lists are handed over as they are, and the next Compare replaces the fields
            // instead of clearing them.
            return new CoreMapComparisonResult<IDT>(m_changes, m_addedRecordIds, m_removedRecordIds, m_modifiedRecordIds, s_UniqueIdentifierFieldName);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Searches the given tree node for differences recursively.
        /// </summary>
        /// <param name="oldTreeNode">The original tree node.</param>
        /// <param name="newTreeNode">The final tree node.</param>
        /// <param name="pathSegments">The stack used to keep track of the name of the property currently being evaluated.</param>
        /// <returns>True if the given tree node contains any differences. False, otherwise.</returns>
        private bool SearchForDifferencesRecursive(ICollection oldTreeNode, ICollection newTreeNode, Stack<string> pathSegments)
        {
            if (oldTreeNode == null && newTreeNode == null)
            {
                return false;
            }
            // A count mismatch is recorded under the node's own path with the old count, e.g.
            // "#count:3", or "#count:" when the old node is null.
            var countMismatch = false;
            if (oldTreeNode?.Count != newTreeNode?.Count)
            {
                CollectChanges(pathSegments, $"#count:{oldTreeNode?.Count}");
                countMismatch = true;
                // When one side is null there is nothing to descend into. Otherwise the children
                // are still compared unless skipping was requested.
                if (m_skipNodesOnChildCountMismatch || oldTreeNode == null || newTreeNode == null)
                {
                    return true;
                }
            }

            var oldCoreMap = oldTreeNode as IDictionary;
            var newCoreMap = newTreeNode as IDictionary;
            // Dictionaries are checked before lists. A pair of one dictionary and one list falls
            // through to both tests and reports no difference beyond a count mismatch.
            if ((oldCoreMap != null || oldTreeNode == null) && (newCoreMap != null || newTreeNode == null))
            {
                return SearchForDifferences(oldCoreMap, newCoreMap, pathSegments) | countMismatch;
            }

            var oldCoreMapList = oldTreeNode as IList;
            var newCoreMapList = newTreeNode as IList;
            if ((oldCoreMapList != null || oldTreeNode == null) && (newCoreMapList != null || newTreeNode == null))
            {
                return SearchForDifferences(oldCoreMapList, newCoreMapList, pathSegments) | countMismatch;
            }
            return countMismatch;
        }

        /// <summary>
        /// Searches the given core map tree for differences.
        /// </summary>
        /// <param name="oldCoreMap">The original core map dictionary.</param>
        /// <param name="newCoreMap">The final core map dictionary.</param>
        /// <param name="pathSegments">The stack used to keep track of the name of the property currently being evaluated.</param>
        /// <returns>True if the given tree node contains any differences. False, otherwise.</returns>
        private bool SearchForDifferences(IDictionary oldCoreMap, IDictionary newCoreMap, Stack<string> pathSegments)
        {
            var hasDifferences = false;
            // Keys must be strings, or the cast throws.
            var propertyNameList = GetDistinctUnion(oldCoreMap.Keys.Cast<string>(), newCoreMap.Keys.Cast<string>());
            foreach (var propertyName in propertyNameList)
            {
                // Keep track of the name of the property being evaluated.
                pathSegments.Push(propertyName);

                if (oldCoreMap.Contains(propertyName) && newCoreMap.Contains(propertyName))
                {
                    var oldPropertyValue = oldCoreMap[propertyName] as ICollection;
                    var newPropertyValue = newCoreMap[propertyName] as ICollection;
                    // Reference inequality is only a quick pre-check. Equals decides, so boxed
                    // equal values such as two 5s are not reported.
                    if (oldPropertyValue == null && newPropertyValue == null &&
                        oldCoreMap[propertyName] != newCoreMap[propertyName])
                    {
                        // An old null against a non-null new value counts as a change because the
                        // null-conditional yields false.
                        if ((!(oldCoreMap[propertyName]?.Equals(newCoreMap[propertyName]) ?? false)))
                        {
                            // This property was modified, collect the property path and the old property value.
                            CollectChanges(pathSegments, oldCoreMap[propertyName]);
                            hasDifferences = true;
                            pathSegments.Pop();
                            continue;
                        }
                    }
                    // Leaf values that are equal still reach here with two nulls, which returns
                    // false immediately.
                    hasDifferences |= SearchForDifferencesRecursive(oldPropertyValue, newPropertyValue, pathSegments);
                }
                else
                {
                    // This property does not exist in both core maps. It was either added or removed.
                    hasDifferences = true;
                    // For an added key, the indexer on IDictionary returns null for a missing key,
                    // so the old value is recorded as null.
                    CollectChanges(pathSegments, oldCoreMap[propertyName]);
                }

                // Go back up in the property tree.
                pathSegments.Pop();
            }

            return hasDifferences;
        }

        /// <summary>
        /// Searches the given core map list for differences.
        /// </summary>
        /// <param name="oldCoreMapList">The original core map list.</param>
        /// <param name="newCoreMapList">The final core map list.</param>
        /// <param name="pathSegments">The stack used to keep track of the name of the property currently being evaluated.</param>
        /// <returns>True if the given tree node contains any differences. False, otherwise.</returns>
        private bool SearchForDifferences(IList oldCoreMapList, IList newCoreMapList, Stack<string> pathSegments)
        {
            var hasDifferences = false;

            // Added and removed records are only tracked when the list's own path matches an
            // observed root.
            var observedPath = FindCurrentlyObservedPath(pathSegments);
            if (observedPath != null)
            {
                IdentifyAddedAndRemovedRecords(oldCoreMapList, newCoreMapList, observedPath);
            }

            var oldRecordList = oldCoreMapList.OfType<IDictionary>();
            var newRecordList = newCoreMapList.OfType<IDictionary>();
            // Id matching is used only when every item is a dictionary and at least one record on
            // each side has the id field. Otherwise items are paired by position.
            if (!m_idCouplingEnabled || string.IsNullOrEmpty(s_UniqueIdentifierFieldName) || 
                oldRecordList.Count() != oldCoreMapList.Count || newRecordList.Count() != newCoreMapList.Count ||
                !oldRecordList.Any(r => r.Contains(s_UniqueIdentifierFieldName)) || !newRecordList.Any(r => r.Contains(s_UniqueIdentifierFieldName)))
            {
                hasDifferences |= SearchDiffsByIndexCoupling(oldCoreMapList, newCoreMapList, pathSegments);
            }
            else
            {
                hasDifferences |= SearchDiffsByUniqueIdCoupling(oldRecordList, newRecordList, pathSegments);
            }

            return hasDifferences;
        }

        private bool SearchDiffsByIndexCoupling(IList oldCoreMapList, IList newCoreMapList, Stack<string> pathSegments)
        {
            var hasDifferences = false;

            // Surplus items beyond the shorter list are covered only by the count entry already
            // recorded for the list.
            var len = Math.Min(oldCoreMapList.Count, newCoreMapList.Count);
            for (int i = 0; i < len; i++)
            {
                var modifiedRecord = false;

                // The path segment uses the old item's id when it has one, so paths stay readable
                // even under index coupling.
                pathSegments.Push(GetIdentifier(oldCoreMapList, i));

                var oldCoreMapListItem = oldCoreMapList[i];
                var newCoreMapListItem = newCoreMapList[i];
                var oldCoreMapListItemList = oldCoreMapListItem as ICollection;
                var newCoreMapListItemList = newCoreMapListItem as ICollection;
                if (oldCoreMapListItemList == null && newCoreMapListItemList == null && oldCoreMapListItem != newCoreMapListItem)
                {
                    if ((!(oldCoreMapListItem?.Equals(newCoreMapListItem) ?? false)))
                    {
                        // The item on the list has changed. No need to check the item's child nodes.
                        CollectChanges(pathSegments, oldCoreMapListItem);
                        hasDifferences = true;
                        pathSegments.Pop();
                        continue;
                    }
                }

                modifiedRecord = SearchForDifferencesRecursive(oldCoreMapListItemList, newCoreMapListItemList, pathSegments);
                hasDifferences |= modifiedRecord;

                pathSegments.Pop();

                // This runs after the pop, so the observed-path check is made against the list's
                // path, not the item's.
                CollectModifiedRecordIds(modifiedRecord, FindCurrentlyObservedPath(pathSegments), oldCoreMapListItem as IDictionary);
            }

            return hasDifferences;
        }

        private bool SearchDiffsByUniqueIdCoupling(IEnumerable<IDictionary> oldCoreMapList,
                                                   IEnumerable<IDictionary> newCoreMapList,
                                                   Stack<string> pathSegments)
        {
            var hasDifferences = false;

            // Every record must hold an id castable to IDT. A missing id reads as null and a wrong
            // type throws.
            var recordIdList = GetDistinctUnion(oldCoreMapList.Select(r => (IDT)r[s_UniqueIdentifierFieldName]),
                                                newCoreMapList.Select(r => (IDT)r[s_UniqueIdentifierFieldName]));

            foreach (var id in recordIdList)
            {
                var modifiedRecord = false;
                pathSegments.Push($"[@{s_UniqueIdentifierFieldName}={id}]");

                // SingleOrDefault throws if two records on the same side share an id.
                var oldRecord = oldCoreMapList.SingleOrDefault(r => object.Equals(r[s_UniqueIdentifierFieldName], id));
                var newRecord = newCoreMapList.SingleOrDefault(r => object.Equals(r[s_UniqueIdentifierFieldName], id));

                // Records present on one side only are not diffed here. They are reported as added
                // or removed, provided the list is observed.
                if (oldRecord == null || newRecord == null)
                {
                    pathSegments.Pop();
                    continue;
                }

                modifiedRecord = SearchForDifferencesRecursive(oldRecord, newRecord, pathSegments);
                hasDifferences |= modifiedRecord;

                pathSegments.Pop();
                
                CollectModifiedRecordIds(modifiedRecord, FindCurrentlyObservedPath(pathSegments), oldRecord);
            }

            return hasDifferences;
        }

        private string FindCurrentlyObservedPath(Stack<string> pathSegments)
        {
            var path = string.Join("/", pathSegments.Reverse());
            // Matching ignores case. Two roots that differ only by case make SingleOrDefault
            // throw.
            return s_RecordRootsToObserve?.SingleOrDefault(r => r.Equals(path, StringComparison.InvariantCultureIgnoreCase));
        }

        private string GetIdentifier(IList oldCoreMapList, int index)
        {
            if (!string.IsNullOrEmpty(s_UniqueIdentifierFieldName) && oldCoreMapList[index] is IDictionary)
            {
                var dict = (IDictionary)oldCoreMapList[index];
                if (dict.Contains(s_UniqueIdentifierFieldName))
                {
                    return $"[@{s_UniqueIdentifierFieldName}={dict[s_UniqueIdentifierFieldName]}]";
                }
            }

            return $"[{index}]";
        }

        private void IdentifyAddedAndRemovedRecords(IList oldCoreMapList, IList newCoreMapList, string virtualParentPath)
        {
            // Only a null name disables this. An empty name would index records by "".
            if (s_UniqueIdentifierFieldName == null)
            {
                return;
            }

            if (m_addedRecordIds == null)
            {
                m_addedRecordIds = new List<VirtualRef<IDT>>();
            }
            if (m_removedRecordIds == null)
            {
                m_removedRecordIds = new List<VirtualRef<IDT>>();
            }

            IEnumerable<IDT> originalRecordIds = new List<IDT>();
            IEnumerable<IDT> finalRecordIds = new List<IDT>();

            // Only the first item is tested, so a list with a non-dictionary item after it throws
            // in Cast.
            if (oldCoreMapList.Count > 0 && oldCoreMapList[0] is IDictionary)
            {
                originalRecordIds = oldCoreMapList.Cast<IDictionary>().Select(r => (IDT)r[s_UniqueIdentifierFieldName]);
            }

            if (newCoreMapList.Count > 0 && newCoreMapList[0] is IDictionary)
            {
                finalRecordIds = newCoreMapList.Cast<IDictionary>().Select(r => (IDT)r[s_UniqueIdentifierFieldName]);
            }

            if (finalRecordIds != null)
            {
                // Except also removes duplicate ids, so repeated ids are reported once.
                m_addedRecordIds.AddRange(finalRecordIds.Except(originalRecordIds).Select(id => new VirtualRef<IDT>(virtualParentPath, id, false)));
            }

            if (originalRecordIds != null)
            {
                m_removedRecordIds.AddRange(originalRecordIds.Except(finalRecordIds).Select(id => new VirtualRef<IDT>(virtualParentPath, id, false)));
            }
        }

        private void CollectModifiedRecordIds(bool differenceFound, string parentPath, IDictionary coreMap)
        {
            // Modified ids are recorded only for records directly under an observed root that
            // carry the id field.
            if (!differenceFound || parentPath == null || coreMap == null || !coreMap.Contains(s_UniqueIdentifierFieldName))
            {
                return;
            }
            if (m_modifiedRecordIds == null)
            {
                m_modifiedRecordIds = new List<VirtualRef<IDT>>();
            }

            var id = coreMap[s_UniqueIdentifierFieldName];
            // A record already listed as added or removed under the same parent is not reported as
            // modified as well.
            if (!m_removedRecordIds.Any(r => r.Id.Equals(id) && r.ParentPath.Equals(parentPath)) &&
                !m_addedRecordIds.Any(r => r.Id.Equals(id) && r.ParentPath.Equals(parentPath)))
            {
                m_modifiedRecordIds.Add(new VirtualRef<IDT>(parentPath, (IDT)id, false));
            }
        }

        /// <summary>
        /// Collects the path and the original value of a changed property.
        /// </summary>
        /// <param name="pathSegments">The stack used to keep track of the name of the property being evaluated.</param>
        /// <param name="oldValue">The original value of the property.</param>
        private void CollectChanges(Stack<string> pathSegments, object oldValue)
        {
            // The first old value recorded for a path wins. Later reports for the same path are
            // ignored.
            var displayPath = string.Join("/", pathSegments.Reverse());
            if (!this.m_changes.ContainsKey(displayPath))
            {
                this.m_changes.Add(displayPath, oldValue);
            }
        }

        /// <summary>
        /// Order is preserved: items of the first sequence come first, then new items of the
        /// second.
        /// </summary>
        private IEnumerable<T> GetDistinctUnion<T>(IEnumerable<T> stringList1, IEnumerable<T> stringList2)
        {
            var listOfAllItems = new List<T>();
            listOfAllItems.AddRange(stringList1);
            listOfAllItems.AddRange(stringList2);
            return listOfAllItems.Distinct();
        }


        #endregion
    }
}
