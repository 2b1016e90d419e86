using System;
using System.Collections;
using Siemens.Automation.Basics;
using System.Collections.Generic;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    public class HierarchicalCoreCollectionWrapper : SimpleCoreCollectionWrapper, IHierarchicalCollection
    {
        #region Constructors / Initializer
        public HierarchicalCoreCollectionWrapper(ICoreObjectCollection coreCollection, IHmiObjectCollectionParams collectionParams, IHmiHierarchyManager hierarchyManager)
            : base(coreCollection, collectionParams)
        {
            m_HierarchyManager = hierarchyManager;

            m_HmiObjectHandleTransformer = new HmiObjectHandleTransformer();
            // ReturnBase is passed to the transformer, so objects are produced in the form this
            // wrapper returns.
            m_HmiObjectTransformer = new HmiObjectTransformer(ReturnBase);

            // register this collection at the hierarchy manager
            AttachCollection(this);
        }
        #endregion
        #region CollectionWrapper implementations
        /// <summary>
        /// Returns an enumerator that iterates through the collection of HmiObjectHandles.
        /// </summary>
        /// <returns>
        /// An System.Collections.IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        public override System.Collections.IEnumerator GetHmiObjectHandleEnumerator()
        {
            // Segment-aware enumeration is needed only while at least one row is expanded;
            // otherwise the base collection is enumerated directly.
            if (HasSegments)
            {
                IEnumerator<HmiObjectHandle> handleEnumerator = new ListEnumerator<HmiObjectHandle>(this, false, m_HmiObjectHandleTransformer);
                return handleEnumerator;
            }
            else
            {
                return base.GetHmiObjectHandleEnumerator();
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            if (HasSegments)
            {
                if (!ReturnHandles)
                {
                    IEnumerator<IHmiObject> hmiObjectEnumerator = new ListEnumerator<IHmiObject>(this, false, m_HmiObjectTransformer);
                    return hmiObjectEnumerator;
                }
                else
                {
                    IEnumerator<HmiObjectHandle> handleEnumerator = new ListEnumerator<HmiObjectHandle>(this, false, m_HmiObjectHandleTransformer);
                    return handleEnumerator;
                }
            }
            else
            {
                return base.GetEnumerator();
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                if (HasSegments)
                {
                    return Segment_Count();
                }
                else
                {
                    return base.Count;
                }
            }
        }

        /// <summary>
        /// Removes all the elements from the collection.
        /// </summary>
        public override void Clear()
        {
            // Both the base items and the segment chain are cleared, so no segment keeps pointing
            // into removed elements.
            base.Clear();
            Segment_Clear();
        }

        /// <summary>
        /// Determines whether an element is in the collection.
        /// </summary>
        /// <param name="value">The element to locate in the collection.</param>
        /// <returns>true if the element is found in the collection; otherwise, false.</returns>
        public override bool Contains(object value)
        {
            if (HasSegments)
            {
                return Segment_Contains(GetCoreObjectFromObject(value, false));
            }
            else
            {
                return base.Contains(value);
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">The item to locate in the collection.</param>
        /// <returns>
        /// The index of a specific item in the collection, if the item is found; 
        /// otherwise, -1.
        /// </returns>
        public override int IndexOf(object value)
        {
            if (HasSegments)
            {
                return Segment_IndexOf(GetCoreObjectFromObject(value, false));
            }
            else
            {
                return base.IndexOf(value);
            }
        }

        /// <summary>
        /// Inserts an item at a specified index in the collection.
        /// </summary>
        /// <param name="index">The index at which value should be inserted.</param>
        /// <param name="value">The object to insert in the collection.</param>
        public override void Insert(int index, object value)
        {
            if (HasSegments)
            {
                // Count here covers the flattened rows, so index may be equal to Count to append
                // at the end.
                if (index < 0 || index > Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                Segment_Insert(index, GetCoreObjectFromObject(value, false));
            }
            else
            {
                base.Insert(index, value);
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The object to remove from the collection.</param>
        public override void Remove(object value)
        {
            if (HasSegments)
            {
                Segment_Remove(GetCoreObjectFromObject(value, false));
            }
            else
            {
                base.Remove(value);
            }
        }

        /// <summary>
        /// Removes the item at a specified index in the collection.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        public override void RemoveAt(int index)
        {
            if (HasSegments)
            {
                Segment_RemoveAt(index);
            }
            else
            {
                base.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns the HmiObject with the specified index.
        /// </summary>
        /// <param name="index">The zero based index.</param>
        /// <returns>Returns the HmiObject with the specified index.</returns>
        public override IHmiObject GetAt(int index)
        {
            if (HasSegments)
            {
                return (IHmiObject)m_HmiObjectTransformer.Transform(this.Segment_GetAt(index));
            }
            else
            {
                return base.GetAt(index);
            }
        }

        /// <summary>
        /// Returns the HmiObjectHandle with the specified index.
        /// </summary>
        /// <param name="index">The zero based index.</param>
        /// <returns>Returns the HmiObjectHandle with the specified index.</returns>
        public override HmiObjectHandle GetHandleAt(int index)
        {
            if (HasSegments)
            {
                // Out-of-range indexes give null instead of throwing.
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                else
                {
                    return (HmiObjectHandle)m_HmiObjectHandleTransformer.Transform(Segment_GetAt(index));
                }
            }
            else
            {
                return base.GetHandleAt(index);
            }
        }
        #endregion
        #region Hierarchy Methods

        /// <summary>
        /// This method sets the Hierarchy manager which will
        /// be used to obtain hierarchical information
        /// </summary>
        public void SetHierarchyManager(IHmiHierarchyManager hierarchyManager)
        {
            m_HierarchyManager = hierarchyManager;
            m_UseHierarchy = true;
            DetachCollection(this);
            AttachCollection(this);
        }

        /// <summary>
        /// The core collection this collection wraps
        /// </summary>
        public override ICoreObjectCollection CoreCollection
        {
            get
            {
                return base.CoreCollection;
            }
            set
            {
                // The collection is detached while the core collection is swapped and attached
                // again afterwards.
                DetachCollection(this);
                // set core collection
                base.CoreCollection = value;

                AttachCollection(this);
            }
        }

        /// <summary>
        /// Initialization of partial collections is not executed in constructor
        /// because HmiHierarchyManager has not been created at this time
        /// </summary>
        protected virtual void DoMemberSelectorChanged(object sender, MemberSelectorChangedEventArgs args)
        {
            if (HasSegments)
            {
                // at this point partial segments are already allocated.
                // We clear the list and create some segments again.
                // We take care that allocated partial segments are not invalidated during this method.
                List<ChildCollectionSegment> partialSegments = new List<ChildCollectionSegment>();

                CollectionSegment segment = m_FirstSegment;
                while (segment != null)
                {
                    if (segment.IsChildSegment)
                    {
                        partialSegments.Add((ChildCollectionSegment)segment);
                    }

                    segment = segment.Next;
                }

                m_FirstSegment = new FirstCollectionSegment(this);

                // To sort childs the hierarchy manager returns the sort criteria for the childs and here we use it to sort the child collections.
                MemberSelectorSortCriteria sortCriteria = m_HierarchyManager.GetSortCriteriaForChilds((MemberSelector)sender);
                // Sort criteria are passed on only when there is something to sort by.
                if (!String.IsNullOrEmpty(sortCriteria.SorterString) || sortCriteria.CustomComparer != null)
                {
                    foreach (ChildCollectionSegment segmentPartial in partialSegments)
                    {
                        IHmiObjectCollection collection = segmentPartial.AssociatedCollection as IHmiObjectCollection;
                        if (null != collection && null != collection.MemberSelector)
                        {
                            collection.MemberSelector.SortCriteria = sortCriteria;
                        }
                    }
                }

                // Search expanded objects in my collection and link partialCollections.
                if (0 < partialSegments.Count)
                {
                    // Rebuilds the chain from the core collection order and puts the existing
                    // child segments back after their parent rows, so that expanded rows stay
                    // expanded.
                    MainCollectionSegment partialFirstSearchSegment = m_FirstSegment;

                    int offset = 0;
                    int uniqueListCount = 0;
                    for (int i = 0; i < ((ICollection)CoreCollection).Count; i++)
                    {
                        uniqueListCount++;
                        // Each row visited extends the current main segment by one until an
                        // expanded row ends it.
                        partialFirstSearchSegment.SetLength(uniqueListCount);

                        ICoreObject coreObject = CoreCollection[i];
                        IList list = this.GetChildCollection(HmiObjectConstants.GetHmiObjectFromCoreObject(coreObject));
                        if (null != list && 0 < list.Count)
                        {
                            // Yes search is expanded.
                            // Find the associated ChildCollectionSegment.
                            ChildCollectionSegment associatedSegment = null;
                            for (int iSegment = 0; iSegment < partialSegments.Count && null == associatedSegment; iSegment++)
                            {
                                ChildCollectionSegment candidateSegment = partialSegments[iSegment];
                                // A child segment is matched to its parent through the first
                                // element of the child collection.
                                if (-1 < candidateSegment.AssociatedCollection.IndexOf(list[0]))
                                {
                                    associatedSegment = candidateSegment;
                                    // Removing the match means each child segment is linked at
                                    // most once.
                                    partialSegments.Remove(candidateSegment);
                                }
                            }

                            if (null != associatedSegment)
                            {
                                // Append associatedSegment..
                                partialFirstSearchSegment.Next = associatedSegment;
                                if (i + 1 < ((ICollection)CoreCollection).Count)
                                {
                                    // .. and append the rest of the list.
                                    MainCollectionSegment nextMainSegment = new MainCollectionSegment(this, i + 1, 0);
                                    uniqueListCount = 0;
                                    associatedSegment.Next = nextMainSegment;
                                    nextMainSegment.Next = null;
                                    partialFirstSearchSegment = nextMainSegment;
                                }
                                else
                                {
                                    associatedSegment.Next = null;
                                }

                                offset += associatedSegment.AssociatedCollection.Count;
                            }
                        }

                        offset++;
                    }//for i
                } //if partialCollections exists
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detach from the manager before the segments are disposed, so no hierarchy event
                // reaches a chain that is being torn down.
                this.DetachCollection(this);
                Segment_Dispose(disposing);
            }

            base.Dispose(disposing);
        }

        #endregion
        #region IHmiObjectHierarchy Members

        /// <summary>
        /// This method returns the parent of the specified Object
        /// </summary>
        /// <param name="rootHandle">handle of object where child-parent hierarchy is rooted</param>
        /// <param name="o">the Object</param>
        /// <returns>the parent of the specified Object</returns>
        public object GetParent(HmiObjectHandle rootHandle, IHmiObject o)
        {
            if (null == o)
            {
                return null;
            }
            else if (!UseHierarchy)
            {
                return null;
            }
            else
            {
                return m_HierarchyManager.GetParent(rootHandle, o);
            }
        }

        /// <summary>
        /// Gets the level by which the object is shifted in the collection.
        /// </summary>
        /// <param name="rootHandle">handle of object where the hierarchy is rooted</param>
        /// <param name="o">the object</param>
        /// <returns>the level of the hierarchy on which relations between objects will be queried.</returns>
        public int GetHierarchyLevel(HmiObjectHandle rootHandle, IHmiObject o)
        {
            if (!UseHierarchy)
            {
                return 0;
            }
            else
            {
                return m_HierarchyManager.GetHierarchyLevel(rootHandle, o);
            }
        }

        public MemberSelectorSortCriteria GetSortCriteriaForChilds(MemberSelector parentMemberSelector)
        {
            if (!UseHierarchy)
            {
                return default(MemberSelectorSortCriteria);
            }
            else
            {
                return m_HierarchyManager.GetSortCriteriaForChilds(parentMemberSelector);
            }
        }

        /// <summary>
        /// This property indicates hierarchy support.
        /// </summary>
        public bool HasHierarchy
        {
            get
            {
                return null != m_HierarchyManager;
            }
        }

        /// <summary>
        /// Shows the use of hierarchies. Don't change the property on the fly.
        /// If not, the collection maybe corrupts!
        /// </summary>
        public bool UseHierarchy
        {
            get
            {
                // A hierarchy is used only when a manager is present and hierarchy use is switched
                // on.
                return HasHierarchy && m_UseHierarchy;
            }
            set
            {
                m_UseHierarchy = value;
            }
        }

        /// <summary>
        /// Registers a collection for event handling.
        /// </summary>
        /// <param name="collection">collection to be registered</param>
        public void AttachCollection(IHierarchicalCollection collection)
        {
            if (null != m_HierarchyManager)
            {
                m_HierarchyManager.AttachCollection(collection);
            }
        }

        /// <summary>
        /// Unregisters a collection for event handling.
        /// </summary>
        /// <param name="collection">collection to be unregistered</param>
        public void DetachCollection(IHierarchicalCollection collection)
        {
            if (null != m_HierarchyManager)
            {
                m_HierarchyManager.DetachCollection(this);
            }
        }
        #region IHierarchicalCollection Members


        /// <summary>
        /// This method is called whenever the hierarchy of an object, observed
        /// by this collection has changed.
        /// </summary>
        /// <param name="objectsWhoseHierarchyHasChanged">Hierarchy object</param>
        public void HierarchyChanged(IDictionary<HmiObjectHandle, bool> objectsWhoseHierarchyHasChanged)
        {
            if (objectsWhoseHierarchyHasChanged == null)
            {
                throw new ArgumentNullException("objectsWhoseHierarchyHasChanged");
            }

            RecordEventArgs delayedArgs = null;

            // All changed objects are put into one delayed event, so listeners get one
            // notification per call.
            foreach (KeyValuePair<HmiObjectHandle, bool> item in objectsWhoseHierarchyHasChanged)
            {
                if (delayedArgs == null)
                {
                    delayedArgs = new RecordEventArgs(item.Key, new HmiObjectEventArgs(item.Key));
                }
                else
                {
                    delayedArgs.AddRecord(item.Key, new HmiObjectEventArgs(item.Key));
                }
            }

            // When the dictionary is empty, delayedArgs stays null and the event is still raised.
            InvokeEvent(EventNames.DelayedHierarchyChangedEvent, this, delayedArgs);
        }
        #endregion
        #region IExpandCollapse Members

        /// <summary>
        /// Collapses all rows in the collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">The collection does not support a hierarchy.</exception>
        public void CollapseAllRows()
        {
            if (!HasHierarchy)
            {
                throw new InvalidOperationException("Cannot expand all rows because the collection does not support a hierarchy.");
            }

            if (null == m_FirstSegment)
            {
                return;
            }

            RecordEventArgs delayedEvent = null;
            bool areDelayedObjectRemovedSubscribers = HasListeners(EventNames.DelayedObjectRemovedEvent);

            CollectionSegment currentSegment = m_FirstSegment.Next;
            while (currentSegment != null)
            {
                if (!currentSegment.IsChildSegment)
                {
                    currentSegment = currentSegment.Next;
                }
                else
                {
                    // Events are collected across all collapsed segments and fired once at the
                    // end.
                    TriggerSegmentCollapsingAndCollectDelayedEvents(currentSegment as ChildCollectionSegment, areDelayedObjectRemovedSubscribers, ref delayedEvent);

                    // Each child segment is merged away right after it is disposed, so the loop
                    // goes on from the first segment's new Next.
                    currentSegment.Dispose();

                    if (null != currentSegment.Next)
                    {
                        Segment_Join(m_FirstSegment, currentSegment.Next);
                        currentSegment = m_FirstSegment.Next;
                    }
                    else
                    {
                        currentSegment = null;
                    }
                }
            }

            // All segments are gone, so the collection falls back to the plain wrapped collection.
            this.m_FirstSegment = null;

            if (null != delayedEvent)
            {
                InvokeEvent(EventNames.DelayedObjectRemovedEvent, this, delayedEvent);
            }
        }


        public int CollapseRow(IHmiObject hmiObject)
        {
            if (!HasHierarchy)
            {
                throw new InvalidOperationException("Cannot collapse row because the collection does not support a hierarchy.");
            }

            int removedElements = 0;

            Int32 index = -1;
            ICoreObject value = GetCoreObjectFromObject(hmiObject, false);
            CollectionSegment segmentContainingObject = FindSegmentContainingGivenObjectInSegmentHierarchy(value, out index); 
            if (null == segmentContainingObject)
            {
                return removedElements;
            }


            // 1. The object to collapse is member of a MainCollectionSegment.
            //    In this case we search for the nextSegment. If this is a ChildCollectionSegment we have to remove it .
            if (!segmentContainingObject.IsChildSegment)
            {

                // 1.1 The object is not the last member in segment.
                //     -> There is no need to collapse anything.
                if (!IsAtLastPositionOfSegment(segmentContainingObject, index))
                {
                    return removedElements;
                }
                else
                {
                    CollectionSegment childSegmentToRemove = segmentContainingObject.Next;

                    if (!IsChildSegmentOrNull(childSegmentToRemove))
                    {
                        return removedElements;
                    }
                    else
                    {
                        bool areDelayedObjectRemovedSubscribers = HasListeners(EventNames.DelayedObjectRemovedEvent);
                        RecordEventArgs delayedEvent = null;

                        // Trigger collapsing and collect delayed events
                        removedElements = TriggerSegmentCollapsingAndCollectDelayedEvents(childSegmentToRemove as ChildCollectionSegment, areDelayedObjectRemovedSubscribers, ref delayedEvent);

                        // removedElements is replaced by the length of the removed segment, so the
                        // count from the notification is not used.
                        removedElements = RemoveSegmentFromSegmentChain(childSegmentToRemove, segmentContainingObject);

                        if (null != delayedEvent)
                        {
                            InvokeEvent(EventNames.DelayedObjectRemovedEvent, this, delayedEvent);
                        }

                        // Once the last child segment is gone, the collection goes back to plain
                        // non-segmented access.
                        ConvertCollectionToNonSegmentedWhenOnlyOneSegmentLeft(segmentContainingObject);

                    }
                }

            }
            // 2. The object to collapse is located in a ChildCollectionSegment.
            // In this case we let the child collection do the work on removal of its segment children and his
            // following duty to communicate with the main collection of the association to remove.
            else
            {
                // Rows inside a child segment are collapsed by that child collection.
                removedElements = ((ChildCollectionSegment)segmentContainingObject).CollapseRow(hmiObject);
            }

            return removedElements;
        }

        private void ConvertCollectionToNonSegmentedWhenOnlyOneSegmentLeft(CollectionSegment segmentContainingObject)
        {
            if(this.m_FirstSegment.Equals(segmentContainingObject as MainCollectionSegment))
            {
                if (m_FirstSegment.Next == null)
                {
                    m_FirstSegment.Dispose();
                    m_FirstSegment = null;
                }
            }
        }

        private static bool IsChildSegmentOrNull(CollectionSegment childSegmentToRemove)
        {
            return childSegmentToRemove != null && childSegmentToRemove.IsChildSegment;
        }

        private static bool IsAtLastPositionOfSegment(CollectionSegment segment, int index)
        {
            return index == segment.Length - 1;
        }
        private static int RemoveSegmentFromSegmentChain(CollectionSegment childSegmentToRemove, CollectionSegment mainSegmentContainingObject)
        {
            MainCollectionSegment mainCollectionSegment = mainSegmentContainingObject as MainCollectionSegment;
            int removedElements = childSegmentToRemove.Length;
            // The child segment is unlinked before it is disposed; the main segment that follows
            // it is then merged back in.
            mainSegmentContainingObject.Next = childSegmentToRemove.Next;
            childSegmentToRemove.Dispose();

            if (null != mainSegmentContainingObject.Next)
            {

                // A child segment must always be followed by a main segment or nothing.
                if (mainSegmentContainingObject.Next.IsChildSegment)
                {
                    throw new InvalidOperationException("Something went wrong with the Segmented Hierarchical Collections...");
                }

                mainSegmentContainingObject.Next.Dispose();
                mainCollectionSegment.SetLength(mainCollectionSegment.Length + mainSegmentContainingObject.Next.Length);
                mainSegmentContainingObject.Next = mainSegmentContainingObject.Next.Next;
            }

            return removedElements;
        }

        /// <summary>
        /// Expands all rows in the collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">The collection does not support a hierarchy.</exception>
        public void ExpandAllRows()
        {
            if (!HasHierarchy)
            {
                throw new InvalidOperationException("Cannot expand all rows because the collection does not support a hierarchy.");
            }

            // settings for events ...
            ICoreObjectCollection objColl = CoreCollection;
            if (null != objColl)
            {
                bool areDelayedObjectsAddedSubscribers = HasListeners(EventNames.DelayedObjectAddedEvent);
                RecordEventArgs delayedEvent = null;
                CollectionSegment segment = m_FirstSegment;

                while (null != segment)
                {
                    if (segment.IsChildSegment)
                    {
                        // Child segments expand their own rows through their associated
                        // collection.
                        IHmiObjectHierarchy topCollection = ((ChildCollectionSegment)segment).AssociatedCollection as IHmiObjectHierarchy;
                        if (null != topCollection)
                        {
                            topCollection.ExpandAllRows();
                        }
                        // go right to the next segment in chain
                        segment = segment.Next;
                    }
                    else
                    {
                        MainCollectionSegment parentSegment = segment as MainCollectionSegment;
                        IList subCoreColl = parentSegment.AssociatedCollection;
                        int localIndex;

                        // enumerate segment
                        for (localIndex = 0; localIndex < parentSegment.Length; localIndex++)
                        {
                            IHmiObject hmiObj = m_HmiObjectTransformer.Transform(
                                subCoreColl[parentSegment.StartIndex + localIndex]) as IHmiObject;

                            if (null != hmiObj)
                            {
                                IList childCollection = m_HierarchyManager.GetChildCollection(hmiObj);

                                if (null != childCollection && 0 < childCollection.Count)
                                {
                                    // register second segment for enumeration
                                    segment = TriggerSegmentExpansionAndCollectDelayedEvents(segment as MainCollectionSegment,
                                        localIndex + 1, childCollection, areDelayedObjectsAddedSubscribers, ref delayedEvent);
                                    // if one had been expanded, leave loop
                                    break;
                                }
                            }
                        } // end for index
                        // Move to the next segment only when the whole main segment was scanned
                        // without an expansion.
                        if (localIndex == parentSegment.Length)
                        {
                            segment = segment.Next;
                        }
                    }   // is main segment
                }    // while segment != null

                if (null != delayedEvent)
                {
                    this.InvokeEvent(EventNames.DelayedObjectAddedEvent, this, delayedEvent);
                }
            }   // objColl != null
        }

        /// <summary>
        /// Expands the row of the specified object.
        /// </summary>
        /// <param name="hmiObject">The object whose row is expanded.</param>
        /// <returns>The number of added elements.</returns>
        /// <exception cref="InvalidOperationException">The collection does not support a hierarchy.</exception>
        public int ExpandRow(IHmiObject hmiObject)
        {
            if (!HasHierarchy)
            {
                throw new InvalidOperationException("Cannot expand row because the collection does not support a hierarchy.");
            }

            int addedElements = 0;

            ICoreObject value = GetCoreObjectFromObject(hmiObject, false);

            // 1st Segment requested?
            int localIndex = -1;
            // Creates the first segment when nothing is expanded yet, so the first expansion
            // switches the collection into segment mode.
            CollectionSegment segment = GetOrCreateSegmentContainingCoreObjectToExpand(value, ref localIndex);

            if (null == segment)
            {
                throw new InvalidOperationException("ExpandRow: element to expand is not member of collection.");
            }

            if (!segment.IsChildSegment)
            {

                // An element that already ends its segment and has a child segment after it is not
                // expanded again.
                if (ElementIsAlreadyExpandedAndMustNotBeExpandedAgain(localIndex, segment))
                    return addedElements; //Allready expanded, nothing to do

                IList assocCollection = m_HierarchyManager.GetChildCollection(hmiObject);

                if (null == assocCollection)
                {
                    return addedElements; // no assocCollection found = no expanding possible
                }
                else
                {
                    bool areDelayedObjectsAddedSubscribers = HasListeners(EventNames.DelayedObjectAddedEvent);
                    RecordEventArgs delayedEvent = null;

                    TriggerSegmentExpansionAndCollectDelayedEvents(segment as MainCollectionSegment, localIndex + 1, assocCollection, areDelayedObjectsAddedSubscribers, ref delayedEvent);

                    // The added count is the number of children, even when nobody is listening for
                    // events.
                    addedElements = assocCollection.Count;

                    if (null != delayedEvent)
                    {
                        InvokeEvent(EventNames.DelayedObjectAddedEvent, this, delayedEvent);
                    }
                }
            }
            else
            {
                // Rows inside a child segment are expanded in their own collection.
                addedElements = ((ChildCollectionSegment)segment).ExpandRowInAssocCollection(hmiObject);
            }

            return addedElements;
        }

        private static bool ElementIsAlreadyExpandedAndMustNotBeExpandedAgain(int localIndex, CollectionSegment segment)
        {
            return localIndex == segment.Length - 1 && segment.Next != null && segment.Next.IsChildSegment;
        }

        private CollectionSegment GetOrCreateSegmentContainingCoreObjectToExpand(ICoreObject coreObject, ref Int32 localIndex)
        {
            CollectionSegment segment = null;

            if (null == m_FirstSegment)
            {
                if (null != coreObject)
                {
                    // all elements still in first segment
                    localIndex = CoreCollection.IndexOf(coreObject);
                    if (0 <= localIndex)
                    {
                        // Create  the first segment
                        m_FirstSegment = new FirstCollectionSegment(this);

                        segment = m_FirstSegment;
                    }
                }
            }
            else
            {
                // is segment already expanded?
                segment = FindSegmentContainingGivenObjectInSegmentHierarchy(coreObject, out localIndex);
            }
            return segment;
        }

        /// <summary>
        /// This method tests if the object has a collection of children
        /// that can be queried by the method <see cref="GetChildCollection"/>.
        /// </summary>
        /// <param name="o">the object to be tested</param>
        /// <returns>true, if object has an associated collection of children</returns>
        /// <exception cref="InvalidOperationException">The collection does not support a hierarchy.</exception>
        public bool HasChildCollection(IHmiObject o)
        {
            if (!HasHierarchy)
            {
                throw new InvalidOperationException("Cannot retrieve child collection because the collection does not support a hierarchy.");
            }


            bool expanded = false;
            int index = -1;

            ICoreObject value = GetCoreObjectFromObject(o, false);
            CollectionSegment segmentContainingObject = FindSegmentContainingGivenObjectInSegmentHierarchy(value, out index);
            if (null != segmentContainingObject)
            {
                // Only the last row of a segment can be followed by the child segment that belongs
                // to it.
                if (index == segmentContainingObject.Length - 1) // last element
                {
                    CollectionSegment nextSegment = segmentContainingObject.Next;
                    if (null != nextSegment)
                    {
                        expanded = nextSegment.IsChildSegment;
                    }
                }
                else if (segmentContainingObject.IsChildSegment
                         && segmentContainingObject.AssociatedCollection is IHmiObjectHierarchy)
                {
                    expanded = ((IHmiObjectHierarchy)segmentContainingObject.AssociatedCollection).HasChildCollection(o);
                }
            }

            return expanded;
        }

        /// <summary>
        /// Returns a collection of HmiObjectCollection types for an object, 
        /// which contains all objects shifted by the level (automatically queried by the method).
        /// </summary>
        /// <param name="hmiObject">the object to obtain the child collection for</param>
        /// <returns>the collection of child</returns>
        /// <exception cref="InvalidOperationException">The collection does not support a hierarchy.</exception>
        public IList GetChildCollection(IHmiObject hmiObject)
        {
            // During initialization of the collection, one or more events are fired 
            // before the initialization of the hierarchy manager is complete (e.g. by Member Selector changes).
            // This could lead to an uninitialized member hierarchy manager.
            if (null == m_HierarchyManager)
            {
                throw new InvalidOperationException("Cannot retrieve child collection because the collection does not support a hierarchy.");
            }
            return m_HierarchyManager.GetChildCollection(hmiObject);
        }

        /// <summary>
        /// This method returns the child collection for an HmiObject, if
        /// it is already expanded in the main collection.
        /// The data is taken from cache and is NOT pulled from the storage.
        /// </summary>
        /// <param name="hmiObject">The HmiObject for which children should be returned.</param>
        /// <returns>The child collection for the referenced HmiObject.</returns>
        public IList GetChildCollectionFromCachedData(IHmiObject hmiObject)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            if (!HasHierarchy)
            {
                return null;
            }

            int localIndex = 0;
            CollectionSegment segment = FindSegmentContainingGivenObjectInSegmentHierarchy(hmiObject, out localIndex);
            // Cached children are read only from a child segment that is already linked; the
            // storage is never queried here.
            if (null != segment && localIndex >= 0 && IsAtLastPositionOfSegment(segment, localIndex))
            {
                CollectionSegment childSegment = segment.Next;
                if (null != childSegment && childSegment.IsChildSegment)
                {
                    return childSegment.AssociatedCollection;
                }
            }

            return null;
        }

        #endregion
        #endregion
        #region Properties

        internal HmiObjectHandleTransformer HmiObjectHandleTransformer
        {
            get
            {
                return m_HmiObjectHandleTransformer;
            }
        }

        internal HmiObjectTransformer HmiObjectTransformer
        {
            get 
            { 
                return m_HmiObjectTransformer; 
            }
        }

        #region IHierarchicalCollection Members

        /// <summary>
        /// Gets the hierarchy manager.
        /// </summary>
        public IHmiHierarchyManager HierarchyManager
        {
            get { return m_HierarchyManager; }
        }
        #endregion

        /// <summary>
        /// Gets the first segment of the segment chain.
        /// </summary>
        public FirstCollectionSegment FirstSegment
        {
            get { return m_FirstSegment; }
        }

        #region IExpandCollapse Members
        public bool ExpandSubCollections
        {
            get
            {
                return m_ExpandSubCollections;
            }
            set
            {
                m_ExpandSubCollections = value;
            }
        }
        #endregion

        internal bool HasSegments
        {
            get
            {
                // Segment mode needs both hierarchy use and an existing chain.
                return UseHierarchy && null != m_FirstSegment;
            }
        }
        #endregion

        #region Segment Methods
        private Int32 Segment_Count()
        {
            // The count starts from the core collection, and the rows of expanded children are
            // added to it.
            Int32 count = ((ICollection)CoreCollection).Count;
            for (CollectionSegment segment = m_FirstSegment; null != segment; segment = segment.Next)
            {
                if (segment.IsChildSegment)
                {
                    // The cast throws if the chain holds a segment marked as child that is not a
                    // ChildCollectionSegment.
                    _ = ((ChildCollectionSegment)segment);

                    // ensure HierarchicalCoreCollectionWrapper is used
                    // HmiObjectStatusCollectionWrapper inherits from HierarchicalCoreCollectionWrapper
                    if (segment.AssociatedCollection is HierarchicalCoreCollectionWrapper hierarchicalCollection)
                    {
                        count += hierarchicalCollection.Count;
                    }
                }
            }
            return count;
        }

        private void Segment_Clear()
        {
            for (CollectionSegment segment = m_FirstSegment; null != segment; segment = segment.Next)
            {
            }
            m_FirstSegment = null;
        }

        /// <summary>
        /// This is an internal method. It determines whether any collection segment 
        /// contains a specified value.
        /// </summary>
        /// <param name="value">Value to search for (may be null)</param>
        /// <returns>True if any segment contains the value, otherwise false</returns>
        private bool Segment_Contains(object value)
        {
            bool ret = false;
            for (CollectionSegment segment = m_FirstSegment; null != segment && !ret; segment = segment.Next)
            {
                ret = segment.Contains(value);
            }
            return ret;
        }

        private Int32 Segment_IndexOf(object value)
        {
            Int32 globalIndex = 0;
            bool found = false;
            for (CollectionSegment segment = m_FirstSegment; null != segment && !found; segment = segment.Next)
            {
                Int32 ret = segment.IndexOf(value);
                found = (-1 < ret);
                // globalIndex adds up the lengths of the segments passed before the one holding
                // the value, plus the local position inside that segment.
                globalIndex += found ? ret : segment.Length;
            }

            return found ? globalIndex : -1;
        }

        private void Segment_Insert(Int32 index, object value)
        {
            CollectionSegment segment = m_FirstSegment;
            while (null != segment)
            {
                // A global index is turned into a segment-local one by subtracting the lengths of
                // the segments before it. An index equal to the total length appends to the last segment.
                if (index < segment.Length || (index == segment.Length && null == segment.Next))
                {
                    break;
                }

                index -= segment.Length;
                segment = segment.Next;
            }

            if (null != segment)
            {
                segment.Insert(index, value);
            }
        }

        private void Segment_Remove(object value)
        {
            CollectionSegment segment = m_FirstSegment;
            while (null != segment)
            {
                Int32 localIndex = segment.IndexOf(value);
                if (-1 < localIndex)
                {
                    // The element is removed first; events are built afterwards only when someone
                    // is listening.
                    segment.RemoveAt(localIndex);
                    bool mainCollectionHasSubscribers = HasListeners(EventNames.ObjectRemovedEvent);
                    bool delayedCollectionHasSubscribers = HasListeners(EventNames.DelayedObjectRemovedEvent);
                    if (!(mainCollectionHasSubscribers || delayedCollectionHasSubscribers))
                    {
                        break;
                    }

                    HmiObjectEventArgs args = new HmiObjectEventArgs(m_HmiObjectHandleTransformer.Transform(value) as HmiObjectHandle);
                    if (mainCollectionHasSubscribers)
                    {
                        InvokeEvent(EventNames.ObjectRemovedEvent, this, args);
                    }

                    if (!delayedCollectionHasSubscribers)
                    {
                        break;
                    }

                    // A delayed removal is reported as a one-record RecordEventArgs.
                    RecordEventArgs delayedArgs = new RecordEventArgs(this, args);
                    InvokeEvent(EventNames.DelayedObjectRemovedEvent, this, delayedArgs);
                    return;
                }

                segment = segment.Next;
            }
        }

        private void Segment_RemoveAt(Int32 index)
        {
            CollectionSegment segment = m_FirstSegment;
            while (null != segment)
            {
                if (index < segment.Length)
                {
                    // The handle is taken before removal, because the element can no longer be
                    // reached at that index afterwards.
                    HmiObjectHandle handle = m_HmiObjectHandleTransformer.Transform(segment.GetAt(index)) as HmiObjectHandle;
                    segment.RemoveAt(index);

                    bool mainCollectionHasSubscribers = HasListeners(EventNames.ObjectRemovedEvent);
                    bool delayedCollectionHasSubscribers = HasListeners(EventNames.DelayedObjectRemovedEvent);
                    if (!(mainCollectionHasSubscribers || delayedCollectionHasSubscribers))
                    {
                        break;
                    }
                    HmiObjectEventArgs args = new HmiObjectEventArgs(handle);
                    if (mainCollectionHasSubscribers)
                    {
                        InvokeEvent(EventNames.ObjectRemovedEvent, this, args);
                    }

                    if (!delayedCollectionHasSubscribers)
                    {
                        break;
                    }

                    RecordEventArgs delayedArgs = new RecordEventArgs(this, args);
                    InvokeEvent(EventNames.DelayedObjectRemovedEvent, this, delayedArgs);
                    return;
                }

                index -= segment.Length;
                segment = segment.Next;
            }
        }

        private object Segment_GetAt(Int32 index)
        {
            object ret = null;
            for (CollectionSegment segment = m_FirstSegment; null != segment; segment = segment.Next)
            {
                // An index past the end of the chain gives null rather than an exception.
                if (index < segment.Length)
                {
                    ret = segment.GetAt(index);
                    break;
                }

                index -= segment.Length;
            }
            return ret;
        }

        private void Segment_Dispose(bool disposing)
        {
            if (disposing)
            {
                for (CollectionSegment segment = m_FirstSegment; null != segment; segment = segment.Next)
                {
                    segment.Dispose();
                }
                m_FirstSegment = null;
            }
        }

        #region Events
        private CollectionSegment FindSegmentContainingGivenObjectInSegmentHierarchy(object value, out Int32 localIndex)
        {
            localIndex = -1;
            // already expanded?
            CollectionSegment segmentContainingObject = m_FirstSegment;
            ICoreObject coreObject = GetCoreObjectFromObject(value, false);
            while (null != segmentContainingObject)
            {
                localIndex = segmentContainingObject.IndexOf(coreObject);
                if (0 <= localIndex)
                {
                    break;
                }
                segmentContainingObject = segmentContainingObject.Next;
            }
            return segmentContainingObject;
        }

        private void Segment_Join(MainCollectionSegment firstSegment, CollectionSegment secondSegment)
        {
            if (null == firstSegment)
            {
                throw new ArgumentNullException("firstSegment");
            }
            if (null != secondSegment)
            {
                // Only segments over the same collection can be merged, because a main segment is
                // a range of that collection.
                if (!Object.ReferenceEquals(firstSegment.AssociatedCollection, secondSegment.AssociatedCollection))
                {
                    throw new ArgumentException("Cannot join segments related to different collections.");
                }

                // Merged length is the sum of both lengths; the second segment is skipped over in
                // the chain.
                firstSegment.SetLength(firstSegment.Length + secondSegment.Length);
                firstSegment.Next = secondSegment.Next;
            }
        }

        private int TriggerSegmentCollapsingAndCollectDelayedEvents(ChildCollectionSegment segment, bool collectDelayedArgs, ref RecordEventArgs delayedArgs)
        {
            if (null == segment)
            {
                throw new ArgumentNullException("segment");
            }

            int removedElements = 0;

            bool mainCollectionHasSubscribers = HasListeners(EventNames.ObjectRemovedEvent);
            if (mainCollectionHasSubscribers || collectDelayedArgs)
            {
                // Trigger collapsing and collect delayed events
                removedElements = segment.NotifyListenersOfCollapsingAndCollectDelayedEvents(mainCollectionHasSubscribers, collectDelayedArgs, ref delayedArgs);
            }
            return removedElements;
        }

        private MainCollectionSegment TriggerSegmentExpansionAndCollectDelayedEvents(MainCollectionSegment currentSegment, int localIndex, 
                                                    IList childCollection, bool collectDelayedArgs, ref RecordEventArgs delayedArgs)
        {
            // localIndex is one past the expanded row, so the row itself is at localIndex - 1;
            // zero would point before the segment.
            if (0 >= localIndex)
            {
                throw new ArgumentException("localIndex must be greater than 0.");
            }

            if (null == currentSegment)
            {
                throw new ArgumentNullException("currentSegment");
            }

            if (null == childCollection)
            {
                throw new ArgumentNullException("childCollection");
            }

            MainCollectionSegment nextMainSegment = null;

            // When the expanded row already ends the segment, no split is needed and the following
            // segment is returned as it is.
            if (IsElementToExpandAtLastPositionOfSegment(currentSegment, localIndex))
            {
                nextMainSegment = currentSegment.Next as MainCollectionSegment;
            }
            else
            {
                nextMainSegment = CreateNewMainCollectionSegmentAndAdaptSegmentChain(currentSegment, localIndex);
            }

            // The child segment is linked directly after the current segment, so it sits between
            // the expanded row and the rest of the main rows.
            ChildCollectionSegment childSegmentContainingChildCollection = CreateNewChildCollectionSegmentAndAdaptSegmentChain(currentSegment, localIndex, childCollection);

            bool mainCollectionHasSubscribers = HasListeners(EventNames.ObjectAddedEvent);
            if (mainCollectionHasSubscribers || collectDelayedArgs)
            {
                childSegmentContainingChildCollection.NotifyListenersOfExpansionAndCollectDelayedEvents(mainCollectionHasSubscribers, collectDelayedArgs, ref delayedArgs);
            }

            return nextMainSegment;
        }

        private static bool IsElementToExpandAtLastPositionOfSegment(MainCollectionSegment currentSegment, int localIndex)
        {
            return localIndex >= currentSegment.Length;
        }

        private ChildCollectionSegment CreateNewChildCollectionSegmentAndAdaptSegmentChain(MainCollectionSegment currentSegment, int localIndex, IList childCollection)
        {
            object expandedElement = currentSegment.GetAt(localIndex - 1);
            ChildCollectionSegment childSegmentContainingChildCollection = new ChildCollectionSegment(this, childCollection, expandedElement);

            AdaptSegmentChainForAdd(currentSegment, childSegmentContainingChildCollection);

            return childSegmentContainingChildCollection;
        }

        private static void AdaptSegmentChainForAdd(CollectionSegment existingSegment, CollectionSegment newSegment)
        {
            newSegment.Next = existingSegment.Next;
            existingSegment.Next = newSegment;
        }

        private MainCollectionSegment CreateNewMainCollectionSegmentAndAdaptSegmentChain(MainCollectionSegment currentMainSegment, int localIndex)
        {
            // Splits the main segment after the expanded row. Example: StartIndex 0, Length 5,
            // localIndex 2 gives a new segment (StartIndex 2, Length 3), and the current segment
            // keeps length 2.
            MainCollectionSegment nextMainSegment = new MainCollectionSegment(this, currentMainSegment.StartIndex + localIndex, currentMainSegment.Length - localIndex);
            // adapt length of current segment
            currentMainSegment.SetLength(currentMainSegment.Length - nextMainSegment.Length);

            AdaptSegmentChainForAdd(currentMainSegment, nextMainSegment);

            return nextMainSegment;
        }

        public void HandleObjectAddedInSegment(Object sender, HmiObjectEventArgs args, CollectionSegment segment)
        {
            if (null == args) 
            {
                throw new ArgumentNullException("args");
            }
            if (null == segment)
            {
                throw new ArgumentNullException("segment");
            }

            // Only additions to the main collection shift segment boundaries; child segments track
            // their own collections.
            if (!(segment is FirstCollectionSegment))  //handles whole partial parts
            {
                return;
            }

            ICoreObject core = args.Object.CoreObject;
            int index = segment.AssociatedCollection.IndexOf(core);
            if (index > -1)
            {

                MainCollectionSegment previousMainSegment = null; //to append main segments behind partial segments
                CollectionSegment currentSegment = segment;
                bool segmentsAreConnected = false;

                while (null != currentSegment)
                {
                    if (!currentSegment.IsChildSegment)
                    {
                        MainCollectionSegment mainCollSegment = currentSegment as MainCollectionSegment;

                        if (!segmentsAreConnected)
                        {
                            // The new element falls inside this main segment. When it lands
                            // exactly at the end of the last segment, that segment grows instead
                            // of a new one-element segment being appended.
                            if ((index < mainCollSegment.Length)
                                || (index == mainCollSegment.Length && mainCollSegment.Next == null)) //to avoid adding an empty new main segment
                            {
                                previousMainSegment = null;
                                // Example: a segment with length 3 whose insert index is 1 becomes
                                // length 4, and every later main segment moves its StartIndex up
                                // by 1.
                                mainCollSegment.SetLength(mainCollSegment.Length + 1);
                                segmentsAreConnected = true;
                                currentSegment = currentSegment.Next;
                                continue;
                            }
                            else
                            {
                                index -= mainCollSegment.Length;
                                previousMainSegment = mainCollSegment;
                            }
                        }
                        else
                        {
                            mainCollSegment.StartIndex++;
                        }
                    } //end of if not child segment

                    currentSegment = currentSegment.Next;
                } //end of while

                // The insert index lies beyond every main segment, so a one-element main segment
                // is appended at the tail of the chain.
                if (previousMainSegment != null)
                {
                    MainCollectionSegment newSegment = new MainCollectionSegment(previousMainSegment.ParentCollection,
                                                                 previousMainSegment.StartIndex + previousMainSegment.Length,
                                                                 1); //only one new element added (= getting bigger by 1)

                    CollectionSegment lastSegment = previousMainSegment;
                    while (null != lastSegment.Next)
                    {
                        lastSegment = lastSegment.Next;
                    }
                    lastSegment.Next = newSegment;
                }
            }
        }

        public void HandleObjectRemovedInSegment(Object sender, HmiObjectEventArgs args, CollectionSegment segment)
        {
            if (null == segment)
            {
                throw new ArgumentNullException("segment");
            }

            ChildCollectionSegment removedChildSegment = null;

            //watch changes in main collection
            if (segment is FirstCollectionSegment)
            {
                MainCollectionSegment currentMainSegment = m_FirstSegment;
                ChildCollectionSegment currentChildSegment = null;

                // Walk the chain tracking the flat index of the last row of the current main
                // segment; a child segment whose ParentIndex differs from it shows that one main
                // row was removed before it. lp is set to 1 once that shortening has been applied.
                int index = currentMainSegment.Length - 1; // index: remembers from which element you have to start iterating
                int lp = 0;  //setLengthParameter

                CollectionSegment nextSegment = currentMainSegment.Next;

                while (null != nextSegment)
                {
                    if (nextSegment.IsChildSegment)
                    {
                        currentChildSegment = (ChildCollectionSegment)nextSegment;
                        int childSegParentIndex = currentChildSegment.ParentIndex;

                        // ParentIndex -1 means the expanded parent row itself is gone, so its
                        // child segment is dropped and the main segments around it are merged.
                        if (-1 != childSegParentIndex)
                        {
                            // Main segment is shorter than expected. We have noticed that before. 
                            // So handle removement here.
                            // break could have the disadvantage that the main collection does not
                            // fire an appropriate ObjectRemoved event.
                            if (index != childSegParentIndex)
                            {
                                // The main collection shrinks by exactly one element per removal,
                                // so the current main segment is shortened at most once (lp goes
                                // from 0 to 1, never higher).
                                if (lp == 0)
                                {
                                    lp = 1;
                                    currentMainSegment.SetLength(currentMainSegment.Length - lp);
                                    index--;
                                }
                            }
                            // Child rows take up flat positions too, so they are added to keep
                            // index in step with the flat list.
                            index += currentChildSegment.AssociatedCollection.Count;
                        }
                        else
                        {
                            // The child segment has been removed or ParentIndex is not available. So we have
                            // to close the gap.
                            lp = 1;
                            currentMainSegment.SetLength(currentMainSegment.Length - lp);
                            index--;

                            MainCollectionSegment nextMainSegment = 
                                currentChildSegment.Next as MainCollectionSegment;

                            if (null != nextMainSegment)
                            {
                                Segment_Join(currentMainSegment, nextMainSegment);
                                nextMainSegment.Dispose();
                                nextMainSegment = null;
                                index += currentMainSegment.Length;
                            }
                            else
                            {
                                currentMainSegment.Next = null;
                            }

                            removedChildSegment = currentChildSegment;
                            currentChildSegment.Dispose();
                            currentChildSegment.Next = null;

                            // Restart from the merged main segment so that its new Next is
                            // examined by the statement at the end of the loop.
                            nextSegment = currentMainSegment;
                        }
                    }
                    else
                    {
                        currentMainSegment = (MainCollectionSegment)nextSegment;

                        // main segment may have been relocated by above joins
                        currentMainSegment.StartIndex -= lp;
                        index += currentMainSegment.Length;
                    }

                    // move to next segment in chain
                    nextSegment = nextSegment.Next;
                }   // end of while

                // When no gap was found in any segment, the removed element must lie in the last
                // main segment, so that segment is shortened here.
                if (lp == 0 && index != Segment_Count() - 1)
                {
                    lp = 1;
                    currentMainSegment.SetLength(currentMainSegment.Length - lp);
                    index--;
                }

                currentMainSegment = null;
                currentChildSegment = null;

                // Should be handled by the previous code. But in case of something went wrong with the previous one,
                // we clean up here.
                currentMainSegment = m_FirstSegment;
                nextSegment = currentMainSegment.Next;

                while (null != nextSegment)
                {
                    if (nextSegment.IsChildSegment)
                    {
                        currentChildSegment = (ChildCollectionSegment)nextSegment;
                    }
                    else
                    {
                        currentMainSegment = (MainCollectionSegment)nextSegment;
                    }

                    nextSegment = nextSegment.Next;
                }

                // A trailing main segment left with length 0 is unlinked from the last child
                // segment, so no empty segment stays at the end of the chain.
                if ((currentMainSegment.Length == 0) && (currentChildSegment != null))
                {
                    currentChildSegment.Next = null;
                    currentMainSegment.Dispose();
                }

                currentMainSegment = null;
                currentChildSegment = null;
            }   // End if main collection

            // watch changes in child collection
            // if child collection contains no more elements, close gap by removing the section which represents 
            // the expanded content-collection
            if (segment is ChildCollectionSegment && segment.AssociatedCollection.Count == 0)
            {
                MainCollectionSegment currentMainSegment = m_FirstSegment as MainCollectionSegment;
                ChildCollectionSegment currChildSegment = null;

                CollectionSegment nextSegment = currentMainSegment.Next;
                while (null != nextSegment)
                {
                    if (nextSegment.IsChildSegment)
                    {
                        currChildSegment = (ChildCollectionSegment)nextSegment;

                        if (currChildSegment.AssociatedCollection.Count == 0)
                        {
                            MainCollectionSegment nextMainCollSegment = currChildSegment.Next as MainCollectionSegment;

                            if (null != nextMainCollSegment)
                            {
                                Segment_Join(currentMainSegment, nextMainCollSegment);
                                nextMainCollSegment.Dispose();
                                nextMainCollSegment = null;
                            }
                            else
                            {
                                currentMainSegment.Next = null;
                            }

                            removedChildSegment = currChildSegment;
                            currChildSegment.Dispose();
                            currChildSegment.Next = null;

                            // Continue from the merged main segment so that another empty child
                            // segment directly after it is also found.
                            nextSegment = currentMainSegment;
                        }
                    } //end of IsChildSegment
                    else
                    {
                        currentMainSegment = nextSegment as MainCollectionSegment;
                    }

                    nextSegment = nextSegment.Next;

                } //end of while

                currChildSegment = null;
                currentMainSegment = null;
            } //end of if Parent has no more childs

            // Clean up for better performance in further iterations of segments.
            if (m_FirstSegment.Next == null)
            {
                m_FirstSegment.Dispose();
                m_FirstSegment = null;
            }

            // Listeners are told about the removal only when a child segment was dropped from the
            // chain.
            if (null != removedChildSegment)
            {
                this.InvokeEvent(EventNames.ObjectRemovedEvent, sender, args);
                this.InvokeEvent(EventNames.DelayedObjectRemovedEvent, sender, args);

                removedChildSegment = null;
            }
        }
        #endregion
        #endregion
        #region Members
        private IHmiHierarchyManager m_HierarchyManager;
        private FirstCollectionSegment m_FirstSegment;

        private bool m_UseHierarchy;            // hierarchy on/off

        // Expand/Collapse member
        private bool m_ExpandSubCollections;
        private HmiObjectHandleTransformer m_HmiObjectHandleTransformer;
        private HmiObjectTransformer m_HmiObjectTransformer;

        #endregion
    }
}
