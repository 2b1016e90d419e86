namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Filter;
    using Siemens.Automation.ObjectFrame.Meta;
    using FilterSortCondition = Siemens.Automation.ObjectFrame.Filter.SortCondition;

    /// <summary>
    /// SorterInterpreter provides methods to decompose a sorter string into sort conditions.
    /// </summary>
    public class SorterInterpreter
    {
        private IList<SortCondition> conditions;
        /// <summary>
        /// Maps each sorter string to its parsed list. Entries are never removed, and the same list
        /// instance is reused whenever that string is set again.
        /// </summary>
        private IDictionary conditionCache;
        private string sorter;

        #region ctor
        /// <summary>
        /// Standard ctor
        /// </summary>
        public SorterInterpreter()
        {
            this.conditions = null;
            this.conditionCache = null;
            this.sorter = null;
        }
        #endregion ctor


        /// <summary>
        /// Sets the string representation of the sortcondition(s) and checks the conditions stored are valid.
        /// </summary>
        /// <param name="sorter">
        /// The string representation of the sortcondition(s) to check and convert into SortCondition objects. Can be null or empty, in which case the interpreter clears the internal list of sorting conditions.
        /// Example for requesting a sorted result set: "<![CDATA[Type.Name ASC, Component.Name DESC]]>" would sort ascending by object type, descending by component name.
        /// </param>
        /// <exception cref="FilterParsingException">Syntax error or incompatible sorting condition.</exception>
        public void SetSorter(string sorter)
        {
            // Null is treated as the empty string, so both clear the conditions and share one
            // cache entry.
            if (sorter == null)
            {
                sorter = string.Empty;
            }

            // Setting the current string again does nothing. After a failed parse the current
            // string is reset to "", so retrying the same bad string parses it again and throws
            // again.
            if (this.sorter != sorter)
            {
                this.sorter = sorter;

                bool newAssignment = true;
                if (this.conditionCache != null)
                {
                    newAssignment = !this.conditionCache.Contains(this.sorter);
                    if (!newAssignment)
                    {
                        this.conditions = this.conditionCache[this.sorter] as IList<SortCondition>;
                    }
                }
                
                if (newAssignment)
                {
                    try
                    {
                        // A fresh list for each parse keeps the lists already cached for other
                        // strings unchanged.
                        this.conditions = new List<SortCondition>();
                        if (this.sorter.Length > 0)
                        {
                            // Splits on commas only. Each piece, leading spaces included, goes to
                            // SortCondition, which trims it. An empty piece, as from a trailing
                            // comma, fails there with a syntax error.
                            string[] sortConditionStrings = this.sorter.Split(new char[] { ',' });
                            foreach (string sortConditionString in sortConditionStrings)
                            {
                                this.conditions.Add(new SortCondition(sortConditionString));
                            }
                        }

                        if (this.conditionCache == null)
                        {
                            this.conditionCache = new Hashtable();
                        }

                        // Cached only after every piece parsed, so a failing string is never
                        // cached.
                        this.conditionCache.Add(this.sorter, this.conditions);
                    }
                    catch
                    {
                        //something happened -> clear the conditions.
                        this.sorter = "";
                        // This list is the new, uncached one, so clearing it leaves all cache
                        // entries intact.
                        conditions.Clear();

                        //error is forwarded.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Create the sort conditions
        /// </summary>
        /// <param name="sortCondition">The sort condition</param>
        /// <param name="manager">The IHmiObject manager</param>
        /// <param name="iterators">The iterators</param>
        public void FillSortConditions(FilterSortCondition sortCondition, IHmiObjects manager, IList<Iterator> iterators)
        {
            // The manager is only required when there is at least one condition to apply.
            if (this.conditions != null && this.conditions.Count > 0)
            {
                if (manager == null)
                {
                    throw new System.ArgumentNullException("manager");
                }

                foreach (SortCondition newCondition in this.conditions)
                {
                    this.FillSortCondition(sortCondition, manager, iterators, newCondition);
                }
            }
        }

        /// <summary>
        /// Fill sort condition
        /// </summary>
        /// <param name="sortCondition">The sort condition</param>
        /// <param name="manager">The IHmiObject manager</param>
        /// <param name="iterators">The iterators</param>
        /// <param name="conditionToAdd">Condition to add</param>
        private void FillSortCondition(FilterSortCondition sortCondition, IHmiObjects manager, IList<Iterator> iterators, SortCondition conditionToAdd)
        {
            // The walk starts at the PE object type and at iterators[0], so the list must be
            // non-empty and begin with the iterator over all PEs.
            IObjectTypeInfo iOType = manager.ManagerInfo.PeObjectTypeInfo;
            Iterator sourceIterator = iterators[0];    // The iterator over all PEs

            // An attribute with a relation is followed like a relation. A structure attribute
            // consumes the rest of the path as structure elements. A plain attribute ends the
            // path. Names that are neither attribute nor relation are skipped, leaving the type
            // and iterator unchanged.
            for (int pos = 0; pos < conditionToAdd.Path.Count; pos++)
            {
                // The iterator becomes null after a CoreText relation, whose criterion has already
                // been added at that point.
                if (sourceIterator == null)
                {  // Some path element leads to nowhere -> skip storing any condition
                    break;
                }

                string sPathElement = conditionToAdd.Path[pos];

                IAttributeInfo newAttr = MemberSelectorHelpers.GetAttributeInfo(iOType, sPathElement);
                if (newAttr != null)
                {  // Attribute found
                    if (newAttr.Relations != null && newAttr.Relations.Count >= 1)
                    {  // Relation -> replace attribute info by relation info
                        // Only the first relation of the attribute is followed.
                        IRelationInfo newRel = newAttr.Relations[0];
                        sourceIterator = this.FillSortConditionRelation(sortCondition, conditionToAdd, newRel, iterators, sourceIterator);
                        iOType = newRel.TargetType;
                    }
                    else if (newAttr.DataType.IsStructure)
                    {
                        // A structure attribute at the end of the path, or elements that cannot be
                        // resolved, add no criterion at all.
                        if (pos < conditionToAdd.Path.Count - 1)
                        {
                            IList<IElementInfo> elements = this.GenerateElementInfoList(newAttr, iOType, conditionToAdd.Path, pos + 1);
                            if (elements != null && elements.Count > 0)
                            {
                                this.FillSortConditionStructure(sortCondition, conditionToAdd, newAttr, iterators, sourceIterator, elements);
                            }
                        }

                        // Cleared so the "Name" fallback below does not add a second criterion.
                        sourceIterator = null;
                        break;
                    }
                    else
                    {  // plain attribute
                        this.FillSortConditionAttrName(sortCondition, conditionToAdd, newAttr, iterators, sourceIterator);
                        sourceIterator = null;  // There is no attribute name after a plain attribute -> the path should end here
                        break;
                    }
                }
                else
                {
                    IRelationInfo newRel = MemberSelectorHelpers.GetRelationInfo(iOType, sPathElement);
                    if (newRel != null)
                    {  // Relation found
                        sourceIterator = this.FillSortConditionRelation(sortCondition, conditionToAdd, newRel, iterators, sourceIterator);
                        iOType = newRel.TargetType;
                    }
                }
            }

            // A path that ends on a relation sorts by the related type's Name attribute. A path
            // whose names all failed to resolve still has the PE iterator, so it sorts by the PE's
            // own Name.
            if (sourceIterator != null)
            {
                IAttributeInfo newAttr = MemberSelectorHelpers.GetAttributeInfo(iOType, "Name");
                if (newAttr != null)
                {
                    this.FillSortConditionAttrName(sortCondition, conditionToAdd, newAttr, iterators, sourceIterator);
                }
            }
        }

        /// <summary>
        /// Generate the element info list
        /// </summary>
        /// <param name="attributeInfo">The attribute info</param>
        /// <param name="typeInfo">The type info</param>
        /// <param name="path">The path</param>
        /// <param name="pos">The position</param>
        /// <returns>Element info list</returns>
        private IList<IElementInfo> GenerateElementInfoList(IAttributeInfo attributeInfo, IObjectTypeInfo typeInfo, IList<string> path, int pos)
        {
            // Returns null unless every remaining path entry resolves to an element of the current
            // structure.
            IList<IElementInfo> elements = new List<IElementInfo>(path.Count - pos);
            IStructureInfo structure = attributeInfo.DataType.CustomDataType as IStructureInfo;
            IElementInfo element = null;

            for (int i = pos; i < path.Count; i++)
            {
                if (structure == null)
                {
                    return null;
                }

                element = MemberSelectorHelpers.GetElementInfo(structure, path[i]);
                if (element == null)
                {
                    return null;
                }

                elements.Add(element);

                // Only the last element may be a non-structure. A non-structure element earlier in
                // the path invalidates the whole list.
                if (i < path.Count - 1)
                {
                    if (element.DataType.IsStructure)
                    {
                        structure = element.DataType.CustomDataType as IStructureInfo;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return elements;
        }

        /// <summary>
        /// Fill the sort condition for structure
        /// </summary>
        /// <param name="sortCondition">Sort condition</param>
        /// <param name="conditionToAdd">Condition to add</param>
        /// <param name="attributeInfo">The attribute info</param>
        /// <param name="iterators">The iterators</param>
        /// <param name="sourceIterator">The source iterator</param>
        /// <param name="elements">Elements</param>
        private void FillSortConditionStructure(FilterSortCondition sortCondition, SortCondition conditionToAdd, IAttributeInfo attributeInfo, IList<Iterator> iterators, Iterator sourceIterator, IList<IElementInfo> elements)
        {
            ElementReferenceExpression expr = new ElementReferenceExpression(attributeInfo, elements, sourceIterator); ;
            sortCondition.AddCriteria(expr, conditionToAdd.Direction);
        }

        /// <summary>
        /// Fill sort condition for the attribute name
        /// </summary>
        /// <param name="sortCondition">The sort condition</param>
        /// <param name="conditionToAdd">Condition to add</param>
        /// <param name="attributeInfo">The attribute info</param>
        /// <param name="iterators">Iterators</param>
        /// <param name="sourceIterator">Source iterator</param>
        private void FillSortConditionAttrName(FilterSortCondition sortCondition, SortCondition conditionToAdd, IAttributeInfo attributeInfo, IList<Iterator> iterators, Iterator sourceIterator)
        {
            AttributeReferenceExpression attrRef;
            if (attributeInfo.DataType.Type == DataType.CoreText)
            {
                // Caution: A sort condition for a CoreText attribute is always sorted by the CoreText Id. Even if it would be 
                // possible to retrieve the text. 
                attrRef = new CoreTextAttributeReferenceExpression(attributeInfo, sourceIterator);
            }
            else
            {
                attrRef = new AttributeReferenceExpression(attributeInfo, sourceIterator);
            }

            sortCondition.AddCriteria(attrRef, conditionToAdd.Direction);
        }

        /// <summary>
        /// Handles fill sort condition text attribute
        /// </summary>
        /// <param name="sortCondition">The sort condition</param>
        /// <param name="conditionToAdd">Condition to add</param>
        /// <param name="relationInfo">The relation info</param>
        /// <param name="iterators">Iterators</param>
        /// <param name="sourceIterator">Source iterator</param>
        private RelationIterator FillSortConditionTextAttr(FilterSortCondition sortCondition, SortCondition conditionToAdd, IRelationInfo relationInfo, IList<Iterator> iterators, Iterator sourceIterator)
        {
            RelationIterator relIt = this.GetOrCreateRelationIterator(iterators, relationInfo, sourceIterator);    // Now with CoreTextReferenceExpression a Path is sufficient

            CoreTextReferenceExpression attrRef = new CoreTextReferenceExpression(relIt);
            sortCondition.AddCriteria(attrRef, conditionToAdd.Direction);

            return null;    // Never a new iterator, because the sort condition is not resolved until the end of path.
        }

        /// <summary>
        /// Handles fill sort condition for relations
        /// </summary>
        /// <param name="sortCondition">Sort condition</param>
        /// <param name="conditionToAdd">Condition to add</param>
        /// <param name="relationInfo">Relation info</param>
        /// <param name="iterators">Iterators</param>
        /// <param name="sourceIterator">Source iterator</param>
        /// <returns>Returns relationiterator</returns>
        private RelationIterator FillSortConditionRelation(FilterSortCondition sortCondition, SortCondition conditionToAdd, IRelationInfo relationInfo, IList<Iterator> iterators, Iterator sourceIterator)
        {
            // For a CoreText relation, the criterion is added here and null is returned, which
            // ends the path walk.
            if (relationInfo.Attribute != null && relationInfo.Attribute.DataType.ObjectType != null && relationInfo.Attribute.DataType.ObjectType.IsTypeOf("Siemens.Automation.ObjectFrame.CoreText"))
            {  // CoreText -> add condition instead of relation
                return this.FillSortConditionTextAttr(sortCondition, conditionToAdd, relationInfo, iterators, sourceIterator);
            }
            else
            {  // Normal relation
                return this.GetOrCreateRelationIterator(iterators, relationInfo, sourceIterator);
            }
        }

        /// <summary>
        /// Get or create relation iterator
        /// </summary>
        /// <param name="iterators">Iterators</param>
        /// <param name="relationInfo">Relation info</param>
        /// <param name="sourceIterator">Source iterator</param>
        /// <returns>Relation iterators</returns>
        private RelationIterator GetOrCreateRelationIterator(IList<Iterator> iterators, IRelationInfo relationInfo, Iterator sourceIterator)
        {
            RelationIterator result = null;
            // Iterators are matched by relation id alone, so the same relation reached by
            // different paths shares one iterator.
            foreach (Iterator it in iterators)
            {
                result = it as RelationIterator;
                if (result != null && result.Relation.Id == relationInfo.Id)
                {
                    return result;
                }
            }

            result = new RelationIterator(sourceIterator, relationInfo);
            result.InnerJoin = false;
            // The new iterator is appended to the caller's list, so later conditions and the
            // caller see it.
            iterators.Add(result);

            return result;
        }
    }
}
