using System;
using System.Collections;
using System.Diagnostics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// This class allows for the caching of a collection of linked objects.
    /// </summary>
    public class LinkedHmiObjects : IGetHmiCollection, IHmiObjectHandleEnumerable
    {
        #region ctor

		/// <summary>
		/// Constructor, passing in the object to manage as well as the name of the relation holding
		/// the linked objects.  The name of the property is also passed in for use when adding or
		/// removing objects from this collection.  By passing in a property name, the store will
		/// send notifications to all of the data binders that are registered on that object/property
		/// combination.
		/// </summary>
		/// <param name="theObject">The object which has the links to manage.  This call will resolve the
		/// actual object to an HmiObject</param>
		/// <param name="relationName">The name of the relation holding the linked objects.</param>
        public LinkedHmiObjects(object theObject,
			string relationName) : 
			this(theObject, relationName, null)
		{
		}

		/// <summary>
		/// Constructor, passing in the object to manage as well as the name of the relation holding
		/// the linked objects.  The name of the property is also passed in for use when adding or
		/// removing objects from this collection.  By passing in a property name, the store will
		/// send notifications to all of the data binders that are registered on that object/property
		/// combination.
		/// </summary>
		/// <param name="theObject">The object which has the links to manage.  This call will resolve the
		/// actual object to an HmiObject</param>
		/// <param name="relationName">The name of the relation holding the linked objects.</param>
		/// <param name="propertyName">The name of the property holding the linked objects.</param>
		public LinkedHmiObjects(object theObject, 
            string relationName, 
            string propertyName) : 
            this(theObject, relationName, propertyName, null)
		{
		}

		/// <summary>
		/// Constructor, passing in the object to manage as well as the name of the relation holding
		/// the linked objects.  The name of the property is also passed in for use when adding or
		/// removing objects from this collection.  By passing in a property name, the store will
		/// send notifications to all of the data binders that are registered on that object/property
		/// combination.
		/// </summary>
		/// <param name="theObject">The object which has the links to manage.  This call will resolve the
		/// actual object to an HmiObject</param>
		/// <param name="relationName">The name of the relation holding the linked objects.</param>
		/// <param name="propertyName">The name of the property holding the linked objects.</param>
		/// <param name="device">Instance-caching device for linked HMI objects.</param>
		public LinkedHmiObjects(object theObject,
			string relationName,
			string propertyName,
			IHmiObject device) :
			this(theObject, relationName, propertyName, device, null)
		{
		}

		/// <summary>
		/// Constructor, passing in the object to manage as well as the name of the relation holding
		/// the linked objects.  The name of the property is also passed in for use when adding or
		/// removing objects from this collection.  By passing in a property name, the store will
		/// send notifications to all of the data binders that are registered on that object/property
		/// combination.
		/// </summary>
		/// <param name="theObject">The object which has the links to manage.  This call will resolve the
		/// actual object to an HmiObject</param>
		/// <param name="relationName">The name of the relation holding the linked objects.</param>
		/// <param name="propertyName">The name of the property holding the linked objects.</param>
		/// <param name="device">Instance-caching device for linked HMI objects.</param>
		/// <param name="collectionParams">parameters that control the method that finding linked links used</param>
		public LinkedHmiObjects(object theObject,
			string relationName,
			string propertyName,
			IHmiObject device,
			IHmiObjectCollectionParams collectionParams) :
			this(theObject, relationName, propertyName, device, collectionParams, null)
		{
		}

		/// <summary>
		/// Constructor, passing in the object to manage as well as the name of the relation holding
		/// the linked objects.  The name of the property is also passed in for use when adding or
		/// removing objects from this collection.  By passing in a property name, the store will
		/// send notifications to all of the data binders that are registered on that object/property
		/// combination.
		/// </summary>
		/// <param name="theObject">The object which has the links to manage.  This call will resolve the
		/// actual object to an HmiObject</param>
		/// <param name="relationName">The name of the relation holding the linked objects.</param>
		/// <param name="propertyName">The name of the property holding the linked objects.</param>
		/// <param name="device">Instance-caching device for linked HMI objects.</param>
		/// <param name="collectionParams">parameters that control the method that finding linked links used</param>
		/// <param name="filterCallback">Filtering callback for linked objects.</param>
		public LinkedHmiObjects(object theObject,
			string relationName,
			string propertyName,
			IHmiObject device,
			IHmiObjectCollectionParams collectionParams,
			FilterCallback<HmiObjectHandle> filterCallback)
		{
			// Only ICoreObject, HmiObject and HmiObjectHandle inputs are resolved; any other type,
			// including null, leaves m_HmiObject null and falls through to the ArgumentException
			// below.
			if (theObject is ICoreObject)
			{
				// core object
				m_CoreObject = theObject as ICoreObject;
				// The device is passed through so the HmiObject is resolved in that device's
				// instance cache rather than a default one.
				m_HmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(m_CoreObject, device) as HmiObject;
			}
			else if (theObject is HmiObject)
			{
				// hmiobject
				m_HmiObject = theObject as HmiObject;
				// The cast is redundant after the "as" above; both paths give the same HmiObject,
				// whose CoreObject becomes the source for every link lookup.
				m_CoreObject = ((HmiObject)m_HmiObject).CoreObject;
			}
			else if (theObject is HmiObjectHandle)
			{
				// handle
				m_HmiObject = (theObject as HmiObjectHandle).GetHmiBaseObject() as HmiObject;
				// For a handle, the core object comes from the handle itself rather than from the
				// resolved HmiObject, so both fields stay tied to the same handle.
				m_CoreObject = (theObject as HmiObjectHandle).CoreObject;
			}

            // A core object alone is not enough, because AddLink and RemoveLink call
            // m_HmiObject.OnObjectChanged without checking it for null.
            if (m_HmiObject == null)
            {
                throw new ArgumentException("theObject is not an HmiObject.");
            }

			// The relation name is stored without validation, so a null or unknown relation only
			// shows up on the first GetLinkedObjects or TryGetLinkedObjects call.
			m_RelationName = relationName;
			m_PropertyName = propertyName;
			m_CollectionParams = collectionParams;
			// The filter only applies to the handle enumerators; the list and collection getters
			// below return every linked object unfiltered.
			m_FilterCallback = filterCallback;

			// To receive notifications that the relation changed
			// for the store we need to have the relation and
			// the store would need to register to be notified
			if (!String.IsNullOrEmpty(m_PropertyName) && (m_HmiObject != null))
			{
                // Registration happens once here and only when a property name is given; without
                // it, bound views are not told when the relation changes.
                m_HmiObject.RegisterForLinkChange(m_RelationName, m_PropertyName);
			}
        }

        #endregion

        #region IHmiObjectHandleEnumerable Members

        /// <summary>
        /// Enumerate all linked HmiObjectHandles.
        /// </summary>
        /// <returns>Enumerator of linked HmiObjectHandles.</returns>
        public System.Collections.IEnumerator GetHmiObjectHandleEnumerator()
        {
            // Stays null when there is no core object or the core call returns no collection, so
            // callers must handle a null enumerator.
            IEnumerator result = null;
            Debug.Assert(m_CoreObject != null);
            if (m_CoreObject != null)
            {
                // retrieve linked core objects
                IHmiObject device = null;
                // Each handle is created with the owning object's device, so linked objects
                // resolve in the same device as the referencing object.
                if (m_HmiObject != null) device = m_HmiObject.Device;

                var flags = this.GetLinkedObjectsFlags;
                var coreCollection = m_CoreObject.GetLinkedObjects(m_RelationName, flags);
                if (coreCollection != null)
                {
                    // Unlike TryGetHmiObjectHandleEnumerator, this enumerator also receives the
                    // owning object and relation name, presumably for the inner-object lookup done
                    // by LinkedHmiObjects_HmiObjectResolver.
                    result = new HmiObjectHandleEnumerator(coreCollection.GetEnumerator(), device, m_HmiObject, m_RelationName);
                }
            }
            
            if (result != null)
            {
                // wrap with filtering enumerator
                if (m_FilterCallback != null)
                {
                    // Filtering wraps the finished enumerator, so the callback sees the
                    // HmiObjectHandles that are produced, not the raw core objects.
                    result = new FilteringEnumerator<HmiObjectHandle>(result, m_FilterCallback);
                }
            }
            return result;
        }

        #endregion

        #region IGetHmiCollection Members
        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="collectionParams">Describes if we need the upper class or if we troll
        /// through objects checking for readable attributes</param>
        /// <returns>The new collection or null</returns>
		public ICollection GetHmiObjects(IHmiObjectCollectionParams collectionParams)
		{
			// This delegates to the throwing GetLinkedObjects, not the Try variant, so core lookup
			// failures reach the caller.
			return this.GetLinkedObjects(collectionParams);
		}

        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="returnBase">True if we need the objects returned to be base objects, false if we want
        /// the variant</param>
        /// <param name="preloadAttributeSets">An optional array of attribute sets that should be loaded during
        /// the retrieveal of the collection.</param>
        /// <returns>The new collection or null</returns>
        public ICollection GetHmiObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
		{
            // A new HmiObjectCollectionParams is built for each call, so the collectionParams from
            // the constructor supply only the device here.
            return this.GetLinkedObjects(returnBase, preloadAttributeSets);
		}

        /// <summary>
        /// Retrieves all of the HmiObjectHandle objects that are linked to the object aggregated in this class.
        /// </summary>
        /// <returns>A list of all of the linked HmiObjectHandle objects.</returns>
        public ICollection GetHmiObjectHandles()
        {
            // The handles come back unfiltered; use GetHmiObjectHandleEnumerator when the filter
            // callback must apply.
            return this.GetLinkedObjectHandles();
        }

        #endregion

        #region IHmiObjectsV3 members

        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="collectionParams">Describes if we need the upper class or if we troll
        /// through objects checking for readable attributes</param>
        /// <returns>The new collection or null</returns>
        public IList GetLinkedObjects(IHmiObjectCollectionParams collectionParams)
        {
            IList newCollection = null;

            if (m_CoreObject != null)
            {
                // A null argument falls back to the constructor's parameters, which may themselves
                // be null and are then passed on to the wrapper as is.
                if (collectionParams == null)
                {
                    collectionParams = m_CollectionParams;
                }

                ICoreObjectCollection collection =
                    m_CoreObject.GetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    // The wrapper is built over the live core collection and the list is not
                    // copied here.
                    newCollection = new SimpleCoreCollectionWrapper(collection, collectionParams);
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="collectionParams">Describes if we need the upper class or if we troll
        /// through objects checking for readable attributes</param>
        /// <returns>The new collection or null</returns>
        public IList TryGetLinkedObjects(IHmiObjectCollectionParams collectionParams)
        {
            IList newCollection = null;

            if (m_CoreObject != null)
            {
                if (collectionParams == null)
                {
                    collectionParams = m_CollectionParams;
                }

                // This matches GetLinkedObjects except that it calls the core's
                // TryGetLinkedObjects, so a null result has to be expected.
                var collection = m_CoreObject.TryGetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    newCollection = new SimpleCoreCollectionWrapper(collection, collectionParams);
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="returnBase">True if we need the objects returned to be base objects, false if we want
        /// the variant.</param>
        /// <param name="preloadAttributeSets">An optional array of attribute sets that should be loaded during
        /// the retrieveal of the collection.</param>
        /// <returns>The new collection or null</returns>
        public IList GetLinkedObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
        {
            IList newCollection = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.GetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    // Only the device is taken from the stored params; their other settings are
                    // replaced by returnBase, the preload sets and false for the second argument.
                    var device = m_CollectionParams != null ? m_CollectionParams.Device : null;

                    newCollection = new SimpleCoreCollectionWrapper(collection,
                        new HmiObjectCollectionParams(returnBase, false, preloadAttributeSets, device));
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Returns a simple collection of linked objects. If you need collection operation like Add, Remove
        /// then we strongly recommend the methods GetLinkedObjectCollection.
        /// </summary>
        /// <param name="returnBase">True if we need the objects returned to be base objects, false if we want
        /// the variant.</param>
        /// <param name="preloadAttributeSets">An optional array of attribute sets that should be loaded during
        /// the retrieveal of the collection.</param>
        /// <returns>The new collection or null</returns>
        public IList TryGetLinkedObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
        {
            IList newCollection = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.TryGetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    // Only the device is taken from the stored params; their other settings are
                    // replaced by returnBase, the preload sets and false for the second argument.
                    var device = m_CollectionParams != null ? m_CollectionParams.Device : null;

                    newCollection = new SimpleCoreCollectionWrapper(collection,
                        new HmiObjectCollectionParams(returnBase, false, preloadAttributeSets, device));
                }
            }

            return newCollection;
        }

        /// <summary>
        /// This method retrieves the wrapper for a specific collection of linked hmi objects.  Please note
        /// that, by default, this method includes all linked objects that are accessible via a relative
        /// path.
        /// </summary>
        /// <param name="manager">The base IHmiobjects manager to use during the conversion process.
        /// </param>
        /// <param name="returnBase">This parameter is used to determine whether the HmiObject collection
        /// returned contains base objects or variant objects.</param>
        /// <param name="preloadAttributeSets">Array of attribute set enums; not preloaded by this method.</param>
        /// <returns>A collection of hmi objects as an IHmiObjectCollection</returns>
        public IHmiObjectCollection GetLinkedObjectCollection(IHmiObjects manager, bool returnBase,
                                                              IAttributeSetInfo[] preloadAttributeSets)
        {
            IHmiObjectCollection result = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.GetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                // preloadAttributeSets is deliberately passed as null, so this overload never
                // preloads, as its parameter comment states.
                result = this.GetCoreCollectionWrapper(collection, manager, returnBase, null);
            }

            return result;
        }

        /// <summary>
        /// This method retrieves the wrapper for a specific collection of linked hmi objects.  Please note
        /// that, by default, this method includes all linked objects that are accessible via a relative
        /// path.
        /// </summary>
        /// <param name="manager">The base IHmiobjects manager to use during the conversion process.
        /// </param>
        /// <param name="returnBase">This parameter is used to determine whether the HmiObject collection
        /// returned contains base objects or variant objects.</param>
        /// <param name="preloadAttributeSets">Array of attribute set enums that are preloaded on the
        /// IHmiObjects being returned.</param>
        /// <returns>A collection of hmi objects as an IHmiObjectCollection</returns>
        public IHmiObjectCollection TryGetLinkedObjectCollection(IHmiObjects manager, bool returnBase,
                                                                 IAttributeSetInfo[] preloadAttributeSets)
        {
            IHmiObjectCollection result = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.TryGetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                // Unlike the Get overload, this one passes the preload sets on to the wrapper.
                result = this.GetCoreCollectionWrapper(collection, manager, returnBase, preloadAttributeSets);
            }

            return result;
        }

        /// <summary>
        /// This method retrieves the wrapper for a specific collection of linked hmi objects.  Please note
        /// that, by default, this method includes all linked objects that are accessible via a relative
        /// path.
        /// </summary>
        /// <param name="manager">The base IHmiobjects manager to use during the conversion process.
        /// </param>
        /// <param name="returnBase">This parameter is used to determine whether the HmiObject collection
        /// returned contains base objects or variant objects.</param>
        /// <returns>A collection of hmi objects as an IHmiObjectCollection</returns>
        public IHmiObjectCollection GetLinkedObjectCollection(IHmiObjects manager, bool returnBase)
        {
            IHmiObjectCollection result = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.GetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                result = this.GetCoreCollectionWrapper(collection, manager, returnBase, null);
            }

            return result;
        }

        /// <summary>
        /// This method retrieves the wrapper for a specific collection of linked hmi objects.  Please note
        /// that, by default, this method includes all linked objects that are accessible via a relative
        /// path.
        /// </summary>
        /// <param name="manager">The base IHmiobjects manager to use during the conversion process.
        /// </param>
        /// <param name="returnBase">This parameter is used to determine whether the HmiObject collection
        /// returned contains base objects or variant objects.</param>
        /// <returns>A collection of hmi objects as an IHmiObjectCollection</returns>
        public IHmiObjectCollection TryGetLinkedObjectCollection(IHmiObjects manager, bool returnBase)
        {
            IHmiObjectCollection result = null;

            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.TryGetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                // There is no preload array in this overload, so null is passed.
                result = this.GetCoreCollectionWrapper(collection, manager, returnBase, null);
            }

            return result;
        }

        /// <summary>
        /// Retrieve an enumerable of HmiObjectHandles, which are linked to this
        /// core object.
        /// </summary>
        /// <returns>An IList of HmiObjectHandle objects linked to the core object
        /// represented by this object.</returns>
        public IList GetLinkedObjectHandles()
        {
            IList newCollection = null;
            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.GetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    // Setting the second HmiObjectCollectionParams argument to true, with
                    // returnBase false and no preload sets, makes the wrapper produce handles
                    // instead of HmiObjects.
                    var device = m_CollectionParams != null ? m_CollectionParams.Device : null;

                    // Create a collection that contains the handles.
                    newCollection = new SimpleCoreCollectionWrapper(collection, 
                        new HmiObjectCollectionParams(false, true, null, device));
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Retrieve an enumerable of HmiObjectHandles, which are linked to this
        /// core object.
        /// </summary>
        /// <returns>An IList of HmiObjectHandle objects linked to the core object
        /// represented by this object.</returns>
        public IList TryGetLinkedObjectHandles()
        {
            IList newCollection = null;
            if (m_CoreObject != null)
            {
				var collection = m_CoreObject.TryGetLinkedObjects(m_RelationName, this.GetLinkedObjectsFlags);
                if (collection != null)
                {
                    // Setting the second HmiObjectCollectionParams argument to true, with
                    // returnBase false and no preload sets, makes the wrapper produce handles
                    // instead of HmiObjects.
                    var device = m_CollectionParams != null ? m_CollectionParams.Device : null;

                    // Create a collection that contains the handles.
                    newCollection = new SimpleCoreCollectionWrapper(collection,
                        new HmiObjectCollectionParams(false, true, null, device));
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Retrieve an HmiObjectHandle Enumerator for the linked objects.
        /// </summary>
        /// <returns>An enumerator instance for all linked objects, or null if the linked objects
        /// could not be retrieved.</returns>
        public System.Collections.IEnumerator TryGetHmiObjectHandleEnumerator()
        {
            IEnumerator result = null;

            if ((m_CoreObject != null))
            {
                // retrieve linked core objects
                IHmiObject device = null;
                if (m_HmiObject != null) device = m_HmiObject.Device;

				var flags = this.GetLinkedObjectsFlags;
				var coreCollection = m_CoreObject.TryGetLinkedObjects(m_RelationName, flags);
                if (coreCollection != null)
                {
                    // The plain CoreEnumeratorWrapper gets no relation context, so its handles may
                    // differ from those of GetHmiObjectHandleEnumerator for objects with inner
                    // objects.
                    result = new CoreEnumeratorWrapper<HmiObjectHandle>(coreCollection.GetEnumerator(), device, false);
                }

            }

            if (result != null)
            {
                // wrap with filtering enumerator
                if (m_FilterCallback != null)
                {
                    result = new FilteringEnumerator<HmiObjectHandle>(result, m_FilterCallback);
                }
            }

            return result;
        }

        #endregion

		#region Add/Remove Methods

		/// <summary>
		/// This method adds the specified object (which could be either a ICoreObject or
		/// a HmiObject) to the relation managed by this class)
		/// </summary>
		/// <param name="objectToAdd">The object to add</param>
        /// <returns>Returns the added objects position within the object collection.</returns>
        public int AddLink(object objectToAdd)
		{
            // -1 is returned when objectToAdd cannot be converted to a core object; otherwise the
            // core's AddLink result is returned unchanged.
            int number = -1;
			// Passing throwOnError false means unsupported input types make this a silent no-op
			// instead of an error.
			var coreObject = this.GetCoreObjectFromObject(objectToAdd, false);
			if (coreObject != null && m_CoreObject != null)
			{
				// Bound views are notified only after the link is stored, so they read the updated
				// relation.
				number = m_CoreObject.AddLink(m_RelationName, coreObject);

				if (!String.IsNullOrEmpty(m_PropertyName))
				{
					// The notification uses the property name because the constructor registered
					// this relation under that property.
					m_HmiObject.OnObjectChanged(
						Siemens.Welrator.Hmi.Utah.Common.Base.Eventing.AffectedCategories.All,
						m_PropertyName, null);
				}
			}
            return number;
		}

        /// <summary>
        /// This method removes the specified object (which could be either a ICoreObject or
        /// a HmiObject) from the relation managed by this class)
        /// </summary>
        /// <param name="objectToRemove">The object to remove</param>
        public void RemoveLink(object objectToRemove)
        {
            // Passing throwOnError false means unsupported input types make this a silent no-op
            // instead of an error.
            var coreObject = this.GetCoreObjectFromObject(objectToRemove, false);

            if (coreObject != null && m_CoreObject != null)
            {
                // Bound views are notified only after the link is removed, so they read the
                // updated relation.
                m_CoreObject.RemoveLink(m_RelationName, coreObject);

				if (!String.IsNullOrEmpty(m_PropertyName))
				{
					m_HmiObject.OnObjectChanged(
						Siemens.Welrator.Hmi.Utah.Common.Base.Eventing.AffectedCategories.All,
						m_PropertyName, null);
				}
			}
        }

        #endregion

        #region Internals

        /// <summary>
        /// Gets the underyling <see cref="ICoreObject"/>.
        /// </summary>
        internal ICoreObject CoreObject
        {
            get { return m_CoreObject; }
        }

		/// <summary>
		/// Retrieves the core collection wrapper for the object.
		/// </summary>
		/// <param name="collection">The core collection to wrap</param>
		/// <param name="manager">The manager which will build the collection</param>
		/// <param name="returnBase">True if only base objects are contained in the collection.</param>
        /// <param name="preloadAttributeSets">Attribute sets to be preloaded. May be null.</param>
		/// <returns>The wrapper for the core collection</returns>
        private CoreCollectionWrapper GetCoreCollectionWrapper(ICoreObjectCollection collection, IHmiObjects manager, bool returnBase, IAttributeSetInfo[] preloadAttributeSets)
		{
            CoreCollectionWrapper coreCollection = null;
			if (collection != null)
			{
                // Returns null for a null collection, which the public collection getters pass
                // straight on to their callers.
                coreCollection = new CoreCollectionWrapper(manager, collection, returnBase, preloadAttributeSets);

                // To bind across multiple devices we do not want a factory in a
                // wrong device. We prefer that the assocated object is returned.
                coreCollection.HmiObjectResolver = 
                    new LinkedHmiObjects_HmiObjectResolver(coreCollection.HmiObjectResolver, m_HmiObject, m_RelationName);
			}

            return coreCollection;
		}
	
        /// <summary>
        /// Determines the desired LinkedObject flags. 
        /// </summary>
        private GetLinkedObjectsFlags GetLinkedObjectsFlags
        {
            get
            {
				// Collection params given at construction fully override the default flags; they
				// are not combined with them.
				var flags = DefaultGetLinkedObjectsFlags;
				if (m_CollectionParams != null)
				{
					flags = m_CollectionParams.GetLinkedObjectsFlags;
				}

                return flags;
            }
        }

        /// <summary>
        /// Converts any object to an ICoreObject.  If the item is already an ICoreObject, it is returned.
        /// Otherwise, if it is an HmiObject, the CoreObject is returned.
        /// </summary>
        /// <param name="value">The value to convert to an ICoreObject</param>
        /// <param name="throwOnError">True to throw an exception if the object is not of specified type.
        /// Nothing will be thrown otherwise.</param>
        /// <returns>An ICoreObject or null</returns>
        private ICoreObject GetCoreObjectFromObject(object value, bool throwOnError)
        {
            // Attaching emulated instance-specific objects would link the wrong object, so they
            // are unwrapped to their CoreInstance before linking or unlinking.
            ICoreObject coreObj = HmiObjectConstants.GetCoreObjectFromObject(value, throwOnError);

            // If we have an instance-specific core object as attached emulated core object, expose
            // the underlying core object of the emulated one.
            if (coreObj is IInstanceSpecificCoreObject)
            {
                coreObj = ((IInstanceSpecificCoreObject) coreObj).CoreInstance;
            }

            return coreObj;
        }

        #endregion
        
        #region Member Variables

		/// <summary>
		/// Flags used for retrieving linked objects when no collection parameters are given.
		/// </summary>
		private const GetLinkedObjectsFlags DefaultGetLinkedObjectsFlags = (GetLinkedObjectsFlags)51;

		private FilterCallback<HmiObjectHandle> m_FilterCallback = null;

		private HmiObject m_HmiObject = null;

		private ICoreObject m_CoreObject;

		private IHmiObjectCollectionParams m_CollectionParams;

		private string m_RelationName;

		private string m_PropertyName;

        #endregion        
    }

	#region LinkedHmiObjects_HmiObjectResolver
	/// <summary>
	/// This resolver substitutes the referenced inner object for an instance-access object, so
	/// bindings resolve to the object seen by the referencing object in its own device.
	/// </summary>
	internal class LinkedHmiObjects_HmiObjectResolver : IHmiObjectResolver
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the LinkedHmiObjects_HmiObjectResolver class.
		/// </summary>
		/// <param name="baseResolver">Base resolver.</param>
		/// <param name="referencingObject">Object that is referencing linked objects.</param>
		/// <param name="relationName">Link relation name on referencing object.</param>
		internal LinkedHmiObjects_HmiObjectResolver(IHmiObjectResolver baseResolver, IHmiObject referencingObject,
			string relationName)
			: base()
		{
			this.m_BaseResolver = baseResolver;
			this.m_ReferencingObject = referencingObject;
			this.m_RelationName = relationName;
		}

		#endregion


		#region IHmiObjectResolver Members

		/// <summary>
		/// The resolver resolves the HmiObject referenced to by the coreObject
		/// </summary>
		/// <param name="coreObject">The core object to resolve.</param>
		/// <returns>The resolved HmiObject, or the referenced inner object if there is one.</returns>
		public Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject ResolveHmiObject(Siemens.Automation.ObjectFrame.ICoreObject coreObject)
		{
			// The base resolver must be non-null; the constructor does not check it.
			var hmiObject = this.m_BaseResolver.ResolveHmiObject(coreObject);
			if (hmiObject is IHmiInstanceAccess)
			{
				// Check if there is an "inner object"; in this case the inner object is used.
				var result = (hmiObject as IHmiInstanceAccess).GetReferencedInnerObject(this.m_ReferencingObject, m_RelationName);
				// If there is no inner object, the object from the base resolver is returned
				// unchanged.
				if (!HmiObjectHandle.IsNullOrEmpty(result))
				{
					hmiObject = result.GetHmiBaseObject();
				}
			}
			return hmiObject;
		}

		#endregion

		#region Field

		private readonly IHmiObjectResolver m_BaseResolver;
		private readonly IHmiObject m_ReferencingObject;
		private readonly string m_RelationName;

		#endregion

	}
	#endregion
}
