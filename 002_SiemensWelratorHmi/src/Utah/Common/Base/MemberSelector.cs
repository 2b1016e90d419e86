/*
 * Holds an ordered list of member filters plus sort criteria (a sorter string and an optional
 * custom comparer) and turns them into an object-frame query. GetPeMemberSelector gathers
 * iterators from the filters, or builds a type iterator when they give none. It fills sort
 * conditions through a lazily created SorterInterpreter, ANDs the filters' expressions into a
 * where clause, and adds an ISTREF restriction and the TREFS option when a sort criterion uses
 * another iterator. CreateCoreObjectCollection runs that query and wraps the result when a custom
 * comparer is set. The same filters are also evaluated in memory through MatchesFilter and the
 * IBrowsingFilter members. Filter and sorter changes raise MemberSelectorChanged, which
 * BeginSetFilter and EndSetFilter batch through a counter and recorded flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class MemberSelector : HmiObjectCollectionParams, IHmiObjectMemberSelector, IHmiObjectCollectionParams, IMemberSelectorFilter, ICloneable, IBrowsingFilter
    {
        #region Member variables
        /// <summary>
        /// Stays null when the selector is built without a filter list. Filters added by the
        /// constructor or InsertFilter get their MemberSelector set to this instance, so they can
        /// report their own changes back.
        /// </summary>
        private IList<IMemberSelectorFilter> m_Filters;
        /// <summary>
        /// Holds both the sorter string and the custom comparer. The setters below compare both
        /// parts before replacing them and raising a Sorter change.
        /// </summary>
        private MemberSelectorSortCriteria m_SortCriteria;
        /// <summary>
        /// Created only on first use, through the SorterInterpreter property at the end of the
        /// class.
        /// </summary>
        private SorterInterpreter m_SorterInterpreter;
        /// <summary>
        /// Depth of nested BeginSetFilter calls. While it is above zero, change notifications are
        /// recorded instead of raised.
        /// </summary>
        private int m_SuspendEventsCounter;
        /// <summary>
        /// Flags OR-ed together while events are suspended. They are raised once, then reset to
        /// None, when EndSetFilter brings the counter back to zero.
        /// </summary>
        private MemberSelectorChangedFlags m_RecordedChanges;

        /// <summary>
        /// The outer selector when this instance is itself nested as a filter inside another
        /// MemberSelector.
        /// </summary>
        IHmiObjectMemberSelector m_MemberSelector;
        /// <summary>
        /// A fresh Guid for every instance. Clone goes through a constructor, so a clone gets a new
        /// id.
        /// </summary>
        Guid m_FilterId;
        /// <summary>
        /// Optional override for the type the default TypeIterator iterates over. When it is null,
        /// GetPeObjectType falls back to the manager's type info.
        /// </summary>
        IObjectTypeInfo m_PeObjectType;
        #endregion Member variables
        public static MemberSelector Default
        {
            get
            {
                // Same as Empty, so every access yields a new, independent instance.
                return Empty;
            }
        }
        public static MemberSelector Empty
        {
            get
            {
                // A new unfiltered, unsorted selector on every call, so callers can change it
                // without affecting each other.
                return new MemberSelector();
            }
        }
        public static MemberSelector NoDeleted
        {
            get
            {
                // Differs from NoPrototypes only in the ExcludeFilter arguments.
                return new MemberSelector(new ExcludeFilter(true, false, true), null);
            }
        }
        public static MemberSelector NoPrototypes
        {
            get
            {
                return new MemberSelector(new ExcludeFilter(false, false, true), null);
            }
        }
        public static MemberSelector SortByName
        {
            get
            {
                // Same filter as NoPrototypes, plus a sorter string that GetPeMemberSelector hands
                // to the SorterInterpreter.
                return new MemberSelector(new ExcludeFilter(false, false, true), "Name ASC");
            }
        }
        #region Construction and Clone

        public MemberSelector()
            :
            this((IList)null, null)
        {
        }
        public MemberSelector(string sorter)
            :
            this((IList)null, sorter)
        {
        }

        /// <summary>
        /// Class to select objects using a filter and continous sorter functionality
        /// like queries in SQL.
        /// </summary>
        /// <param name="filter1">Filter to select specific objects.</param>
        /// <param name="sorterString">Specifies the order of the Objects.</param>
        public MemberSelector(IMemberSelectorFilter filter1, string sorterString = null)
            :
            this(new IMemberSelectorFilter[] { filter1 }, sorterString)
        {
        }

        public MemberSelector(IMemberSelectorFilter filter1, IMemberSelectorFilter filter2, string sorterString)
            :
            this(new IMemberSelectorFilter[] { filter1, filter2 }, sorterString)
        {
        }

        public MemberSelector(IMemberSelectorFilter[] filters, string sorterString)
            :
            this((IList)filters, sorterString)
        {
        }

        public MemberSelector(IList<IMemberSelectorFilter> filters, string sorterString)
            :
            this((IList)filters, sorterString)
        {

        }

        public MemberSelector(IList filters, string sorterString)
            :
            base(false, false, null)
        {
            this.m_FilterId = Guid.NewGuid();

            this.m_SortCriteria.SorterString = sorterString;
            if (filters != null)
            {
                this.m_Filters = new List<IMemberSelectorFilter>();

                for (int i = 0; i < filters.Count; i++)
                {
                    IMemberSelectorFilter filter = filters[i] as IMemberSelectorFilter;
                    if (filter != null)
                    {
                        this.m_Filters.Add(filter);
                        filter.MemberSelector = this;
                    }
                }
            }
            // This flag is passed on to GetCoreObjectCollection in CreateCoreObjectCollection.
            this.CollectionFlag = CollectionFlag.HardLinkCollection;
        }

        public MemberSelector(bool returnBase,
                              bool returnHandles,
                              IAttributeSetInfo[] preloadAttributeSets)
            :
            base(returnBase, returnHandles, preloadAttributeSets)
        {
            // This overload sets no filters and no sorter, and leaves CollectionFlag at the base
            // default.
            this.m_FilterId = Guid.NewGuid();
        }

        public MemberSelector(IList<IMemberSelectorFilter> filters, MemberSelectorSortCriteria sortCriteria)
            :
            this(filters, sortCriteria.SorterString)
        {
            // Set through the property after chaining. During construction no handler can be
            // attached yet, so this only stores the comparer.
            this.CustomComparer = sortCriteria.CustomComparer;
        }

        public MemberSelector(IList filters, MemberSelectorSortCriteria sortCriteria)
            :
            this(filters, sortCriteria.SorterString)
        {
            this.CustomComparer = sortCriteria.CustomComparer;
        }
        public virtual object Clone()
        {
            // Only filters implementing ICloneable are carried over; others are left out of the
            // clone. Event handlers and PeObjectType are not copied. The new constructor re-points
            // each cloned filter to the new selector, and a clone that is not an
            // IMemberSelectorFilter becomes null and is skipped there.
            IList<IMemberSelectorFilter> filters = new List<IMemberSelectorFilter>();
            if (this.m_Filters != null)
            {
                for (int i = 0; i < this.m_Filters.Count; i++)
                {
                    ICloneable filter = this.m_Filters[i] as ICloneable;
                    if (filter != null)
                    {
                        filters.Add(filter.Clone() as IMemberSelectorFilter);
                    }
                }
            }
            return new MemberSelector(filters, this.m_SortCriteria);
        }
        #endregion Construction and Clone
        #region Public Interface

        public virtual void BeginSetFilter()
        {
            // Calls may nest. Each one needs a matching EndSetFilter before events flow again.
            this.m_SuspendEventsCounter++;
        }
        public virtual void EndSetFilter()
        {
            // Extra EndSetFilter calls at depth zero are ignored. Only the outermost call raises
            // the recorded flags, as a single event. If nothing was recorded,
            // OnMemberSelectorChanged gets None and raises nothing.
            if (0 < this.m_SuspendEventsCounter)
            {
                this.m_SuspendEventsCounter--;

                if (this.m_SuspendEventsCounter == 0)
                {
                    OnMemberSelectorChanged(this.m_RecordedChanges);
                    this.m_RecordedChanges = MemberSelectorChangedFlags.None;
                }
            }
        }

        public void AddFilter(IMemberSelectorFilter filter)
        {
            // -1 means append, because InsertFilter moves out-of-range indexes to the end.
            this.InsertFilter(-1, filter);
        }
        public virtual void InsertFilter(int index, IMemberSelectorFilter filter)
        {
            // A null filter is ignored without any event.
            if (filter != null)
            {
                if (null == this.m_Filters)
                {
                    this.m_Filters = new List<IMemberSelectorFilter>();
                }
                else if (true == this.m_Filters.IsReadOnly)
                {
                    // Insert on a read-only list would throw, so its contents are first copied
                    // into a mutable list.
                    IList<IMemberSelectorFilter> list = new List<IMemberSelectorFilter>();
                    for (int i = 0; i < this.m_Filters.Count; i++)
                    {
                        list.Add(this.m_Filters[i]);
                    }
                    this.m_Filters = list;
                }

                // Example: with 3 filters, an index of -1 or 7 becomes 3, so the filter is
                // appended.
                if ((0 > index) || (index > this.m_Filters.Count))
                {
                    index = this.m_Filters.Count;
                }
                // The back-reference lets the filter raise Filter changes on this selector itself,
                // as TextFilter does when its texts change.
                filter.MemberSelector = (IHmiObjectMemberSelector)this;
                this.m_Filters.Insert(index, filter);
                this.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
            }
        }
        public virtual void RemoveFilter(IMemberSelectorFilter filter)
        {
            // Uses the list's own equality. An event is raised only when something was actually
            // removed.
            if (this.m_Filters != null && this.m_Filters.Contains(filter))
            {
                this.m_Filters.Remove(filter);
                this.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
            }
        }
        public IList Filters
        {
            get
            {
                // Returns the live list, or null, not a copy. Changes made through it raise no
                // MemberSelectorChanged.
                return this.m_Filters as IList;
            }
        }
        public string SorterString
        {
            get
            {
                return this.m_SortCriteria.SorterString;
            }
            set
            {
                // Only a real change updates state and raises an event.
                if (this.m_SortCriteria.SorterString != value)
                {
                    this.m_SortCriteria.SorterString = value;
                    // An interpreter that already exists is kept in step. Setting null leaves it
                    // with its old sorter. GetPeMemberSelector only uses it for a non-empty sorter
                    // string, so that old sorter is not applied.
                    if (null != this.m_SorterInterpreter)
                    {
                        if (null != this.m_SortCriteria.SorterString)
                        {
                            this.m_SorterInterpreter.SetSorter(this.m_SortCriteria.SorterString);
                        }
                    }
                    this.OnMemberSelectorChanged(MemberSelectorChangedFlags.Sorter);
                }
            }
        }
        public ICoreObjectComparer CustomComparer
        {
            get
            {
                return this.m_SortCriteria.CustomComparer;
            }
            set
            {
                // Compared by reference, so an equal but different comparer instance still counts
                // as a change.
                if (!ReferenceEquals(this.m_SortCriteria.CustomComparer, value))
                {
                    this.m_SortCriteria.CustomComparer = value;
                    this.OnMemberSelectorChanged(MemberSelectorChangedFlags.Sorter);
                }
            }
        }
        public MemberSelectorSortCriteria SortCriteria
        {
            get
            {
                return this.m_SortCriteria;
            }
            set
            {
                // The whole criteria value is replaced if either the comparer reference or the
                // sorter string differs. The interpreter is synced the same way as in
                // SorterString.
                if (!ReferenceEquals(this.m_SortCriteria.CustomComparer, value.CustomComparer)
                    || this.m_SortCriteria.SorterString != value.SorterString)
                {
                    this.m_SortCriteria = value;
                    if (null != this.m_SorterInterpreter)
                    {
                        if (null != this.m_SortCriteria.SorterString)
                        {
                            this.m_SorterInterpreter.SetSorter(this.m_SortCriteria.SorterString);
                        }
                    }
                    this.OnMemberSelectorChanged(MemberSelectorChangedFlags.Sorter);
                }
            }
        }
        public IMemberSelectorFilter GetFilter(string nameOfFilterType)
        {
            if (this.m_Filters != null)
            {
                // Filters are matched by exact full type name, case-sensitive, after
                // TypeResolver.FullName resolves the given name.
                string filterTypeFullName = TypeResolver.FullName(nameOfFilterType);

                IMemberSelectorFilter filter;
                for (int i = 0; i < this.m_Filters.Count; i++)
                {
                    filter = this.m_Filters[i];

                    if (0 == String.Compare(filterTypeFullName, filter.GetType().FullName, false, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        return filter;
                    }
                }

                // Only if no direct filter matches: nested selectors are searched, but only those
                // whose runtime type equals this instance's type.
                string compositeFilterTypeFullName = this.GetType().FullName;

                for (int i = 0; i < this.m_Filters.Count; i++)
                {
                    filter = this.m_Filters[i];

                    if (0 == String.Compare(compositeFilterTypeFullName, filter.GetType().FullName, false, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        // The first nested selector found decides the result, even if it returns
                        // null. Later nested selectors are not searched.
                        return ((MemberSelector)filter).GetFilter(nameOfFilterType);
                    }
                }
            }
            return null;
        }

        public void OnMemberSelectorChanged(MemberSelectorChangedFlags flags)
        {
            // While suspended, flags accumulate. Example: a Filter change followed by a Sorter
            // change yields one event with Filter | Sorter at EndSetFilter.
            if (0 < this.m_SuspendEventsCounter)
            {
                this.m_RecordedChanges |= flags;
            }
            else if (null != this.MemberSelectorChanged
                && MemberSelectorChangedFlags.None != flags)
            {
                this.MemberSelectorChanged(this, new MemberSelectorChangedEventArgs(flags));
            }
        }
        public event MemberSelectorChangedEventHandler MemberSelectorChanged;

        #endregion Public Interface
        #region WPE Support

        public virtual IQueryExpression GetPeMemberSelector(IHmiObjects manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            TypeIterator additionalIterator = null;

            IObjectTypeInfo objectTypeInfo = manager.Context.PeCoreContext.Meta.GetObjectType(HmiBase.TypeId);

            // The filters supply the iterators. If none is returned, an empty list is created and
            // a TypeIterator over GetPeObjectType's type is prepared, restricted to specific types
            // when a filter asks for it.
            IList<Iterator> iterators = this.GetIterators(manager, null);
            if (iterators == null)
            {
                iterators = new List<Iterator>();

                bool restrictToSpecificTypes = this.IterateOverSpecificTypes();
                additionalIterator = new TypeIterator(this.GetPeObjectType(manager), true, restrictToSpecificTypes);
            }

            bool typeIteratorPresent = false;
            // When the list was created just above it is empty, so the loop finds no iterator, and
            // the prepared TypeIterator is added as the only one.
            for (int i = 0; (false == typeIteratorPresent) && (i < iterators.Count); i++)
            {
                typeIteratorPresent = (iterators[i] is TypeIterator) || (iterators[i] is DescendantIterator);
            }

            if (false == typeIteratorPresent)
            {
                iterators.Add(additionalIterator);
            }

            // The first iterator is the one the selection, the filter expressions and the ISTREF
            // check are bound to.
            Iterator iteratorToUse = iterators[0];
            ObjectReferenceExpression selection = new ObjectReferenceExpression(iteratorToUse, null);

            Siemens.Automation.ObjectFrame.Filter.SortCondition sortCondition = new Siemens.Automation.ObjectFrame.Filter.SortCondition();
            // Sort conditions are only filled for a non-empty sorter string. Otherwise an empty
            // SortCondition is passed on.
            if (false == String.IsNullOrEmpty(this.m_SortCriteria.SorterString))
            {
                this.SorterInterpreter.FillSortConditions(sortCondition, manager, iterators);
            }

            FilterCondition filterWhereClause = this.GetFilterWhereClause(manager, sortCondition, iteratorToUse);

            // Requires the iterator list to be a List<Iterator>, or this cast throws
            // InvalidCastException.
            Iterator[] iteratorsAsArray = ((List<Iterator>)iterators).ToArray();
            IQueryExpression resultingQuery = manager.Context.PeCoreContext.CreateObjectQuery(selection, iteratorsAsArray, filterWhereClause, sortCondition);

            IList<ICoreObject> startObjects = this.GetStartObjects(manager);
            if (startObjects != null)
            {
                resultingQuery.StartObjects = startObjects;
            }

            // Same test that added the ISTREF restriction in GetFilterWhereClause: a sort
            // criterion on another iterator also gets the TREFS option.
            if (this.UseTRefFilter(sortCondition, iteratorToUse))
            {
                ((QueryExpression)resultingQuery).AddOption("TREFS");
            }

            return resultingQuery;
        }

        public IObjectTypeInfo PeObjectType
        {
            get
            {
                return this.m_PeObjectType;
            }
            set
            {
                this.m_PeObjectType = value;
            }
        }

        public ICoreObjectCollection CreateCoreObjectCollection(IHmiObjects manager)
        {
            // Builds the query, asks the core context for a collection with CollectionFlag, and
            // sets it up. A null collection is returned as is.
            if (manager == null)
            {
                throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
            }

            ICoreObjectCollection collection = manager.Context.PeCoreContext.GetCoreObjectCollection(this.GetPeMemberSelector(manager), this.CollectionFlag);

            if (collection != null)
            {
                this.SetupCoreObjectCollection(collection);
            }

            // A custom comparer wraps the collection in SortedCoreObjectCollection, which orders
            // it with that comparer.
            if (collection != null && this.m_SortCriteria.CustomComparer != null)
            {
                return new Siemens.Welrator.Hmi.Utah.Common.Base.Collections.SortedCoreObjectCollection(collection, this.m_SortCriteria.CustomComparer);
            }

            return collection;
        }
        #endregion WPE Support
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            return this.MatchesFilter(hmiObject, this.m_Filters);
        }
        /// <summary>
        /// AND over all filters, stopping at the first one that fails. A null list, an empty list
        /// or null entries all pass, so no filters means every object matches.
        /// </summary>
        public virtual bool MatchesFilter(IHmiObject hmiObject, IList<IMemberSelectorFilter> theFilters)
        {
            if (theFilters != null)
            {
                for (int i = 0; i < theFilters.Count; i++)
                {
                    IMemberSelectorFilter filter = theFilters[i];
                    if (filter != null)
                    {
                        if (!filter.MatchesFilter(hmiObject))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        public virtual FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            // Builds an AndFilter over the current filter list, owned by this selector, and lets
            // it produce the expression for the given iterator.
            return new AndFilter(this.m_Filters)
            { MemberSelector = this }.GetFilterExpression(manager, iterator);
        }
        public virtual IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            // These three members delegate to MemberSelectorHelpers with the current filter list.
            return MemberSelectorHelpers.GetIterators(this.m_Filters, iterator, manager);
        }
        public virtual IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return MemberSelectorHelpers.GetStartObjects(this.m_Filters, null, manager);
        }
        public virtual bool IterateOverSpecificTypes()
        {
            return MemberSelectorHelpers.IterateOverSpecificTypes(this.m_Filters);
        }

        #region IMemberSelectorFilter Member

        /// <summary>
        /// Explicit implementation, used when this selector is nested inside another one.
        /// </summary>
        IHmiObjectMemberSelector IMemberSelectorFilter.MemberSelector
        {
            get
            {
                return this.m_MemberSelector;
            }
            set
            {
                this.m_MemberSelector = value;
            }
        }
        public Guid FilterId
        {
            get
            {
                return this.m_FilterId;
            }
        }
        #endregion
        #region IBrowsingFilter Implementation

        public bool MatchesFilter(IBrowsable browsable)
        {
            // These public members delegate to virtual Do methods so derived selectors can change
            // the behavior.
            return this.DoMatchesFilter(browsable);
        }
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return this.DoGetExpressionTree(treeGenerator);
        }
        IBrowsingFilter IBrowsingFilter.Clone()
        {
            // Clone returns a MemberSelector, which implements IBrowsingFilter.
            return Clone() as IBrowsingFilter;
        }
        public virtual bool DoMatchesFilter(IBrowsable browsable)
        {
            // Filters that are not IBrowsingFilter are skipped. The result is the AND of the
            // others, and true when there are none.
            if (this.Filters == null)
            {
                return true;
            }

            bool resultingBool = true;
            foreach (IMemberSelectorFilter filter in this.Filters)
            {
                if (filter is IBrowsingFilter)
                {
                    resultingBool = ((IBrowsingFilter)filter).MatchesFilter(browsable);

                    if (!resultingBool)
                    {
                        break;
                    }
                }
            }

            return resultingBool;
        }
        public virtual object DoGetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            if (this.Filters == null)
            {
                return null;
            }

            object resultingExpressionTree = null;

            foreach (IMemberSelectorFilter filter in this.Filters)
            {
                if (filter is IBrowsingFilter)
                {
                    object newExpressionTree = ((IBrowsingFilter)filter).GetExpressionTree(treeGenerator);

                    if (newExpressionTree != null)
                    {
                        // Trees are combined left to right. Example: filters A, B, C yield
                        // And(And(A, B), C). Null trees are skipped, and null is returned when no
                        // filter gives a tree.
                        resultingExpressionTree = resultingExpressionTree != null ? treeGenerator.AndOperation(resultingExpressionTree, newExpressionTree) : newExpressionTree;
                    }
                }
            }

            return resultingExpressionTree;
        }

        #endregion IBrowsingFilter Implementation
        #region Private Implementation
        private SorterInterpreter SorterInterpreter
        {
            get
            {
                // Created on first use and initialized with the current sorter string. Later
                // changes are pushed into it by the SorterString and SortCriteria setters.
                if (this.m_SorterInterpreter == null)
                {
                    this.m_SorterInterpreter = new SorterInterpreter();
                    this.m_SorterInterpreter.SetSorter(this.m_SortCriteria.SorterString);
                }

                return this.m_SorterInterpreter;
            }
        }

        private bool UseTRefFilter(Siemens.Automation.ObjectFrame.Filter.SortCondition sortCondition, Siemens.Automation.ObjectFrame.Filter.Iterator iteratorToUse)
        {
            // True as soon as any sort criterion refers to an iterator other than the selection
            // iterator, compared by reference. Empty conditions give false.
            foreach (Siemens.Automation.ObjectFrame.Filter.ISortCriteria it in sortCondition.Conditions)
            {
                if (!System.Object.ReferenceEquals(it.Iterator, iteratorToUse))
                {
                    return true;
                }
            }
            return false;
        }

        private FilterCondition GetFilterWhereClause(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.SortCondition sortCondition, Siemens.Automation.ObjectFrame.Filter.Iterator iteratorToUse)
        {
            FilterExpression filter = this.GetFilterExpression(manager, iteratorToUse);

            // When sorting uses another iterator, the condition ISTREF(iterator) = false is ANDed
            // onto the filter expression, or used alone if there is none.
            if (this.UseTRefFilter(sortCondition, iteratorToUse))
            {
                FilterExpression istRefExpr = new EqualExpression(FunctionExpression.CreateISTREF(iteratorToUse), new Siemens.Automation.ObjectFrame.Filter.ConstantExpression(false));
                if (null == filter)
                {
                    filter = istRefExpr;
                }
                else
                {
                    filter = new LogicalAndExpression(filter, istRefExpr);
                }
            }

            // Null when neither filters nor the ISTREF condition produced anything, so the query
            // gets no where clause.
            if (null == filter)
            {
                return null;
            }
            else
            {
                return new FilterCondition(manager.Context.PeCoreContext, filter);
            }
        }
        protected override IHmiObject DoGetDevice()
        {
            // The base result is preferred. Otherwise the first filter that yields a device wins:
            // DeviceFilter's Device, the device of ParentFilter's first handle, or TargetFilter's
            // HmiDevice. Filters that yield null are passed over.
            IHmiObject result = base.DoGetDevice();
            if (result == null)
            {
                IHmiObject device = null;
                if (this.Filters != null)
                {
                    foreach (object item in this.Filters)
                    {
                        DeviceFilter deviceFilter = item as DeviceFilter;
                        if (deviceFilter != null)
                        {
                            device = deviceFilter.Device;
                        }
                        else
                        {
                            ParentFilter parentFilter = item as ParentFilter;
                            if (parentFilter != null)
                            {
                                if (parentFilter.Handles.Count > 0)
                                {
                                    device = HmiObjectConstants.GetHmiDeviceFromHandle(parentFilter.Handles[0]);
                                }
                            }
                            else
                            {
                                TargetFilter targetFilter = item as TargetFilter;
                                if (targetFilter != null)
                                {
                                    device = targetFilter.HmiDevice;
                                }
                            }
                        }

                        if (device != null)
                        {
                            result = device;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        private IObjectTypeInfo GetPeObjectType(IHmiObjects manager)
        {
            // The explicit PeObjectType wins. Without it, the manager's type info is used, and
            // null is returned when there is no manager.
            if (this.m_PeObjectType == null)
            {
                if (manager == null)
                {
                    return null;
                }

                return manager.ManagerInfo.PeObjectTypeInfo;
            }
            return this.m_PeObjectType;
        }

        #endregion Private Implementation
    }
}
