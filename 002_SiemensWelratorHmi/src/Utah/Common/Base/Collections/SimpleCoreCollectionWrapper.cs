using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.Basics.Events;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;


#pragma warning disable 0067
#pragma warning disable 0618

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Provides a wrapper about a variety of ICoreCollection types for an enumeration type IHmiObjects.
    /// This class maps the CoreObject event handlers onto HmiObject event handlers.  The user may
    /// add/remove event handlers for a given event type.  This implementation behaves differently than the
    /// one in Hmi V8.0.
    /// </summary>
    public class SimpleCoreCollectionWrapper : IList, IDisposable, IGetHmiCollection, IHmiObjectHandleEnumerable
    {
        private ICoreObjectCollection m_CoreCollection = null;
        private IHmiObjectCollectionParams m_CollectionParams = null;

        // listeners lists may be null
        // impl problem: IList (and IEnumerable) has conversion problems to IListList<Delegate>
        private IList<Delegate>[] listenersByEvent = null;
        /// <summary>
        /// Bit set of collection-change hooks in use. Low nibble (mask 15) covers 1 added, 2
        /// removed, 4 position changed, which share the CollectionChangedEvent handler. High nibble
        /// (mask 240) covers 16 delayed added, 32 delayed removed, 64 delayed position changed,
        /// which share the DelayedCollectionChangedEvent handler. A core handler is attached when
        /// its nibble goes from 0 to nonzero and detached when it returns to 0.
        /// </summary>
        private byte m_ChangeHookFlags;

        private List<ObjectId> m_RecordedNewObjectsAdded;
        private List<ObjectId> m_RecordedNewObjectsRemoved;

        // When recording for NLFWS data we must mask out all Add/Remove notifications
        private bool inRecording;

        /// <summary>
        /// A constant table to provide a unique enumeration for each event name.
        /// </summary>
        private static NameToIndex EventNameToIndex = new NameToIndex(typeof(EventNames));


        /// <summary>
        /// An enumeration to provide direct access to an array containig each list of listeners
        /// for one of the events.
        /// </summary>
        protected internal enum EventNames
        {
            /// <summary>
            /// The order matters. IsDelayedEvent treats every value up to DelayedObjectRemovedEvent
            /// as delayed, and the values index listenersByEvent directly.
            /// </summary>
            DelayedHierarchyChangedEvent = 0,
            DelayedObjectAddedEvent,
            DelayedObjectPositionChangedEvent,
            DelayedObjectRemovedEvent,

            DelayedRefreshAllEvent,

            HierarchyChangedEvent,
            ObjectAddedEvent,
            ObjectChangedEvent,
            ObjectCreatedEvent,
            ObjectDeletedEvent,
            ObjectModifiedEvent,
            ObjectPositionChangedEvent,
            ObjectRemovedEvent,
            ObjectRenamedEvent,

            /// <summary>
            /// Must stay last. Its value, 14, sizes listenersByEvent.
            /// </summary>
            ObjectEventCount
        }

        // handler to provide the condition if a refreshAll will occur
        private QueryRefreshAllHandler m_QueryRefreshAllHandler;

        //handler to resolve object
        private IHmiObjectResolver m_HmiObjectResolver;

        /// <summary>
        /// Helper to change the default ReturnBase-Flag
        /// !!! Do not use before other constructors !!!
        /// </summary>
        /// <param name="returnBase">if true, return the bases of the proxies</param>
        /// <param name="preloadAttributeSets">if not null, list of AttributeSets which should be loaded</param>
        public SimpleCoreCollectionWrapper(bool returnBase, IAttributeSetInfo[] preloadAttributeSets) :
            this((ICoreObjectCollection)null, new HmiObjectCollectionParams(returnBase, false, preloadAttributeSets))
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="coreCollection">if not null, it will be used as underlying core collection</param>
        public SimpleCoreCollectionWrapper(ICoreObjectCollection coreCollection, bool returnHandles) :
            this(coreCollection, new HmiObjectCollectionParams(true, returnHandles, null))
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="coreCollection">if not null, it will be used as underlying core collection</param>
        /// <param name="returnBase">if true, return the bases of the proxies</param>
        /// <param name="preloadAttributeSets">if not null, list of AttributeSets which should be loaded</param>
        public SimpleCoreCollectionWrapper(ICoreObjectCollection coreCollection, bool returnBase, IAttributeSetInfo[] preloadAttributeSets) :
            this(coreCollection, new HmiObjectCollectionParams(returnBase, false, preloadAttributeSets))
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="coreCollection">if not null, it will be used as underlying core collection</param>
        /// <param name="collectionParams">if not null, it is used to handle collection params</param>
        public SimpleCoreCollectionWrapper(ICoreObjectCollection coreCollection, IHmiObjectCollectionParams collectionParams)
        {
            // Assigns the field directly and bypasses the CoreCollection setter. LoadParams are
            // not applied here, and core hooks are made only as listeners are added.
            m_CoreCollection = coreCollection;
            m_CollectionParams = collectionParams;
        }

        /// <summary>
        /// if true, the collection returns only base objects,
        /// else - the default - it may return proxies and base objects.
        /// </summary>
        public bool ReturnBase
        {
            get
            {
                // Without params the wrapper reports false and ignores sets.
                if (null == m_CollectionParams)
                {
                    return false;
                }
                else
                {
                    return m_CollectionParams.ReturnBase;
                }
            }
            set
            {
                if (null != m_CollectionParams)
                {
                    m_CollectionParams.ReturnBase = value;
                }
            }
        }

		/// <summary>
		/// Property to access/set the handler to provide the condition if a refreshAll will be send
		/// </summary>
		public QueryRefreshAllHandler QueryRefreshAllHandler
		{
			get
			{
				return m_QueryRefreshAllHandler;
			}
			set
			{
				m_QueryRefreshAllHandler = value;
			}
		}

		#region IDisposable member

        /// <summary>
        /// Release the object, call Dispose(bool)
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion


        /// <summary>
        /// See IEnumerable.GetHmiObjectHandleEnumerator()
        /// </summary>
        public virtual IEnumerator GetHmiObjectHandleEnumerator()
        {
            return new CoreEnumeratorWrapper<HmiObjectHandle>(CoreCollection.GetEnumerator(), this.Device);
        }

        #region IEnumerable Members

        /// <summary>
        /// See IEnumerable.GetEnumerator()
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            if (this.ReturnHandles)
            {
                // Handle mode passes only Device to the enumerator; ReturnBase and preload
                // settings play no part.
                return new CoreEnumeratorWrapper<HmiObjectHandle>(CoreCollection.GetEnumerator(), this.Device);
            }
            else
            {
                // ReturnHandles = false is set on a new params object, not on m_CollectionParams.
                // Without params, default ones are used.
                HmiObjectCollectionParams hmiCollectionParams = (m_CollectionParams != null) ? 
                    new HmiObjectCollectionParams(m_CollectionParams) : new HmiObjectCollectionParams();
                hmiCollectionParams.ReturnHandles = false;
                // if no CollectionParams available, use LoadParams.Default.
                return new CoreEnumeratorWrapper<IHmiObject>(CoreCollection.GetEnumerator(), hmiCollectionParams);
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// See ICollection.Count
        /// </summary>
        public virtual int Count
        {
            get
            {
                // Note: null is used whenever the collection should be empty
                if (null == CoreCollection)
                {
                    return 0;
                }
                else
                {
                    return CoreCollection.Count;
                }
            }
        }

        /// <summary>
        /// See ICollection.IsSynchronized()
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// See ICollection.SyncRoot()
        /// </summary>
        public virtual object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// See ICollection.CopyTo()
        /// </summary>
        /// <param name="array">Array to which copy the elements</param>
        /// <param name="index">index in the array at which the elements will be copied</param>
        public virtual void CopyTo(System.Array array, int index)
        {
            // Count is read once. GetAt yields IHmiObject even in handle mode, unlike the indexer.
            int countGuess = Count;
            if (null == array)
            {
                throw new System.ArgumentNullException("array");
            }
            else if (array.Length - index < countGuess)
            {
                throw new System.ArgumentException("Array too short", "array");
            }

            for (int i = 0; i < countGuess; i++)
            {
                array.SetValue(GetAt(i), index + i);
            }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// See IList.IsFixedSize()
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                if (null == CoreCollection)
                {
                    return true;
                }
                else
                {
                    return CoreCollection.IsFixedSize;
                }
            }
        }

        /// <summary>
        /// See IList.IsReadOnly()
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                if (null == CoreCollection)
                {
                    return true;
                }
                else
                {
                    return CoreCollection.IsReadOnly;
                }
            }
        }

        /// <summary>
        /// See IList.Item()
        /// The behaviour depends on collection param
        /// ReturnHandlesFlag _  !ReturnHandlesFlag
        /// </summary>
        public virtual object this[int index]
        {
            get
            {
                // if false, false the collection return
                // IHmiObject
                if (!this.ReturnHandles)
                {
                    return GetAt(index);
                }
                else
                {
                    return GetHandleAt(index);
                }
            }
            set
            {
                SetAt(index, value);
            }
        }

        /// <summary>
        /// See IList.Add()
        /// </summary>
        public virtual int Add(object item)
        {
            // Example: Count 3, insert at 3, Count becomes 4, returns 3.
            Insert(Count, item);

            return Count - 1;
        }

        /// <summary>
        /// See IList.Clear()
        /// </summary>
        public virtual void Clear()
        {
            // A wrapper without a core collection reports read-only, so Clear throws for it.
            if (IsReadOnly)
            {
                throw new System.NotSupportedException("The list is read-only.");
            }
            // Note: null is used when to represent an empty collection
            if (null != CoreCollection)
            {
                CoreCollection.Clear();
            }
        }

        /// <summary>
        /// See IList.Contains()
        /// </summary>
        public virtual bool Contains(object value)
        {
            bool result = false;
            // Note: null is used when to represent an empty collection
            if (null != CoreCollection)
            {
                // A null value throws ArgumentNullException here, and an unsupported type throws
                // ArgumentException. Without a core collection the result is false and the value
                // is never checked.
                ICoreObject coreObject = GetCoreObjectFromObject(value, true);
                result = CoreCollection.Contains(coreObject);
            }

            return result;
        }

        /// <summary>
        /// See IList.IndexOf()
        /// </summary>
        public virtual int IndexOf(object value)
        {
            int result = -1;
            // Note: null is used when to represent an empty collection
            if (null != CoreCollection)
            {
                result = CoreCollection.IndexOf(GetCoreObjectFromObject(value, true));
            }

            return result;
        }

        /// <summary>
        /// See IList.Insert()
        /// </summary>
        public virtual void Insert(int index, object value)
        {
            // index == Count is allowed and appends.
            if (0 > index || index > Count)
            {
                throw new System.ArgumentOutOfRangeException("index");
            }
            CoreCollection.Insert(index, GetCoreObjectFromObject(value, true));
        }

        /// <summary>
        /// See IList.Remov()
        /// </summary>
        public virtual void Remove(object value)
        {
            // Note: null is used when to represent an empty collection
            if (null != CoreCollection)
            {
                CoreCollection.Remove(GetCoreObjectFromObject(value, true));
            }
        }

        /// <summary>
        /// See IList.RemoveAt()
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            // Note: null is used when to represent an empty collection
            if (null != CoreCollection)
            {
                CoreCollection.RemoveAt(index);
            }
        }

        #endregion

        /// <summary>
        /// Provides typed access to the underlying ICoreCollection object at a given index.
        /// </summary>
        /// <returns>IHmiObject or null</returns>
        public virtual IHmiObject GetAt(int index)
        {
            // An out-of-range index returns null instead of throwing, so the indexer does the
            // same.
            if (0 > index || index >= Count)
            {
                return null;
            }
            return GetHmiObjectFromCoreObject(CoreCollection[index]);
        }


        /// <summary>
        /// Returns an IHmiObjectHandle for the object at an index.
        /// </summary>
        /// <returns>HmiObjectHandle</returns>
        public virtual HmiObjectHandle GetHandleAt(int index)
        {
            // Same range rule as GetAt: null outside 0 to Count - 1.
            if (index < 0 || index >= Count)
            {
                return null;
            }
            return GetHmiObjectHandle(CoreCollection[index]);
        }


        /// <summary>
        /// Suspend sent events
        /// </summary>
        [System.Obsolete("Will be removed in V11 Inc 6! Suspend/Resume support will be droped!")]
        public void SuspendEvents()
        {
        }

        /// <summary>
        /// Resume events sending
        /// </summary>
        [System.Obsolete("Will be removed in V11 Inc 6! Suspend/Resume support will be droped!")]
        public void ResumeEvents()
        {
        }


        #region IHmiEventSender Member

        /// <summary>
        /// Raised when an object has been created.
        /// </summary>
        public event HmiObjectEventHandler ObjectCreatedEvent
        {
            add
            {
                AddListener("ObjectCreatedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectCreatedEvent", value);
            }
        }

        /// <summary>
        /// Raised when an object has been renamed.
        /// </summary>
        public event ObjectRenamedEventHandler ObjectRenamedEvent
        {
            add
            {
                AddListener("ObjectRenamedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectRenamedEvent", value);
            }
        }

        /// <summary>
        /// Raised when an object has been changed.
        /// </summary>
        /// <remarks>
        /// A changed event is raised for each attribute of an object that changes.
        /// This includes both generic attributes and attribute sets.
        /// </remarks>
        public event ObjectChangedEventHandler ObjectChangedEvent
        {
            add
            {
                AddListener("ObjectChangedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectChangedEvent", value);
            }
        }

        /// <summary>
        /// Raised when an object has been deleted.
        /// </summary>
        /// <remarks>This includes when the object was removed from this collection.</remarks>
        public event HmiObjectEventHandler ObjectDeletedEvent
        {
            add
            {
                AddListener("ObjectDeletedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectDeletedEvent", value);
            }
        }

        /// <summary>
        /// This event has been no longer supported because
        /// EventManager V11 didn't supported it.
        /// </summary>
        public event HmiObjectEventHandler ObjectCreatingEvent
        {
            add
            {
                // Add and remove both throw, so even detaching a handler fails.
                throw new System.NotSupportedException("ObjectCreatingEvent is no longer supported.");
            }
            remove
            {
                throw new System.NotSupportedException("ObjectCreatingEvent is no longer supported.");
            }
        }

        /// <summary>
        /// Raised when an object has been modified.
        /// </summary>
        /// <remarks>
        /// A modified event is raised when an operation done on an object caused its properties
        /// to change. This differs from a changed event, because more than one property may have changed.
        /// </remarks>
        public event HmiObjectEventHandler ObjectModifiedEvent
        {
            add
            {
                AddListener("ObjectModifiedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectModifiedEvent", value);
            }
        }

        /// <summary>
        /// Raised when an object has been added to this collection.
        /// </summary>
        public event HmiObjectEventHandler ObjectAddedEvent
        {
            add
            {
                AddListener("ObjectAddedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectAddedEvent", value);
            }
        }

        /// <summary>
        /// Raised when an object has been removed from this collection.
        /// </summary>
        public event HmiObjectEventHandler ObjectRemovedEvent
        {
            add
            {
                AddListener("ObjectRemovedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectRemovedEvent", value);
            }
        }

        /// <summary>
        /// Raised when the position of an object has been changed.
        /// </summary>
        public event HmiObjectEventHandler ObjectPositionChangedEvent
        {
            add
            {
                AddListener("ObjectPositionChangedEvent", value);
            }
            remove
            {
                RemoveListener("ObjectPositionChangedEvent", value);
            }
        }

        /// <summary>
        /// Raised when the hierarchy structure of an object in this collection has been changed.
        /// </summary>
        public event HmiObjectEventHandler HierarchyChangedEvent
        {
            add
            {
                AddListener("HierarchyChangedEvent", value);
            }
            remove
            {
                RemoveListener("HierarchyChangedEvent", value);
            }
        }

        /// <summary>
        /// Raised when delayed objects has been added to this collection.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectAddedEvent
        {
            add
            {
                AddListener("DelayedObjectAddedEvent", value);
            }
            remove
            {
                RemoveListener("DelayedObjectAddedEvent", value);
            }
        }

        /// <summary>
        /// This event has been no longer supported because
        /// EventManager V11 didn't supported it.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectRemovingEvent
        {
            add
            {
                throw new System.NotSupportedException("DelayedObjectRemovingEvent is no longer supported.");
            }
            remove
            {
                throw new System.NotSupportedException("DelayedObjectRemovingEvent is no longer supported.");
            }
        }

        /// <summary>
        /// Raised when delayed objects has been removed from this collection.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectRemovedEvent
        {
            add
            {
                AddListener("DelayedObjectRemovedEvent", value);
            }
            remove
            {
                RemoveListener("DelayedObjectRemovedEvent", value);
            }
        }

        /// <summary>
        /// Raised when the position of delayed objects has been changed.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectPositionChangedEvent
        {
            add
            {
                AddListener("DelayedObjectPositionChangedEvent", value);
            }
            remove
            {
                RemoveListener("DelayedObjectPositionChangedEvent", value);
            }
        }


        /// <summary>
        /// Raised when the hierarchy structure of delayed objects has been changed.
        /// </summary>
        public event RecordDelayEventHandler DelayedHierarchyChangedEvent
        {
            add
            {
                AddListener("DelayedHierarchyChangedEvent", value);
            }
            remove
            {
                RemoveListener("DelayedHierarchyChangedEvent", value);
            }
        }


        /// <summary>
        /// Raised when the delayed changes require a refresh of the whole collection.
        /// </summary>
        public event RecordDelayEventHandler DelayedRefreshAllEvent
        {
            add
            {
                AddListener("DelayedRefreshAllEvent", value);
            }
            remove
            {
                RemoveListener("DelayedRefreshAllEvent", value);
            }
        }

        #endregion


        /// <summary>
        /// Overridable Dispose pattern for this class. 
        /// </summary>
        /// <param name="disposing">true if called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(null != m_CoreCollection)
                {
                    DisconnectFromCoreEvents();

                    // Unhook before disposing so the collection keeps no reference to this
                    // wrapper's handlers. Nulling the field makes a second Dispose do nothing.
                    m_CoreCollection.Dispose();
                    m_CoreCollection = null;
                }
            }
        }

        /// <summary>
        /// See IGetHmiCollection.GetHmiObjects()
        /// </summary>
        public ICollection GetHmiObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
        {
            // Task 42876/38489 removed Load in order to avoid changes on this.CoreCollection.
            // return an empty wrapper if this is an empty wrapper
            return GetHmiObjects(new HmiObjectCollectionParams(returnBase, false, preloadAttributeSets));
        }
        /// <summary>
        /// see IGetHmiCollection.GetHmiObjects()
        /// </summary>
        public ICollection GetHmiObjects(IHmiObjectCollectionParams collectionParams)
        {
            // Task 42876/38489 removed Load in order to avoid changes on this.CoreCollection.
            // return an empty wrapper if this is an empty wrapper
            return new SimpleCoreCollectionWrapper(CoreCollection, collectionParams);
        }

        /// <summary>
        /// See IGetHmiCollection.GetHmiObjectHandles()
        /// </summary>
        public ICollection GetHmiObjectHandles()
        {
            // In handle mode this same wrapper is returned. Otherwise a new wrapper is built over
            // the same core collection, and disposing either one disposes that shared collection.
            if (this.ReturnHandles)
            {
                return this;
            }
            // Task 42876/38489 removed Load in order to avoid changes on this.CoreCollection.
            return new SimpleCoreCollectionWrapper(CoreCollection, 
                new HmiObjectCollectionParams(true, true, null, this.Device));
        }

        /// <summary>
        /// See IGetHmiCollection.HmiObjectResolver
        /// </summary>
        public IHmiObjectResolver HmiObjectResolver
        {
            get
            {
                // Created lazily. Setting null makes the next get build a fresh default resolver.
                if (null == m_HmiObjectResolver)
                {
                    m_HmiObjectResolver = new DefaultHmiObjectResolver(this);
                }
                return m_HmiObjectResolver;
            }
            set
            {
                m_HmiObjectResolver = value;
            }
        }

		#region --- properties / functions providing collection specific services ---

        /// <summary>
        /// Gets/Sets the underlying core collection
        /// </summary>
        /// <remarks>
        /// Disconnect events from the current collection, then, dispose the collection.
        /// For a new collection, all former added event handlers will be connected.
        /// </remarks>
        public virtual ICoreObjectCollection CoreCollection
        {
            get
            {
                return m_CoreCollection;
            }
            set
            {
                // The wrapper owns its core collection. The old one is unhooked and disposed
                // before the new one is stored, and wrappers created by GetHmiObjects hold the
                // same instance.
                if ( null != m_CoreCollection)
                {
                    DisconnectFromCoreEvents();

                    m_CoreCollection.Dispose();
                }
                m_CoreCollection = value;
                if (null != m_CoreCollection)
                {
                    // In handle mode the core collection's LoadParams are left as they are.
                    if (false == ReturnHandles)
                    {
                        // check the load mode before set it to CoreCollection
                        // and keep the load mode in consistency with all other params.
                        // LoadParams must be at first to set into CoreCollection
                        if(null != m_CollectionParams)
                        {
                            LoadParams loadParams = this.CollectionParams.LoadParams;

                            // LoadAllRelations is cleared only when
                            // CopyForwardReferencesToCollection returns true for the collection
                            // type. With no Device, a null context is passed.
                            if(loadParams.LoadAllRelations && !loadParams.LoadCluster)
                            {
                                IContext context = (null != this.Device)? this.Device.Context : null;
                                loadParams.LoadAllRelations = !HmiObjectCollectionParams.CopyForwardReferencesToCollection(
                                    context, 
                                    loadParams.Relations, 
                                    m_CoreCollection.Type );
                            }

                            m_CoreCollection.LoadParams = this.CollectionParams.LoadParams;                    
                        }
                        else
                        {
                            m_CoreCollection.LoadParams = HmiObjectCollectionParams.DefaultLoadParams;
                        }
                    }
                    // Re-hooks every event that already has listeners, so subscribers survive a
                    // collection swap.
                    ConnectToCoreEvents();
                }
            }
        }

        /// <summary>
        /// Sets the underlying collection params.
        /// </summary>
        protected virtual void SetCollectionParams(IHmiObjectCollectionParams collectionParams)
        {
            m_CollectionParams = collectionParams;
        }
        /// <summary>
        /// Gets the underlying collection params.
        /// </summary>
        protected IHmiObjectCollectionParams CollectionParams
        {
            get
            {
                return m_CollectionParams;
            }
        }
		/// <summary>
		/// Gets if the collection is returning bases, proxies, or handles
		/// </summary>
		protected bool ReturnHandles
		{
			get
			{
                // Handle mode comes from the options flags; without params it is off.
                return (null != m_CollectionParams) &&
                    (0 != (m_CollectionParams.Options & HmiObjectCollectionOptions.ReturnHandles));
			}
		}

		/// <summary>
		/// See IList.Item setter
		/// </summary>
		protected void SetAt(int index, object value)
		{
			if (0 > index || index > Count)
			{
				throw new System.ArgumentOutOfRangeException("index", "Index is out of range.");
			}

            CoreCollection[index] 
                = GetCoreObjectFromObject(value, true);

		}

		/// <summary>
		/// Returns an IHmiObjectHandle for the underlying core object.
		/// This is used by subclasses to provide similar services for
		/// an element of their collection.
		/// </summary>
        /// <param name="coreObject">core object</param>
		/// <returns>An IHmiObjectHandle or null depending upon the core type.</returns>
		protected HmiObjectHandle GetHmiObjectHandle(object coreObject)
		{
			HmiObjectHandle hmiHandle = null;
			ICoreObject cObject = coreObject as ICoreObject;
			if (null != cObject)
			{
				hmiHandle = HmiObjectConstants.GetHandleFromCoreObject(cObject, this.Device);
			}
			return hmiHandle;
		}

        /// <summary>
        /// Returns the device to which the underlying collection belongs
        /// </summary>
        internal IHmiObject Device
        {
            get
            {
                IHmiObject device = null;
                if (null != CollectionParams)
                {
                    device = CollectionParams.Device;
                }
                return device;
            }
        }

		/// <summary>
		/// Returns an IList of IHmiObjectHandle objects representing the underlying
		/// core object.
		/// </summary>
		protected IList<HmiObjectHandle> GetAllHmiObjectHandles()
		{
			IList<HmiObjectHandle> list = new List<HmiObjectHandle>();
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				// Entries may be null, but the list length always equals Count.
				list.Add(this.GetHmiObjectHandle(CoreCollection[i]));
			}
			return list;
		}

        /// <summary>
        /// Constructs an HmiObject object from the underlying core object.
        /// </summary>
        protected virtual IHmiObject GetHmiObjectFromCoreObject(object coreObject)
        {
            IHmiObject hmiObject = null;
            ICoreObject cObject = coreObject as ICoreObject;
            if (null != cObject)
            {
                hmiObject = HmiObjectResolver.ResolveHmiObject(cObject);
            }
            return hmiObject;
        }
		
		/// <summary>
		/// Retrieves the core object from this wrapper IMplementation.
		/// </summary>
		/// <param name="value">value to unwrap into core object</param>
		/// <param name="throwOnError">if true, an exception is thrown on error</param>
        /// <returns></returns>
		protected ICoreObject GetCoreObjectFromObject(object value, bool throwOnError)
		{
			ICoreObject coreObject = null;
			// Null always throws, whatever throwOnError says. With throwOnError false, an
			// unsupported type yields null.
			if(null == value)
			{
                throw new System.ArgumentNullException("value");
			}
			if(value is IHmiObject)
			{
				coreObject = ((IHmiObject)value).CoreObject;
			}
			else if(value is HmiObjectHandle)
			{
                coreObject = ((HmiObjectHandle)value).CoreObject;
			}
			else if(value is ICoreObject)
			{
				coreObject = (ICoreObject)value;
			}
			else if(throwOnError)
			{
				throw new System.ArgumentException("Can only handle IHmiObject!");
			}

			// Done after the type dispatch, so instance-specific objects reached through an
			// IHmiObject or a handle are also mapped to their CoreInstance. List lookups compare
			// on that instance.
			if (coreObject is IInstanceSpecificCoreObject)
			{
				coreObject = ((IInstanceSpecificCoreObject)coreObject).CoreInstance;
			}

			return coreObject;
		}
		
		/// <summary>
		/// Adds a listener to a given event.  No-op if null
		/// </summary>
		protected void AddListener(string eventName, Delegate listener)
		{
			int eventIndex = EventNameToIndex.ToIndex(eventName);
			if (0 > eventIndex)
			{
				throw new System.ArgumentException("Event name '"+eventName+"' is invalid.");
			}

			// Listens by event are instantiated lazily
			if (null == listenersByEvent)
			{
				// Created on the first listener, with one slot per EventNames value below
				// ObjectEventCount.
				listenersByEvent = new IList<Delegate>[(int)EventNames.ObjectEventCount];
			}

			// ensure an IList instance is available
			bool isFirstForThisEvent = false;
			IList<Delegate> questedListeners = listenersByEvent[eventIndex];
			if (null == questedListeners)
			{
				isFirstForThisEvent = true;
				questedListeners = new List<Delegate>();
				listenersByEvent[eventIndex] = questedListeners;
			}

			// Add the listener
			questedListeners.Add(listener);
			if (isFirstForThisEvent)
			{
				// either core renamed or core changed events are connected (both use same core event handler)
				if (EventNames.ObjectRenamedEvent == (EventNames)eventIndex)
				{
					// Renamed and Changed share the one core ObjectChangedEvent hook. Connect only
					// if the partner has no list yet; otherwise the handler would be attached
					// twice and run twice per change.
					isFirstForThisEvent = (null == listenersByEvent[(int)EventNames.ObjectChangedEvent]);
				}
				else if (EventNames.ObjectChangedEvent == (EventNames)eventIndex)
				{
					isFirstForThisEvent = (null == listenersByEvent[(int)EventNames.ObjectRenamedEvent]);
				}
                // With no core collection, nothing is hooked now. The CoreCollection setter later
                // connects every event that has a list, through ConnectToCoreEvents.
                if (isFirstForThisEvent && (null != CoreCollection))
                {
                    ConnectToCoreEvent((EventNames)eventIndex);
                }
			}
		}

		/// <summary>
		/// Removes a listener from a given event.  No-op if null
		/// </summary>
		protected void RemoveListener(string eventName, Delegate listener)
		{
            // If no listener was ever added, the event name is not validated and nothing happens.
            if (null != listenersByEvent)
            {
                int eventIndex = EventNameToIndex.ToIndex(eventName);
                if (0 > eventIndex)
                {
                    throw new System.ArgumentException("Event name '" + eventName + "' is invalid.");
                }

                bool isLastForThisEvent = false;
                IList<Delegate> questedEventListeners = listenersByEvent[eventIndex];
                if (null != questedEventListeners)
                {
                    // Removes one occurrence only. A delegate added twice must be removed twice
                    // before the core hook is dropped.
                    questedEventListeners.Remove(listener);
                    isLastForThisEvent = (0 == questedEventListeners.Count);
                    if (isLastForThisEvent)
                    {
                        // remove the list of listeners
                        listenersByEvent[eventIndex] = null;

                        // either core renamed or core changed events are connected (both use same core event handler)
                        if (EventNames.ObjectRenamedEvent == (EventNames)eventIndex)
                        {
                            // Disconnect only when both the Renamed and the Changed lists are
                            // gone, since the remaining one still needs the shared hook.
                            isLastForThisEvent = (null == listenersByEvent[(int)EventNames.ObjectChangedEvent]);
                        }
                        else if (EventNames.ObjectChangedEvent == (EventNames)eventIndex)
                        {
                            isLastForThisEvent = (null == listenersByEvent[(int)EventNames.ObjectRenamedEvent]);
                        }
                    }
                }
                if (isLastForThisEvent && (null != CoreCollection))
                {
                    DisconnectFromCoreEvent((EventNames)eventIndex);
                }
            }
		}
		
		/// <summary>
		/// Gets if anyone is listening to the given event
		/// </summary>
		protected bool HasListeners(string eventName)
		{
			bool result = false;
			if (null != listenersByEvent)
			{
				int eventIndex = EventNameToIndex.ToIndex(eventName);
				if (0 > eventIndex)
				{
					throw new System.ArgumentException("Event name '"+eventName+"' is invalid.");
				}
				result = HasListeners((EventNames)eventIndex);
			}
			return result;
		}

		/// <summary>
		/// Returns true if the proxy has any listeners attached for the given event
		/// </summary>
		/// <param name="eventIndex"></param>
		/// <returns></returns>
		protected bool HasListeners(EventNames eventIndex)
		{
			bool result = false;
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = listenersByEvent[(int)eventIndex];
				result = (null != listeners) && (0 < listeners.Count);
			}
			return result;
		}

		/// <summary>
		/// Invokes each of the listeners of an event using the given arguments.
		/// </summary>
		internal  void InvokeEvent(EventNames eventIndex, object sender, HmiObjectEventArgs args)
		{
			// Args of delayed events are wrapped in RecordEventArgs; all other events get the
			// HmiObjectEventArgs as given.
			EventArgs invokeArgs = ConvertToRecoredEventArgsIfNecessary(eventIndex, sender, args);
			InvokeEventInternal(eventIndex, sender, invokeArgs);
		}

		/// <summary>
		/// Invokes each of the listeners of an event using the given arguments.
		/// </summary>
		internal  void InvokeEvent(EventNames eventIndex, object sender, RecordEventArgs args)
		{
			InvokeEventInternal(eventIndex, sender, args);
		}

        /// <summary>
        /// Suspend all add/remove collection changed events / collect them into this.recordedNewObjects
        /// </summary>
        protected  void SuspendAddRemoveEvents()
        {
            // The Id lists are created once and survive ResumeAddRemoveEvents. Ids queued in one
            // recording phase are therefore still matched against delayed batches that arrive
            // after resume.
            this.inRecording = true;

            if (null == this.m_RecordedNewObjectsAdded)
            {
                this.m_RecordedNewObjectsAdded = new List<Siemens.Automation.ObjectFrame.ObjectId>();
            }
            if (null == this.m_RecordedNewObjectsRemoved)
            {
                this.m_RecordedNewObjectsRemoved = new List<Siemens.Automation.ObjectFrame.ObjectId>();
            }
        }

        /// <summary>
        /// resume events
        /// </summary>
        protected void ResumeAddRemoveEvents()
        {
            // Only clears the flag; queued Ids stay for the delayed handler to consume.
            this.inRecording = false;
        }

        private void InvokeEventInternal(EventNames eventIndex, object sender, EventArgs args)
        {
            // Do nothing if there are no listeners
            if ((this.listenersByEvent == null) || (this.inRecording))
            {
                // While recording, every event routed through here is dropped, not only add and
                // remove.
                return;
            }

			IList<Delegate> listeners = listenersByEvent[(int)eventIndex];
			if (null == listeners || 0 >= listeners.Count)
			{
				return;
			}

			// Invoke each of the event handlers
            Delegate[] array = new Delegate[listeners.Count];
            // Listeners are copied first, so a handler that adds or removes listeners during
            // dispatch does not change this loop.
            listeners.CopyTo(array, 0);
            for (int i = 0; i < array.Length; i++)
			{
                Delegate dele = array[i];
                // DynamicInvoke wraps an exception thrown by a listener in
                // TargetInvocationException, and the remaining listeners are then not called.
                dele.DynamicInvoke(new object[] { sender, args });
            }
        }
        /// <summary>
        /// Converts the recorded args to EventMgrV10-style
        /// </summary>
        /// <param name="eventIndex"></param>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static EventArgs ConvertToRecoredEventArgsIfNecessary(EventNames eventIndex, object sender, HmiObjectEventArgs args)
        {
            if (IsDelayedEvent(eventIndex))
            {
                return new RecordEventArgs(sender, args );
            }
            return args;
        }
        /// <summary>
        /// return true, if event Index is one of delayed hierarchy changed, -added, -position changed, -removed
        /// </summary>
        /// <param name="eventIndex"></param>
        /// <returns></returns>
        private static bool IsDelayedEvent(EventNames eventIndex)
        {
            // Relies on the enum order: values 0 to 3 are the delayed object events.
            // DelayedRefreshAllEvent (4) is excluded, so its args pass through unwrapped.
            return ( eventIndex <= EventNames.DelayedObjectRemovedEvent );
        }
				
		/// <summary>
		/// Connects each event handler that has one or more event listeners.
		/// </summary>
		private void ConnectToCoreEvents()
		{
			if (null != listenersByEvent && null != CoreCollection)
			{
				// Starts at 1, so DelayedHierarchyChangedEvent (0) is not passed.
				// ConnectToCoreEvent has no case for it either.
				for (int i = 1; i < (int)EventNames.ObjectEventCount; i++)
				{
					if (null != listenersByEvent[i] &&
						!(i == (int)EventNames.ObjectRenamedEvent && null != listenersByEvent[(int)EventNames.ObjectChangedEvent]))
					{
						ConnectToCoreEvent((EventNames)i);
					}
				}
			}
		}
		
		/// <summary>
		/// Connect the given event handler
		/// </summary>
		private void ConnectToCoreEvent(EventNames eventIndex)
		{
			byte newChangeHookFlag = 0;
			switch(eventIndex)
			{
				case EventNames.ObjectCreatedEvent:
                    m_CoreCollection.ObjectCreatedEvent += new CoreObjectEventHandler(HandleCoreObjectCreated);
					break;
				case EventNames.ObjectChangedEvent:
				case EventNames.ObjectRenamedEvent:
                    m_CoreCollection.ObjectChangedEvent += new Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler(HandleCoreObjectChanged);
					break;
				case EventNames.ObjectDeletedEvent:
                    m_CoreCollection.ObjectDeletedEvent += new CoreObjectEventHandler(HandleCoreObjectDeleted);
					break;
                case EventNames.ObjectAddedEvent:
                    newChangeHookFlag |= 1;
                    break;
                case EventNames.ObjectRemovedEvent:
                    newChangeHookFlag |= 2;
                    break;
                case EventNames.ObjectPositionChangedEvent:
                    newChangeHookFlag |= 4;
                    break;
                case EventNames.DelayedObjectAddedEvent:
                    newChangeHookFlag |= 16;
                    break;
                case EventNames.DelayedObjectRemovedEvent:
                    newChangeHookFlag |= 32;
                    break;
                case EventNames.DelayedObjectPositionChangedEvent:
                    newChangeHookFlag |= 64;
                    break;
			}

            // we have a way to connect to ObjectAdded, ObjectRemoved, ObjectPositionChanged events
            // register only one event handler to CollectionChanged-event.
            // old synchronize events will not be connected to the CoreCollection
            if ((15 & newChangeHookFlag) != 0)
            {
                // Subscribe only when this nibble was still empty. Example: adding ObjectAdded and
                // then ObjectRemoved listeners moves the flags 0 to 1 to 3 with a single
                // subscription. Each case sets one bit, so only one branch can apply.
                if ((m_ChangeHookFlags & 15) == 0)
                {
                    m_CoreCollection.CollectionChangedEvent += new CollectionChangedEventHandler(HandleCollectionChanged);
                }
            }
            // delayed events 
            else if ((240 & newChangeHookFlag) != 0)
            {
                if ((m_ChangeHookFlags & 240) == 0)
                {
                    m_CoreCollection.DelayedCollectionChangedEvent += new RecordDelayEventHandler(HandleDelayedCollectionChanged);                    
                }
            }
            // Bits of events without a collection hook (created, changed, deleted) stay 0 and
            // leave the flags unchanged.
            m_ChangeHookFlags |= newChangeHookFlag;
		}
		
		
		/// <summary>
		/// Disconnect all core event handlers
		/// </summary>
		private void DisconnectFromCoreEvents()
		{
			if (null != listenersByEvent  && null != m_CoreCollection)
			{
                // Starts at 1 for the same reason as in ConnectToCoreEvents. Flags are cleared per
                // event, so after this m_ChangeHookFlags is back to 0 for all connected events.
                for (int i = 1; i < (int)EventNames.ObjectEventCount; i++)
				{
					if (null != listenersByEvent[i])
					{
						DisconnectFromCoreEvent((EventNames)i);
					}
				}
			}
		}
		
		/// <summary>
		/// Disconnect a given core event handler
		/// </summary>
		private void DisconnectFromCoreEvent(EventNames eventIndex)
		{
			byte oldChangeHookFlag = 0;
			switch(eventIndex)
			{
				case EventNames.ObjectCreatedEvent:
                    m_CoreCollection.ObjectCreatedEvent -= new CoreObjectEventHandler(HandleCoreObjectCreated);
					break;
				case EventNames.ObjectChangedEvent:
				case EventNames.ObjectRenamedEvent:
                    m_CoreCollection.ObjectChangedEvent -= new Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler(HandleCoreObjectChanged);
					break;
				case EventNames.ObjectDeletedEvent:
                    m_CoreCollection.ObjectDeletedEvent -= new CoreObjectEventHandler(HandleCoreObjectDeleted);
					break;
                case EventNames.ObjectAddedEvent:
                    oldChangeHookFlag |= 1;
                    break;
                case EventNames.ObjectRemovedEvent:
                    oldChangeHookFlag |= 2;
                    break;
                case EventNames.ObjectPositionChangedEvent:
                    oldChangeHookFlag |= 4;
                    break;
                case EventNames.DelayedObjectAddedEvent:
                    oldChangeHookFlag |= 16;
                    break;
                case EventNames.DelayedObjectRemovedEvent:
                    oldChangeHookFlag |= 32;
                    break;
                case EventNames.DelayedObjectPositionChangedEvent:
                    oldChangeHookFlag |= 64;
                    break;
			}

            if (0 != oldChangeHookFlag)
            {
                // Compare nibble occupancy before and after clearing. Example: flags 3; dropping
                // removed leaves 1, the low nibble is still set and the handler stays. Dropping
                // added then leaves 0 and detaches it.
                bool an = (15 & m_ChangeHookFlags) != 0;
                bool de = (240 & m_ChangeHookFlags) != 0;
                // The cast is needed because ~ on a byte yields an int.
                m_ChangeHookFlags &= (byte)(~oldChangeHookFlag);
                bool newAn = (15 & m_ChangeHookFlags) != 0;
                bool newDe = (240 & m_ChangeHookFlags) != 0;

                if (an && !newAn)
                {
                    m_CoreCollection.CollectionChangedEvent -= new CollectionChangedEventHandler(HandleCollectionChanged);
                }

                if (de && !newDe)
                {
                    m_CoreCollection.DelayedCollectionChangedEvent -= new RecordDelayEventHandler(HandleDelayedCollectionChanged);
                }
            }
		}
		
		/// <summary>
		/// Handler for the ObjectCreatedEvent
		/// Invokes each of the listeners.
		/// </summary>
		private void HandleCoreObjectCreated(object sender, CoreObjectEventArgs args)
		{
            // Only creation is hidden while recording. Changed, deleted and position events still
            // go out.
            if (this.inRecording)
            {
                return;
            }

			// Do nothing if there are no listeners
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectCreatedEvent];
				if (null != listeners && 0 < listeners.Count)
				{
					// Invoke each of the event handlers
					HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
					for(int i = 0; i < listeners.Count; i++)
					{
					    Delegate dele = listeners[i];
					    // The live list is indexed here, unlike in InvokeEventInternal. Changes a
					    // listener makes during dispatch affect which later entries run; null
					    // entries are skipped.
					    if (null != dele)
					    {
					        dele.DynamicInvoke(
					            new object[] {sender, newArgs});
					    }
					}
				}
			}
		}

		/// <summary>
		/// handle event changed and event renamed
		/// </summary>
		private void HandleCoreObjectChanged(object sender,
			Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs args)
		{
			// Do nothing if there are no listeners
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = null;
				// Name changes go only to ObjectRenamedEvent listeners, with
				// ObjectRenamedEventArgs. Every other attribute goes to ObjectChangedEvent, so a
				// Changed listener never sees a rename.
				if ("Name".Equals(args.Attribute))
				{
					listeners = listenersByEvent[(int)EventNames.ObjectRenamedEvent];
				}
				else
				{
					listeners = listenersByEvent[(int)EventNames.ObjectChangedEvent];
				}
				if (null != listeners && 0 < listeners.Count)
				{
					// Invoke each of the event handlers
                    HmiObjectEventArgs newArgs = null;
                    if ("Name".Equals(args.Attribute))
                    {
                        newArgs = new ObjectRenamedEventArgs(args);
                    }
                    else
                    {
                        newArgs = new ObjectChangedEventArgs((CoreObjectEventArgs)args);
                    }
					for(int i = 0; i < listeners.Count; i++)
					{
					    Delegate dele = listeners[i];
					    if (null != dele)
					    {
					        dele.DynamicInvoke(
					            new object[] {sender, newArgs});
					    }
					}
				}
			}
		}
		
		/// <summary>
		/// Handler for the ObjectDeletedEvent
		/// Invokes each of the listeners.
		/// </summary>
		private void HandleCoreObjectDeleted(object sender, CoreObjectEventArgs args)
		{
			// Do nothing if there are no listeners
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectDeletedEvent];
				if (null != listeners && 0 < listeners.Count)
				{
					// Invoke each of the event handlers
					HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
					for(int i = 0; i < listeners.Count; i++)
					{
					    Delegate dele = listeners[i];
					    if (null != dele)
					    {
					        dele.DynamicInvoke(
					            new object[] {sender, newArgs});
					    }
					}
				}
			}
		}
		
		/// <summary>
		/// Handler for the ObjectModifiedEvent
		/// Invokes each of the listeners.
		/// </summary>
		private void HandleCoreObjectModified(object sender, CoreObjectEventArgs args)
		{
			// Do nothing if there are no listeners
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectModifiedEvent];
				if (null != listeners && 0 < listeners.Count)
				{
					// Invoke each of the event handlers
					HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
					for(int i = 0; i < listeners.Count; i++)
					{
					    Delegate dele = listeners[i];
					    if (null != dele)
					    {
					        dele.DynamicInvoke(
					            new object[] {sender, newArgs});
					    }
					}
				}
			}
		}


        /// <summary>
        /// handle a collection change with 3 different collection event args inside
        /// </summary>
        /// <param name="sender">nothing to tell</param>
        /// <param name="args">collection changed args with hints</param>
        protected void HandleCollectionChanged(object sender, CoreObjectCollectionChangedEventArgs args)
        {
            if (null == args)
            {
                throw new System.ArgumentNullException("args");
            }
            if (args.HasHints && null != args.Hints)
            {
                // Hints are handled in order, and reasons other than the three shown are ignored.
                // A change without hints raises nothing.
                foreach (CoreObjectCollectionEventArgs sigArgs in args.Hints)
                {
                    switch (sigArgs.Reason)
                    {
                        case CollectionEventReason.InsertedObjectEvent:
                            HandleCoreObjectAdded(sender, sigArgs);
                            break;
                        case CollectionEventReason.RemovedObjectEvent:
                            HandleCoreObjectRemoved(sender, sigArgs);
                            break;
                        case CollectionEventReason.ObjectPositionChangedEvent:
                            HandleCoreObjectPositionChanged(sender, sigArgs);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// handle single delayed row with 3 different colleciton event args inside
        /// </summary>
        /// <param name="sender">nothing to tell</param>
        /// <param name="recEvArgs">List of EventArgs</param>
        protected void HandleDelayedCollectionChanged(object sender, RecordEventArgs recEvArgs)
        {
            // Filters a series of deletes and inserts
            if (null == recEvArgs)
            {
                throw new System.ArgumentNullException("recEvArgs");
            }
            if (null == recEvArgs.Args)
            {
                return;
            }

            // Turns one delayed batch either into per-kind aggregated events or into a single
            // refresh-all. Hint aggregation is skipped entirely when the query handler asks for a
            // refresh-all.
            bool doResetAll = false;
            RecordEventArgs deletedArgsReset = null;
            RecordEventArgs insertedArgsRest = null;
            RecordEventArgs positionArgs = null;


            if (null != m_QueryRefreshAllHandler)
            {
                // A true result turns the whole batch into a refresh-all.
                doResetAll = m_QueryRefreshAllHandler(sender, recEvArgs);
            }

            if (!doResetAll)
            {
                // All inserts of the batch go into one RecordEventArgs, removes into a second and
                // position changes into a third. Args and Senders grow as parallel lists, one
                // entry per hint. Example: hints insert A, insert B, remove C give one added event
                // with two args and one removed event with one arg.
                foreach (CoreObjectCollectionChangedEventArgs sensorArg in recEvArgs.Args)
                {
                    if (sensorArg.HasHints && null != sensorArg.Hints)
                    {
                        foreach (CoreObjectCollectionEventArgs eventArg in sensorArg.Hints)
                        {
                            switch (eventArg.Reason)
                            {
                                case CollectionEventReason.InsertedObjectEvent:
                                    // An insert whose Id was queued while recording is swallowed
                                    // once and the Id is taken out. List.Remove drops one
                                    // occurrence, so an Id queued twice hides two inserts.
                                    if ((null != m_RecordedNewObjectsAdded) && (m_RecordedNewObjectsAdded.Contains(eventArg.Object.Id)))
                                    {
                                        m_RecordedNewObjectsAdded.Remove(eventArg.Object.Id);
                                    }
                                    else if (insertedArgsRest == null)
                                    {
                                        insertedArgsRest = new RecordEventArgs(sender, CreateHmiObjectEventArgs(eventArg));
                                    }
                                    else
                                    {
                                        insertedArgsRest.Args.Add(CreateHmiObjectEventArgs(eventArg));
                                        insertedArgsRest.Senders.Add(sender);
                                    }
                                    break;
                                case CollectionEventReason.RemovedObjectEvent:
                                    if ((null != m_RecordedNewObjectsRemoved) && (m_RecordedNewObjectsRemoved.Contains(eventArg.Object.Id)))
                                    {
                                        m_RecordedNewObjectsRemoved.Remove(eventArg.Object.Id);
                                    }
                                    else if (deletedArgsReset == null)
                                    {
                                        deletedArgsReset = new RecordEventArgs(sender, CreateHmiObjectEventArgs(eventArg));
                                    }
                                    else
                                    {
                                        deletedArgsReset.Args.Add(new HmiObjectEventArgs(eventArg, this.Device));
                                        deletedArgsReset.Senders.Add(sender);
                                    }
                                    break;
                                case CollectionEventReason.ObjectPositionChangedEvent:
                                    if (positionArgs == null)
                                    {
                                        positionArgs = new RecordEventArgs(sender,
                                        CreateHmiObjectEventArgs(eventArg));
                                    }
                                    else
                                    {
                                        positionArgs.Args.Add(CreateHmiObjectEventArgs(eventArg));
                                        positionArgs.Senders.Add(sender);
                                    }
                                    break;
                                // Any other reason stops the scan and turns the whole batch into a
                                // refresh-all. Partial aggregates built so far are discarded.
                                default:
                                    doResetAll = true;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A change without hints carries no per-object detail, so only a
                        // refresh-all can describe it.
                        doResetAll = true;
                    }
                    if (doResetAll)
                    {
                        break;
                    }
                }
            }

            if (doResetAll)
            {
                RecordEventArgs generalArgs = null;
                // The refresh-all carries at most one object: the first removed object whose Id is
                // not in m_RecordedNewObjectsRemoved. Recorded removed Ids met before it are
                // consumed here as well. If no such remove exists, generalArgs stays null and
                // listeners receive null args.
                foreach (CoreObjectCollectionChangedEventArgs sensorArg in recEvArgs.Args)
                {
                    if (sensorArg.HasHints && null != sensorArg.Hints)
                    {
                        foreach (CoreObjectCollectionEventArgs eventArg in sensorArg.Hints)
                        {
                            if (eventArg.Reason == CollectionEventReason.RemovedObjectEvent)
                            {
                                if ((null != m_RecordedNewObjectsRemoved) && (m_RecordedNewObjectsRemoved.Contains(eventArg.Object.Id)))
                                {
                                    m_RecordedNewObjectsRemoved.Remove(eventArg.Object.Id);
                                }
                                else
                                {
                                    generalArgs = new RecordEventArgs(sender, CreateHmiObjectEventArgs(eventArg));
                                }
                            }
                            if (null != generalArgs)
                            {
                                break;
                            }
                        }
                    }
                    if (null != generalArgs)
                    {
                        break;
                    }
                }
                HandleDelayedObjectChanged(EventNames.DelayedRefreshAllEvent, sender, generalArgs);
            }
            else
            {
                // Dispatch order is fixed: added, then removed, then position changed. Each is
                // raised only when the batch had at least one hint of that kind.
                if (null != insertedArgsRest)
                {
                    HandleDelayedObjectChanged(EventNames.DelayedObjectAddedEvent, sender, insertedArgsRest);
                }
                if (null != deletedArgsReset)
                {
                    HandleDelayedObjectChanged(EventNames.DelayedObjectRemovedEvent, sender, deletedArgsReset);
                }
                if (null != positionArgs)
                {
                    HandleDelayedObjectChanged(EventNames.DelayedObjectPositionChangedEvent, sender, positionArgs);
                }
            }
        }

        /// <summary>
        /// Create the HmiObjectEventArgs; 
        /// This function is overridden by subclasses
        /// intended to return the HmiObjectEventArgs.
        /// </summary>
        protected virtual HmiObjectEventArgs CreateHmiObjectEventArgs(CoreObjectEventArgs currentArgs)
        {
            return new HmiObjectEventArgs(currentArgs, this.Device);
        }

		/// <summary>
		/// Handler for the ObjectAddedEvent
		/// Invokes each of the listeners.
		/// </summary>
		protected virtual void HandleCoreObjectAdded(object sender, CoreObjectEventArgs args)
		{
            if (null == args)
            {
                throw new System.ArgumentNullException("args");
            }

            // Task 42425: Hide "Add" notifications during NLFWS replication
            if (null != m_RecordedNewObjectsAdded && this.inRecording)
            {
                // While recording, the Id is queued instead of notifying anyone.
                // HandleDelayedCollectionChanged later drops the matching delayed insert.
                this.m_RecordedNewObjectsAdded.Add(args.Object.Id);
                return;
            }

            // Do nothing if there are no listeners
            if (null == listenersByEvent)
            {
                return;
            }

			IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectAddedEvent];
			if (null != listeners && 0 < listeners.Count)
			{
				// Invoke each of the event handlers
				HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
				for(int i = 0; i < listeners.Count; i++)
				{
				    Delegate dele = listeners[i];
				    if (null != dele)
				    {
				        dele.DynamicInvoke(
				            new object[] {sender, newArgs});
				    }
				}
			}
		}
		
		/// <summary>
		/// Handler for the ObjectRemovedEvent
		/// Invokes each of the listeners.
		/// </summary>
		protected virtual void HandleCoreObjectRemoved(object sender, CoreObjectEventArgs args)
		{
            if (null == args)
            {
                throw new System.ArgumentNullException("args");
            }

            // Task 42425: Hide "Remove" notifications during NLFWS replication
            if (null != m_RecordedNewObjectsRemoved && this.inRecording)
            {
                // While recording, the Id is queued instead of notifying anyone.
                // HandleDelayedCollectionChanged later drops the matching delayed remove, also in
                // its refresh-all path.
                this.m_RecordedNewObjectsRemoved.Add(args.Object.Id);
                return;
            }

            // Do nothing if there are no listeners
            if (null == listenersByEvent)
            {
                return;
            }

			IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectRemovedEvent];
			if (null != listeners && 0 < listeners.Count)
			{
				// Invoke each of the event handlers
				HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
				for(int i = 0; i < listeners.Count; i++)
				{
				    Delegate dele = listeners[i];
				    if (null != dele)
				    {
				        dele.DynamicInvoke(
				            new object[] {sender, newArgs});
				    }
				}
			}
		}
		
		/// <summary>
		/// Handler for the ObjectPositionChangedEvent
		/// Invokes each of the listeners.
		/// </summary>
		protected virtual void HandleCoreObjectPositionChanged(object sender, CoreObjectEventArgs args)
		{
			// Do nothing if there are no listeners
			if (null != listenersByEvent)
			{
				IList<Delegate> listeners = listenersByEvent[(int)EventNames.ObjectPositionChangedEvent];
				if (null != listeners && 0 < listeners.Count)
				{
					// Invoke each of the event handlers
					HmiObjectEventArgs newArgs = new HmiObjectEventArgs(args, this.Device);
					for(int i = 0; i < listeners.Count; i++)
					{
					    Delegate dele = listeners[i];
					    if (null != dele)
					    {
					        dele.DynamicInvoke(
					            new object[] {sender, newArgs});
					    }
					}
				}
			}
		}

        private void HandleDelayedObjectChanged(EventNames eventIndex, object sender, RecordEventArgs args)
        {
            // Task 42425: Hide "Add" notifications during NLFWS replication
            if (EventNames.DelayedObjectAddedEvent == eventIndex && this.inRecording)
            {
                return;
            }

            // Do nothing if there are no listeners
            if (null != listenersByEvent)
            {
                IList<Delegate> listeners = listenersByEvent[(int)eventIndex];
                if (null != listeners)
                {
                    for (int i = 0; i < listeners.Count; i++)
                    {
                        Delegate dele = listeners[i];
                        if (null != dele)
                        {
                            dele.DynamicInvoke(
                                new object[] { sender, args });
                        }
                    }
                }
            }
        }

		#endregion
	}
}
