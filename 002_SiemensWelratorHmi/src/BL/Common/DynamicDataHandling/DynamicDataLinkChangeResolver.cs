/*
 * Walks the current CoreMap of a root attribute and reports records holding a value that names a
 * changed link attribute. FindCoreMapNodesWithModifiedLinks resets the per-call fields, and the
 * recursive search keeps the current node path on a stack. When a dictionary value matches a link
 * change's attribute name, CollectChanges stores the old value under the full path and records the
 * record id under its parent list path. The fields hold state for one call only, so calls must not
 * overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;

namespace Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling
{
    public sealed class DynamicDataLinkChangeResolver<IDT> : IDynamicDataLinkChangeResolver<IDT>
    {
        private readonly string s_UniqueIdentifierFieldName;
        private IReadOnlyCollection<IAttributeChange> m_linkChanges;
        private Dictionary<string, object> m_changes;
        private List<VirtualRef<IDT>> m_modifiedRecordIds;

        public DynamicDataLinkChangeResolver(string uniqueFieldName = null)
        {
            s_UniqueIdentifierFieldName = uniqueFieldName;
            m_modifiedRecordIds = new List<VirtualRef<IDT>>();
        }


        /// <summary>
        /// Find for changed links
        /// </summary>
        /// <param name="actualCoreMap"></param>
        /// <param name="linkChanges"></param>
        public ICoreMapComparisonResult<IDT> FindCoreMapNodesWithModifiedLinks(IDictionary actualCoreMap, IReadOnlyCollection<IAttributeChange> linkChanges)
        {
            if (actualCoreMap == null)
            {
                throw new ArgumentNullException("actualCoreMap");
            }
            if (linkChanges == null)
            {
                throw new ArgumentNullException("linkChanges");
            }

            // Fresh collections for each call keep the results of an earlier call out of this one.
            m_modifiedRecordIds = new List<VirtualRef<IDT>>();
            m_changes = new Dictionary<string, object>();
            m_linkChanges = linkChanges;
            var pathSegments = new Stack<string>();
            // put the root symbol "&" on the stack.
            pathSegments.Push("&");
            SearchForOccuranceOfLinkIdsRecursive(actualCoreMap, pathSegments);
            return new CoreMapComparisonResult<IDT>(m_changes, m_modifiedRecordIds, "Id");
        }

        /// <summary>
        /// This method find all nodes with link changes
        /// </summary>
        private void SearchForOccuranceOfLinkIdsRecursive(ICollection parentCollection, Stack<string> pathSegments)
        {
            // Position inside a list, used as the path segment when a record has no id field.
            int index = 0;
            foreach (object element in parentCollection)
            {
                ICollection nextCollection;
                DictionaryEntry? coreMapEntry = element as DictionaryEntry?;
                if (coreMapEntry.HasValue)
                {
                    pathSegments.Push((string) coreMapEntry.Value.Key);
                    // A link is detected by value: the entry's string value equals a link change's
                    // attribute name, and only the first matching change's old value is used.
                    var changes = m_linkChanges.Where(l => l.AttributeName == coreMapEntry.Value.Value as string);
                    if (changes.Count() > 0)
                    {
                        // gets the value from before the changes
                        CollectChanges(pathSegments, changes.First().GetOldValue(), ((IDictionary)parentCollection)[s_UniqueIdentifierFieldName ?? string.Empty]);
                    }
                    nextCollection = coreMapEntry.Value.Value as ICollection;
                }
                else
                {
                    pathSegments.Push(GetIdentifier(parentCollection as IList, index));
                    nextCollection = element as ICollection;
                }

                if (nextCollection != null)
                {
                    SearchForOccuranceOfLinkIdsRecursive(nextCollection, pathSegments);
                }
                // Popping after the recursion restores the stack, so the next sibling starts from
                // the same parent path.
                pathSegments.Pop();
                index++;
            }
        }

        private string GetIdentifier(IList oldCoreMapList, int index)
        {
            // Example: with field name "Id", a record holding Id 5 gives "[@Id=5]"; a record
            // without that field, or an element that is not a dictionary, at index 3 gives "[3]".
            if (!string.IsNullOrEmpty(s_UniqueIdentifierFieldName))
            {
                IDictionary record = oldCoreMapList[index] as IDictionary;
                if (record != null && record.Contains(s_UniqueIdentifierFieldName))
                {
                    return string.Format("[@{0}={1}]", s_UniqueIdentifierFieldName, record[s_UniqueIdentifierFieldName]);
                }
            }
            return string.Format("[{0}]", index);
        }

        /// <summary>
        /// This method gets the changes made.
        /// </summary>
        private void CollectChanges(Stack<string> pathSegments, object oldValue, object id)
        {
            // Example: a stack with Link, [@Id=5], RECORD, & from top to bottom gives path
            // "&/RECORD/[@Id=5]/Link"; dropping the top two, reversing and dropping the root gives
            // parent path "$/RECORD".
            string coreMapPath = string.Join("/", pathSegments.Reverse());
            string coreMapPathToParentDynamicData = "$/" + string.Join("/", pathSegments.Skip(2).Reverse().Skip(1));
            if (!m_changes.ContainsKey(coreMapPath))
            {
                m_changes.Add(coreMapPath, oldValue);
            }
            // A missing id, or one of another type, keeps the changed path but adds no record id.
            if (id != null && id is IDT)
            {
                m_modifiedRecordIds.Add(new VirtualRef<IDT>(coreMapPathToParentDynamicData, (IDT)id, true));
            }
        }
    }
}
