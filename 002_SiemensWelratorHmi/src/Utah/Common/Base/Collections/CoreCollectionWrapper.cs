using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// HmiStandardObject Collection
    /// </summary>
    public class CoreCollectionWrapper : HierarchicalCoreCollectionWrapper, IHmiObjectCollection, IHmiObjectCollection2, IHmiObjectManagerEvents
    {
        /// <summary>
        /// Context passed to every core collection this wrapper builds. HmiType reads through it,
        /// so it must be set before HmiType is used.
        /// </summary>
        private IHmiObjects m_Manager;

#region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="memberSelector">Created after the collection manager was initialized by the manager</param>
        /// <param name="returnBase">Returns HMI Base Objects instead of HMI Objects, if the value is true. Otherwise return HMI Objects.</param>
        /// <param name="preloadAttributeSets">Preloaded Attribute Sets of this Collection</param>
        /// <param name="collectionFlag"></param>
        /// <remarks>This constructor is obsolete</remarks>
        [Obsolete("This Constructor is obsolete. Please use (IHmiObjects, IHmiObjectMemberSelector, IHmiHierarchyManager) instead. Note that other parameters can only be set by calling ObsoleteInitialize().")]
        public CoreCollectionWrapper(IHmiObjects manager, IHmiObjectMemberSelector memberSelector, bool returnBase,
            IAttributeSetInfo[] preloadAttributeSets, CollectionFlag collectionFlag)
            :this(manager, null, memberSelector, null)
        {
            // The obsolete constructors chain with no core collection and then apply returnBase,
            // preload sets and flag. Those values are dropped when CollectionParams is null.
            ObsoleteInitialization(returnBase, preloadAttributeSets, collectionFlag);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="memberSelector">Created after the collection manager was initialized by the manager</param>
        /// <param name="returnBase">Returns HMI Base Objects instead of HMI Objects, if the value is true. Otherwise return HMI Objects.</param>
        /// <param name="preloadAttributeSets">Preloaded Attribute Sets of this Collection</param>
        [Obsolete("This Constructor is obsolete. Please use (IHmiObjects, IHmiObjectMemberSelector, IHmiHierarchyManager) instead. Note that other parameters can only be set by calling ObsoleteInitialize().")]
        public CoreCollectionWrapper(IHmiObjects manager, IHmiObjectMemberSelector memberSelector, bool returnBase,
            IAttributeSetInfo[] preloadAttributeSets)
            : this(manager, null, memberSelector,null)
        {
            ObsoleteInitialization(returnBase, preloadAttributeSets, CollectionFlag.AllInHierarchy);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="memberSelector">Created after the collection manager was initialized by the manager</param>
        /// <param name="returnBase">Returns HMI Base Objects instead of HMI Objects, if the value is true. Otherwise return HMI Objects.</param>
        /// <param name="preloadAttributeSets">Preloaded Attribute Sets of this Collection</param>
        /// <param name="hierarchyManager"></param>
        [Obsolete("This Constructor is obsolete. Please use (IHmiObjects, IHmiObjectMemberSelector, IHmiHierarchyManager) instead. Note that other parameters can only be set by calling ObsoleteInitialize().")]
        public CoreCollectionWrapper(IHmiObjects manager, IHmiObjectMemberSelector memberSelector, bool returnBase,
            IAttributeSetInfo[] preloadAttributeSets, IHmiHierarchyManager hierarchyManager)
            : this(manager, null, memberSelector, hierarchyManager)
        {
            ObsoleteInitialization(returnBase, preloadAttributeSets, CollectionFlag.AllInHierarchy);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="memberSelector">Created after the collection manager was initialized by the manager</param>
        /// <param name="returnBase">Returns HMI Base Objects instead of HMI Objects, if the value is true. Otherwise return HMI Objects.</param>
        /// <param name="preloadAttributeSets">Preloaded Attribute Sets of this Collection</param>
        /// <param name="hierarchyManager"></param>
        /// <param name="collectionFlag"></param>
        [Obsolete("This Constructor is obsolete. Please use (IHmiObjects, IHmiObjectMemberSelector, IHmiHierarchyManager) instead. Note that other parameters can only be set by calling ObsoleteInitialize().")]
        public CoreCollectionWrapper(IHmiObjects manager, IHmiObjectMemberSelector memberSelector, bool returnBase,
            IAttributeSetInfo[] preloadAttributeSets, IHmiHierarchyManager hierarchyManager, CollectionFlag collectionFlag)
            : this(manager, null, memberSelector, hierarchyManager)
        {
            ObsoleteInitialization(returnBase, preloadAttributeSets, collectionFlag);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="coreCollection">If not null, this collection will be wrapped. Defaults to null, meaning that no core collection existed yet.</param>
        /// <param name="returnBase">Returns HMI Base Objects instead of HMI Objects, if the value is true. Otherwise return HMI Objects.</param>
        /// <param name="preloadAttributeSets">Preloaded Attribute Sets of this Collection</param>
        [Obsolete("This Constructor is obsolete. Please use (IHmiObjects, ICoreObjectCollection, IHmiObjectMemberSelector, IHmiHierarchyManager) instead. Note that other parameters can only be set by calling ObsoleteInitialize().")]
        public CoreCollectionWrapper(IHmiObjects manager, ICoreObjectCollection coreCollection, bool returnBase,
            IAttributeSetInfo[] preloadAttributeSets)
            : this(manager, coreCollection, new MemberSelector(), null)
        {
            // This overload wraps the given core collection with a fresh MemberSelector and always
            // uses CollectionFlag.Normal, while the member-selector overloads default to
            // AllInHierarchy.
            ObsoleteInitialization(returnBase, preloadAttributeSets, CollectionFlag.Normal);
        }
#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="memberSelector">Created after the collection manager was initialized by the manager</param>
        public CoreCollectionWrapper(IHmiObjects manager, IHmiObjectMemberSelector memberSelector)
            : this(manager, null, memberSelector, memberSelector == null ? null : memberSelector.HierarchyManager)
        { } 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Context of the collection</param>
        /// <param name="coreCollection">if not null, this collection will be wrapped</param>
        /// <param name="memberSelector">If not null, new collection might be based on existing collection params.</param>
        /// <param name="hierarchyManager"></param>
        public CoreCollectionWrapper(IHmiObjects manager, ICoreObjectCollection coreCollection,
                                    IHmiObjectMemberSelector memberSelector, IHmiHierarchyManager hierarchyManager)
            : base(coreCollection, memberSelector, hierarchyManager)
        {
            // MemberSelector is the CollectionParams set by the base constructor. If those params
            // are not a member selector, no subscription is made and selection changes never reset
            // this collection.
            this.m_Manager = manager;
            if (MemberSelector != null)
            {
                MemberSelector.MemberSelectorChanged += HandleMemberSelectorChanged;
            }
        }

        /// <summary>
        /// Initializes CollectionParams. This is a workaround for obsolete setters for global
        /// parameters that were removed from IHmiObjectCollectionParams.
        /// </summary>
        /// <param name="returnBase"></param>
        /// <param name="preloadAttributeSets"></param>
        /// <param name="collectionFlag"></param>
        private void ObsoleteInitialization(bool returnBase, IAttributeSetInfo[] preloadAttributeSets, CollectionFlag collectionFlag)
        {
            // CollectionParams may not be valid at this point, but it is the only way to set the obsolete values on instantiation
            if (CollectionParams != null)
            {
                CollectionParams.Initialize(m_Manager, returnBase, preloadAttributeSets, collectionFlag);
            }
        }

        #region IHmiObjectCollection Members

        public Type HmiType
        {
            get
            {
                return m_Manager.HmiType;
            }
        }

        public IHmiObjects Manager
        {
            get
            {
                return m_Manager;
            }
        }

        [Obsolete("The PropertyEnumerator was removed.")]
        public System.Collections.IEnumerator GetPropertyEnumerator()
        {
            // Always throws, so no caller can enumerate properties through this collection.
            throw new NotSupportedException("Property enumerator is no longer supported.");
        }

        #region IHmiObjectCollection2 Members

        #region Properties

        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return CollectionParams as IHmiObjectMemberSelector;
            }
            set
            {
                // Assigning the current params again neither resubscribes nor discards the core
                // collection.
                if (CollectionParams != value)
                {
                    if (MemberSelector != null)
                    {
                        // Unsubscribe from the old selector before replacing it, otherwise its
                        // changes would keep clearing this collection.
                        MemberSelector.MemberSelectorChanged -= HandleMemberSelectorChanged;
                    }
                    SetCollectionParams(value);
                    if (MemberSelector != null)
                    {
                        MemberSelector.MemberSelectorChanged += HandleMemberSelectorChanged;
                    }
                    // Dropping the cached core collection makes the next CoreCollection read
                    // rebuild it from the new selector.
                    CoreCollection = null;
                }
            }
        }

        /// <summary>
        /// Page size for all values read via this collection
        /// </summary>
        public int PageSize
        {
            get
            {
                // Reading CoreCollection may build it on demand. The result is 0 when none can be
                // built because no member selector is set.
                if (CoreCollection == null)
                {
                    return 0;
                }
                return CoreCollection.PageSize;
            }
            set
            {
                // With no core collection the value is discarded, not kept for a collection built
                // later.
                if (CoreCollection != null)
                {
                    CoreCollection.PageSize = value;
                }
            }
        }

        #endregion Properties

        IHmiObject IHmiObjectCollection2.this[int index]
        {
            get
            {
                return GetAt(index);
            }
            set
            {
                SetAt(index, value);
            }
        }

        #endregion IHmiObjectCollection2 Members

        public IHmiObject Find(object key)
        {
            if (CoreCollection == null)
            {
                return null;
            }
            // Returns null when there is no core collection. Otherwise the key is converted to a
            // core object and looked up.
            return GetHmiObjectFromCoreObject(CoreCollection[GetCoreObjectFromObject(key, true)]);
        }

        public void RemoveRange(object[] objects)
        {
            // A null or empty array does nothing. All objects are converted first, so the core
            // collection removes them in one call.
            if (CoreCollection != null && objects != null && objects.Length > 0)
            {
                ICoreObject[] coreObjects = new ICoreObject[objects.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    coreObjects[i] = GetCoreObjectFromObject(objects[i], true);
                }
                CoreCollection.RemoveRange(coreObjects);
            }
        }

        public void Refresh()
        {
            if (CoreCollection != null)
            {
                CoreCollection.Refresh();
            }
        }
        #endregion IHmiObjectCollection Members

        #region IHmiObjectCollection Members

        IHmiObject IHmiObjectCollection.this[int index]
        {
            get { return GetAt(index); }
        }

        IHmiObject IHmiObjectCollection.this[HmiObjectHandle handle]
        {
            get { return Find(handle);  }
        }

        int IHmiObjectCollection.IndexOf(HmiObjectHandle handle)
        {
            return IndexOf(handle);
        }

        bool IHmiObjectCollection.Contains(HmiObjectHandle handle)
        {
            return Contains(handle);
        }

        [Obsolete("This method has no function. It will be removed.")]
        void IHmiObjectCollection.Reset()
        {
        }

        HmiObjectHandle[] IHmiObjectCollection.InsertHmiObjects(int startIndex, int count, ObjectCreatorCallback objectCreator, object creationData, bool orderedDownwards)
        {
            // startIndex equal to Count is allowed and appends. Count is read before the creator
            // runs, so it excludes the new objects.
            if ((0 > startIndex) || (startIndex > Count))
            {
                throw new ArgumentException("Index out of range: 0 <= " + startIndex + " <= " + Count);
            }

            if (0 >= count)
            {
                throw new ArgumentException("count must be equal to or greater than 1");
            }

            if (objectCreator == null)
            {
                throw new ArgumentNullException("objectCreator");
            }

            // Each created handle is removed while add/remove events are suspended, so these
            // removals raise no add/remove events. Only the later Insert calls, made after
            // resuming, can raise events.
            SuspendAddRemoveEvents();
            HmiObjectHandle[] newHandles = new HmiObjectHandle[count];

            for (int i = 0; i < count; i++)
            {

                // The creator gets the zero-based position within the batch and creationData. An
                // empty or null handle stays in the returned array but is neither removed nor
                // inserted.
                newHandles[i] = objectCreator(i, creationData);
            }

            if (newHandles != null)
            {
                foreach (HmiObjectHandle h in newHandles)
                {
                    if (h != HmiObjectHandle.Empty &&
                        h != (HmiObjectHandle)null)
                    {
                        Remove(h);
                    }
                }
            }

            ResumeAddRemoveEvents();

            if (newHandles != null)
            {
                // With orderedDownwards each inserted handle goes one slot below the previous one.
                // Otherwise every handle goes to startIndex, which reverses them. Skipped handles
                // do not advance the index. Example: startIndex 2 and handles A, B, C give A, B, C
                // at 2..4 downwards, or C, B, A at 2..4 otherwise.
                int recentIndex = startIndex;

                foreach (HmiObjectHandle h in newHandles)
                {
                    if (h != HmiObjectHandle.Empty &&
                        h != (HmiObjectHandle)null)
                    {
                        Insert(recentIndex, h);
                        if (orderedDownwards)
                        {
                            recentIndex++;
                        }
                    }
                }
            }

            return newHandles;
        }

        void IHmiObjectCollection.ObjectInserted(IHmiObject anchorObject, bool directionFlag, IHmiObject newObject)
        {
            if (newObject != null)
            {
                // Only core collections implementing IInstanceSpecificCoreObjectCollection are
                // told about the insertion, and for others the call does nothing. A null anchor is
                // passed on as a null core object.
                var hmiObjectCollection = CoreCollection as Siemens.Automation.ObjectFrame.IInstanceSpecificCoreObjectCollection;
                if (hmiObjectCollection != null)
                {
                    hmiObjectCollection.ObjectInserted(anchorObject != null ? anchorObject.CoreObject : null, directionFlag, newObject.CoreObject);            
                }
            }
        }

        #endregion IHmiObjectCollection Members

        #region Events
        private void HandleMemberSelectorChanged(object sender, MemberSelectorChangedEventArgs args)
        {
            // Clear the cached core collection before raising the change, so handlers that read
            // the collection get one built from the new criteria.
            CoreCollection = null;
            DoMemberSelectorChanged(sender, args);
        }
        #endregion Events

        #region CoreCollection Handling

        public override ICoreObjectCollection CoreCollection
        {
            get
            {
                // The collection is built lazily. The result can still be null when
                // CreateCoreCollection has no member selector to build from.
                if (base.CoreCollection == null)
                {
                    CreateCoreCollection();
                }
                return base.CoreCollection;
            }
            set
            {
                base.CoreCollection = value;
            }
        }

        protected virtual void CreateCoreCollection()
        {
            // Should not be the case with new constructors. Might be the case for derived classes.
            if (MemberSelector != null)
            {
                CoreCollection = MemberSelector.CreateCoreObjectCollection(m_Manager);
            }
        }
        #endregion CoreCollection Handling
    }
}
