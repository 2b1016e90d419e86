using Siemens.Automation.Basics.Events;
using Siemens.Automation.ObjectFrame.Events;
using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// This class represents a connected part of a hierarchical collection. If hierarchical
    /// related operations are executed on the collection this changes the parts usually
    /// denoted childs in a hierarchical collection.
    /// </summary>
    public sealed class ChildCollectionSegment: CollectionSegment
    {
        /// <summary>
        /// The child list this segment views; it is never null, as the constructor rejects null,
        /// and it is owned here, so it is disposed together with the segment.
        /// </summary>
        private IList m_AssociatedCollection;
        private object m_Parent;

        /// <summary>
        /// Offset added to every index while collapse notifications run. It stays 0 at all other
        /// times, so the segment then maps one to one onto the child list.
        /// </summary>
        private int m_TempStartIndex;
        /// <summary>
        /// Count of rows still reported as present during collapse or expansion notifications. It
        /// is reset to 0 once the notifications are done.
        /// </summary>
        private int m_TempLength;

        /// <summary>
        /// The parent object must already be in parentCollection, otherwise an ArgumentException is
        /// thrown. The child-sort criteria are copied into the child list before any event handlers
        /// are hooked.
        /// </summary>
        internal ChildCollectionSegment(HierarchicalCoreCollectionWrapper parentCollection, IList childCollection, object parent)
            : base(parentCollection)
        {
            if (null == parentCollection)
            {
                throw new ArgumentNullException("parentCollection");
            }
            if (null == childCollection)
            {
                throw new ArgumentNullException("childCollection");
            }
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            m_AssociatedCollection = childCollection;
            m_Parent = parent;

            // check if parent is element of parent collection
            if (0 > ParentIndex)
            {
                throw new ArgumentException("Parent is not element of the main collection.");
            }

            // handle custom sorting
            IHmiObjectCollection2 parent_collection = ParentCollection as IHmiObjectCollection2;
            // Sorting is only applied when the parent collection has a hierarchy manager and
            // exposes a member selector; otherwise the child list keeps its own order.
            if (null != ParentCollection.HierarchyManager && null != parent_collection)
            {
                MemberSelectorSortCriteria msc = ParentCollection.HierarchyManager.GetSortCriteriaForChilds(parent_collection.MemberSelector as MemberSelector);
                // Sort criteria are applied only when either a sorter string or a custom comparer
                // is set, so an empty criteria never replaces the child's existing sorting.
                if (!string.IsNullOrEmpty(msc.SorterString) || null != msc.CustomComparer)
                {
                    IHmiObjectCollection child_collection = AssociatedCollection as IHmiObjectCollection;
                    if (null != child_collection && null != child_collection.MemberSelector)
                    {
                        // set the sort criteria
                        child_collection.MemberSelector.SortCriteria = msc;
                    }
                }
            }

            // add event hooks
            HookEvents();
        }

        /// <summary>
        /// Yields true or false depending on whether this segment of the collection is a child segment or not.
        /// </summary>
        /// <remarks>
        /// A collection segment is a child segment if it is created via the ExpandRow method
        /// on a hierachical collection wrapper. Except for the first segment all segments create
        /// via the ExpandRow methods are child segments.
        /// </remarks>
        public override bool IsChildSegment
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are unhooked before the child list is disposed, so a disposed list can no
            // longer call back into this segment.
            if (disposing)
            {
                UnhookEvents();
                if (AssociatedCollection is IDisposable)
                {
                    (AssociatedCollection as IDisposable).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override bool Contains(object value)
        {
            // Checks the whole child list and ignores m_TempStartIndex, so an item already
            // reported as removed during a collapse still counts as contained.
            return AssociatedCollection.Contains(value);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override int IndexOf(object value)
        {
            // Subtracts the collapse offset; with 2 rows already reported removed, the child item
            // at position 3 gives index 1.
            return AssociatedCollection.IndexOf(value) - m_TempStartIndex;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override void Insert(int index, object value)
        {
            // The index is relative to the segment; while notifications are not running the offset
            // is 0 and the index goes straight through to the child list.
            AssociatedCollection.Insert(m_TempStartIndex + index, value);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override void RemoveAt(int index)
        {
            AssociatedCollection.RemoveAt(m_TempStartIndex + index);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override object GetAt(int index)
        {
            return AssociatedCollection[m_TempStartIndex + index];
        }

        /// <summary>
        /// Yields the length of the segment if it is an expanded child segment
        /// or yields 0 if it is a collapse or invisible child segment, or the
        /// actual length of the first segment.
        /// </summary>
        public override int Length
        {
            // The full child count, except while collapse or expansion notifications run, when only
            // the rows still reported as present count. Unlike the main segment it has no stored
            // length, so rows added to the child list show up here right away.
            get
            {
                if (0 < m_TempLength || 0 < m_TempStartIndex)
                {
                    return m_TempLength;
                }
                return AssociatedCollection.Count;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public object Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int ParentIndex
        {
            // Looked up again on every call. It gives a negative value once the parent is no
            // longer in the parent collection.
            get
            {
                return ParentCollection.IndexOf(m_Parent);
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int NotifyListenersOfCollapsingAndCollectDelayedEvents(bool hasListeners, bool collectDelayedArgs, ref RecordEventArgs delayedArgs)
        {
            // Reports every child row as removed, one at a time and always from the front. Returns
            // how many rows the segment held. The child list itself is left unchanged.
            int associated_collection_count = Length;

            // analogous to the way rows are collapsed in hierarchical filtered lists
            // (i.e. the last row is deleted 1st, then the second last...) the rows are
            // collapsed by removing them again and again from the start of the segment.
            m_TempStartIndex = 0;
            // Example: with 3 children, GetAt(0) returns children 0, 1 and 2 in turn, because the
            // offset grows by 1 after each row.
            m_TempLength = associated_collection_count;

            // collapse the rows one by one
            while (0 < m_TempLength)
            {
                // notify listeners of the row changes (simulate removal of the rows)
                HmiObjectHandle hoh = ParentCollection.HmiObjectHandleTransformer.Transform(GetAt(0)) as HmiObjectHandle;

                // adjust start id but decrease length
                m_TempStartIndex++;
                m_TempLength--;

                // Event arguments are only built when someone will actually use them.
                if (hasListeners || collectDelayedArgs)
                {
                    EventArgs args = new HmiObjectEventArgs(hoh);
                    if (hasListeners)
                    {
                        ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectRemovedEvent, this, args as HmiObjectEventArgs);
                    }
                    if (collectDelayedArgs)
                    {
                        // The first record creates the shared delayed-event container; every later
                        // record, including those from other segments passed in by ref, is
                        // appended to it.
                        if (null == delayedArgs)
                        {
                            delayedArgs = new RecordEventArgs(this, args);
                        }
                        else
                        {
                            delayedArgs.AddRecord(this, args);
                        }
                    }
                }
            }

            // reset control vars
            m_TempStartIndex = 0;
            m_TempLength = 0;

            return associated_collection_count;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int NotifyListenersOfExpansionAndCollectDelayedEvents(bool hasListeners, bool collectDelayedArgs, ref RecordEventArgs delayedArgs)
        {
            // control var used to deal with already expanded rows
            m_TempLength = 0;

            // Reports every child row as added, in order. Returns the child count. The offset
            // stays 0, so GetAt(i) reads child i directly.
            for (int i = 0; i < AssociatedCollection.Count; ++i)
            {
                // mind the overlaps of expanded nodes
                m_TempLength++;

                HmiObjectHandle hoh = ParentCollection.HmiObjectHandleTransformer.Transform(GetAt(i)) as HmiObjectHandle;

                EventArgs args = new HmiObjectEventArgs(hoh);
                if (hasListeners)
                {
                    ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectAddedEvent, this, args as HmiObjectEventArgs);
                }

                if (collectDelayedArgs)
                {
                    if (null == delayedArgs)
                    {
                        delayedArgs = new RecordEventArgs(this, args);
                    }
                    else
                    {
                        delayedArgs.AddRecord(this, args);
                    }
                }
            }

            // reset control var
            m_TempLength = 0;

            return AssociatedCollection.Count;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int ExpandRowInAssocCollection(IHmiObject hmiObject)
        {
            // Only expands when the child list is itself hierarchical; otherwise it returns 0 and
            // nothing changes.
            int expand_count = 0;
            IHmiObjectHierarchy parent_collection = AssociatedCollection as IHmiObjectHierarchy;
            if (null != parent_collection && parent_collection.HasHierarchy)
            {
                expand_count = parent_collection.ExpandRow(hmiObject);
            }
            return expand_count;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int CollapseRow(IHmiObject hmiObject)
        {
            // Same rule as expanding: a child list that is not hierarchical gives 0.
            int collapse_count = 0;
            IHmiObjectHierarchy parent_collection = AssociatedCollection as IHmiObjectHierarchy;
            if (null != parent_collection && parent_collection.HasHierarchy)
            {
                collapse_count = parent_collection.CollapseRow(hmiObject);
            }
            return collapse_count;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override IList AssociatedCollection
        {
            get
            {
                // Every member that reads the child list goes through this check, so any use after
                // Dispose throws ObjectDisposedException.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("This instance has been disposed.");
                }
                return m_AssociatedCollection;
            }
        }

        // --- event handling ---

        private void HookEvents()
        {
            // A core-event source is hooked as a single combined change event. Only if the list is
            // not one are the three separate HMI object events used. UnhookEvents must test in the
            // same order.
            if (AssociatedCollection is Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents)
            {
                (AssociatedCollection as Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents).CollectionChangedEvent += new CollectionChangedEventHandler(HandleCollectionChanged);
            }
            else if (AssociatedCollection is IHmiObjectCollectionEvents)
            {
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectAddedEvent += new HmiObjectEventHandler(HandleHmiObjectAdded);
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectRemovedEvent += new HmiObjectEventHandler(HandleHmiObjectRemoved);
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectPositionChangedEvent += new HmiObjectEventHandler(HandleHmiObjectPositionChanged);
            }
        }

        private void UnhookEvents()
        {
            if (AssociatedCollection is Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents)
            {
                (AssociatedCollection as Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents).CollectionChangedEvent -= new CollectionChangedEventHandler(HandleCollectionChanged);
            }
            else if (AssociatedCollection is IHmiObjectCollectionEvents)
            {
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectAddedEvent -= new HmiObjectEventHandler(HandleHmiObjectAdded);
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectRemovedEvent -= new HmiObjectEventHandler(HandleHmiObjectRemoved);
                (AssociatedCollection as IHmiObjectCollectionEvents).ObjectPositionChangedEvent -= new HmiObjectEventHandler(HandleHmiObjectPositionChanged);
            }
        }

        private void HandleCollectionChanged(object sender, Siemens.Automation.ObjectFrame.Events.CoreObjectCollectionChangedEventArgs args)
        {
            // Only hinted changes are passed on; a change event without hints is ignored.
            if (args.HasHints && null != args.Hints)
            {
                foreach (CoreObjectCollectionEventArgs hint_args in args.Hints)
                {
                    switch (hint_args.Reason)
                    {
                        case CollectionEventReason.ObjectAdded:
                            HandleCoreObjectAdded(sender, hint_args);
                            break;
                        case CollectionEventReason.ObjectRemoved:
                            HandleCoreObjectRemoved(sender, hint_args);
                            break;
                        case CollectionEventReason.ObjectPositionChanged:
                            HandleCoreObjectPositionChanged(sender, hint_args);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The wrapper updates its segments before the events are raised again, so listeners see
        /// segment positions that already match the change.
        /// </summary>
        private void HandleCoreObjectAdded(object sender, CoreObjectCollectionEventArgs args)
        {
            // let collection wrapper do handling of segments
            ParentCollection.HandleObjectAddedInSegment(sender, new HmiObjectEventArgs(args), this);

            // re-raise
            ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectAddedEvent, sender, new HmiObjectEventArgs(args));
            ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectAddedEvent, sender, new HmiObjectEventArgs(args));
        }

        private void HandleCoreObjectRemoved(object sender, CoreObjectCollectionEventArgs args)
        {
            // A nested hierarchical child list first updates its own first segment, so nested
            // segments stay in step before this level reacts.
            HierarchicalCoreCollectionWrapper hierarchical_collection = AssociatedCollection as HierarchicalCoreCollectionWrapper;
            if (null != hierarchical_collection && hierarchical_collection.HasSegments)
            {
                hierarchical_collection.HandleObjectRemovedInSegment(sender, new HmiObjectEventArgs(args), hierarchical_collection.FirstSegment as CollectionSegment);
            }

            // let collection wrapper do handling of segments
            if (!IsDisposed)
            {
                // The nested handling above can dispose this segment, so IsDisposed is checked
                // again before each later step.
                ParentCollection.HandleObjectRemovedInSegment(sender, new HmiObjectEventArgs(args), this);
            }

            // re-raise
            if (!IsDisposed)
            {
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectRemovedEvent, sender, new HmiObjectEventArgs(args));
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectRemovedEvent, sender, new HmiObjectEventArgs(args));
            }
        }

        /// <summary>
        /// Re-raised without any segment update, because a position change does not alter segment
        /// lengths.
        /// </summary>
        private void HandleCoreObjectPositionChanged(object sender, CoreObjectCollectionEventArgs args)
        {
            // re-raise
            ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectPositionChangedEvent, sender, new HmiObjectEventArgs(args));
            ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectPositionChangedEvent, sender, new HmiObjectEventArgs(args));
        }

        // --- compatibility handlers ---

        void HandleHmiObjectAdded(object sender, HmiObjectEventArgs args)
        {
            // let collection wrapper do handling of segments
            ParentCollection.HandleObjectAddedInSegment(sender, args, this);

            // re-raise
            if (!IsDisposed)
            {
                // HandleObjectAddedInSegment can dispose this segment, so the re-raise is skipped
                // in that case.
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectAddedEvent, sender, args);
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectAddedEvent, sender, args);
            }
        }

        void HandleHmiObjectRemoved(object sender, HmiObjectEventArgs args)
        {
            HierarchicalCoreCollectionWrapper hierarchical_collection = AssociatedCollection as HierarchicalCoreCollectionWrapper;
            if (null != hierarchical_collection && hierarchical_collection.HasSegments)
            {
                hierarchical_collection.HandleObjectRemovedInSegment(sender, new HmiObjectEventArgs(args), hierarchical_collection.FirstSegment as CollectionSegment);
            }

            // let collection wrapper do handling of segments
            if (!IsDisposed)
            {
                ParentCollection.HandleObjectRemovedInSegment(sender, args, this);
            }

            // re-raise
            if (!IsDisposed)
            {
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectRemovedEvent, sender, args);
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectRemovedEvent, sender, args);
            }
        }

        void HandleHmiObjectPositionChanged(object sender, HmiObjectEventArgs args)
        {
            // re-raise
            if (!IsDisposed)
            {
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.ObjectPositionChangedEvent, sender, args);
                ParentCollection.InvokeEvent(SimpleCoreCollectionWrapper.EventNames.DelayedObjectPositionChangedEvent, sender, args);
            }
        }
    }
}
