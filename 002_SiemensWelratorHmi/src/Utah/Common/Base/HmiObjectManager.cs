/*
 * Provides the shared base for managers that create, find, validate and raise events for one kind
 * of HMI business-logic object built on core (PE) objects. A host drives the lifecycle: Attach
 * stores the context, parses the property-to-attribute mapping and builds the event dispatcher,
 * PostAttach subscribes to core creation events, and PreDetach and Detach tear down, with derived
 * classes hooking in through the Do* virtuals. CreateHmiObject and CopyHmiObject turn parameter
 * objects into core create params and create the core object, while CreateBusinessLogicObject
 * separately wraps core objects into HmiObject instances and uses an in-creation map to answer
 * re-entrant requests. Name mappings, attribute lookups, validity lists, device defaults, static
 * proxies and property descriptors are cached, partly per HmiType in the context's cache service
 * and partly in this instance. Manager events pass through a suspend counter and are dropped, not
 * queued, while it is above zero.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Session;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

using Siemens.Automation.ObjectFrame.Meta;

using Siemens.Automation.Basics.Events;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.NameService;

using Siemens.Welrator.Hmi.Utah.Common.Base.Databinding.Validation;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.Reflection;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Welrator.Hmi.Utah.Device.Dlc;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Represents a manager in the HMI object hierarchy responsible to manage <see cref="HmiObject"/>s of a certain Type.
    /// </summary>
    public abstract class HmiObjectManager : IManager, ILoadable, IBaseHmiObjects, IHmiObjects, IHmiObjectManagerCollections, IExtendedServiceProvider, IHmiObjectManagerEvents2, IHmiObjectManagerEvents, IHmiObjectManagerDataAccess, IHmiObjectEventsRegistry, IHmiObjectManagerResources, IHmiObjectManagerOnlyResources, IHmiBusinessLogicObjectManager, IPropertyDescriptorCache, IImportEventHandler, IValidateName
    {
        /// <summary>
        /// Lazily created map from core object to the HmiObject being set up.
        /// CreateBusinessLogicObject adds an entry just before SetupBusinessLogic and removes it
        /// right after, so a nested request for the same core object during setup gets the
        /// half-built object back instead of a second one.
        /// </summary>
        private System.Collections.Generic.IDictionary<ICoreObject, HmiObject> ObjectsInCreation
        {
            get { return m_ObjectsInCreation ?? (m_ObjectsInCreation = new System.Collections.Generic.Dictionary<ICoreObject, HmiObject>()); }
        }

        private System.Collections.Generic.IDictionary<ICoreObject, HmiObject> m_ObjectsInCreation;
        /// <summary>
        /// True only while CreateCorePrototype is inside the core CreatePrototype call, and cleared
        /// there in a finally block; CreateBusinessLogicObject reads it to register prototype
        /// business logic and passes it on to SetupBusinessLogic.
        /// </summary>
        internal bool creatingPrototype;
        /// <summary>
        /// Hashtable of reference-info lists keyed by object SubType, filled by GetReferenceInfos
        /// when a manager does not build them per instance; it is created on first use.
        /// </summary>
        private System.Collections.IDictionary referenceInfos;
        /// <summary>
        /// Same per-SubType caching as referenceInfos, but for reference infos taken from property
        /// tables; used only when HasInstancePropertyTableReferenceInfos returns false.
        /// </summary>
        private System.Collections.IDictionary propertyTableReferenceInfos;
        /// <summary>
        /// Writable-property lists keyed by the concrete business-logic CLR type, each built once
        /// by GetInitialPropertyInfos.
        /// </summary>
        private System.Collections.IDictionary initialPropertyInfos;
        /// <summary>
        /// Event sinks per core object id; created on demand by AddObjectEvents or
        /// ObjectEventsChanged, and whether it is empty decides if the core deletion handlers are
        /// attached.
        /// </summary>
        private System.Collections.Generic.Dictionary<ObjectId, IHmiObjectEvents> m_ListenerRegistry;
        /// <summary>
        /// Dispatcher for manager-level events. It is created in Attach and uninitialized by a
        /// non-query PreDetach, so every event accessor below needs Attach to have run first.
        /// </summary>
        private HmiObjectManagerEvents m_Events;
        /// <summary>
        /// Delay handed to the delayed-event dispatcher when a listener is added or removed; it
        /// starts at 100 and the DelayTime setter never lets it drop to zero or below.
        /// </summary>
        private int delayTime;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="HmiObjectManager"/>.
        /// </summary>
        /// <param name="hmiType">The HmiType of objects that will be managed by this manager.</param>
        protected internal HmiObjectManager(Type hmiType)
        {
            //the following is only done once per instance
            ManagerInfoInternal = new HmiObjectManagerInfo(hmiType, InfoPool.Instance.GetManagerInformation(hmiType));
            // ModifiedTime is excluded from eventing for every manager; derived classes add more
            // names through RegisterExcludedPropertiesForEventing.
            s_PropertiesExcludedForEventing.Add("ModifiedTime");
            // Resource lookups start enabled; GetString and GetUndefinedString clear this after a
            // missing manifest, so later calls skip the resource manager.
            HasResources = true;
            delayTime = 100;
        }

        /// <summary>
        /// Sorted list searched by IsPropertyExcludedForEventing; with its single starting entry it
        /// is trivially sorted, and every registration re-sorts it.
        /// </summary>
        private readonly System.Collections.Generic.List<string> s_PropertiesExcludedForEventing = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Appends the names and re-sorts the whole list, because IsPropertyExcludedForEventing
        /// relies on BinarySearch, which only gives correct answers on a sorted list. Duplicates
        /// are kept and do not change the search result.
        /// </summary>
        protected void RegisterExcludedPropertiesForEventing(System.Collections.Generic.IList<string> excludedPropertiesForEventing)
        {
            s_PropertiesExcludedForEventing.AddRange(excludedPropertiesForEventing);
            s_PropertiesExcludedForEventing.Sort();
        }

        internal bool IsPropertyExcludedForEventing(string propertyName)
        {
            // BinarySearch returns the index when the name is present and the bitwise complement
            // of the insertion point otherwise, e.g. -1 for a name that sorts before every entry,
            // so any negative result means the property still raises events.
            if (0 > s_PropertiesExcludedForEventing.BinarySearch(propertyName))
                return false;
            return true;
        }

        #endregion

        #region ILoadable Members

        /// <summary>
        /// Called by <see cref="IManagerHost"/> when manager should attach to the
        /// current <see cref="IContext"/>. The manager may use OA services (CORE
        /// context etc.) but must not load any objects  Loading objects is only
        /// possible in <see cref="PostAttach"/> since other managers might have not
        /// been attached yet.
        /// </summary>
        /// <param name="context">Current context.</param>
        /// <returns>Returns true to proceed, false to prevent attaching.</returns>
        public virtual bool Attach(IContext context)
        {
            // The context is stored first because every property used below, such as Context and
            // EventManager, reads it through ManagerInfo.
            ManagerInfoInternal.Context = context;

            // The mapping string is parsed once per HmiType in the shared cache service; another
            // manager of the same type, or a second attach, finds the flag and skips parsing.
            if (null == Context.HmiCacheService.GetCachedObject(HmiType, s_SpecialCoreAttributeMappingsReadedCacheKey))
            {
                ReadSpecialCoreAttributeMappings();
            }

            // Register common event handlers to keep feature state synchronized
            CommonEventHandlers.RegisterAll(EventManager);

            // The dispatcher is rebuilt on each attach, so listeners added to an earlier instance
            // are not carried over to the new one.
            m_Events = new HmiObjectManagerEvents(this);
            m_Events.Initialize();
            // Attach reports the derived class's answer, so a DoAttach override returning false
            // stops attaching after the shared setup above has already run.
            return DoAttach();
        }

        /// <summary>
        /// This method is called after all managers have been
        /// attached. Use it to access OA stuff and to load objects.
        /// </summary>
        public virtual void PostAttach()
        {
            // determine whether the manager supports dynamics
            if (ManagerInfo.PeCreationObjectTypeInfo != null)
            {
                // Creation events for the creation object type flow into HandleCoreObjectCreated,
                // which filters them and raises the manager's created notifications.
                var peManager = Context.PeCoreContext.GetObjectManagerEvents(ManagerInfo.PeCreationObjectTypeInfo);
                if (peManager != null)
                {
                    peManager.ObjectCreatedEvent += HandleCoreObjectCreated;
                }
            }

            // Derived setup runs after the subscription, so core objects that a DoPostAttach
            // override creates can already produce created events.
            DoPostAttach();
        }

        /// <summary>
        /// Gets called when detaching will be (could be) performed.
        /// Objects have not been deleted yet and might provide their devices
        /// </summary>
        /// <param name="canCloseQuery">True when this is only a query whether the manager could detach</param>
        /// <returns>Return value which indicates manager is ready to detach</returns>
        public virtual PreDetachResult PreDetach(bool canCloseQuery)
        {
            // A close query must leave the manager fully working in case closing is refused, so
            // the event dispatcher is only torn down for a real detach.
            if (!canCloseQuery)
            {
                m_Events.UnInitialize();
            }

            return DoPreDetach(canCloseQuery);
        }

        /// <summary>
        /// Called when detaching is allowed
        /// </summary>
        public virtual void Detach()
        {
            DoDetach();
        }

        #endregion ILoadable Members

        #region IManager Members

        /// <summary>
        /// Gets an <see cref="IHmiObjectManagerInfo"/> object
        /// which provides meta information about the nodes (hmi types) managed by this manager.
        /// </summary>
        /// <remarks>Main abstraction of the <see cref="HmiObjectManager"/> class is the <see cref="IHmiObjectManagerInfo"/> object.</remarks>
        /// <value>The  information about this manager.</value>
        public IHmiObjectManagerInfo ManagerInfo
        {
            get
            {
                return ManagerInfoInternal;
            }
        }

        /// <summary>
        /// Set once in the constructor; derived classes use it to reach the concrete info object,
        /// while outside callers see only the IHmiObjectManagerInfo view.
        /// </summary>
        protected internal HmiObjectManagerInfo ManagerInfoInternal
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the PROJECT context.
        /// </summary>
        /// <value>The context.</value>
        public IContext Context { get { return ManagerInfo.Context; } }

        /// <summary>
        /// Contains presenter inline edit information.
        /// </summary>
        /// <value>The info.</value>
        public System.Collections.Generic.IDictionary<string, object> Info { get { return InfoPool.Instance.GetManagerInformation(HmiType); } }

        /// <summary>
        /// Does the manager want to have a default folder created for itself and
        /// its core collection.
        /// </summary>
        /// <value>
        /// true if they manager wants the framework to create a default folder; otherwise, false.
        /// </value>
        /// <remarks>
        /// By default, we return 'true' here as most managers will always want a folder created. 
        /// NOTE: This is different from having a folder for the manager at runtime. This settings is returned to inform the core
        /// whether you want it to handle the creation of the folder or whether you will do it yourself.
        /// </remarks>
        public virtual bool ShouldFolderForDefaultParentBeCreated
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets an attribute from the info dictionary by name. If no attribute
        /// could be found having the given name, null will be returned.
        /// </summary>
        /// <param name="name">The name of the attribute to get.</param>
        /// <returns>The attribute value with the given name or null.</returns>
        public virtual object GetInfoValue(string name)
        {
            object result;
            // Info comes from a pool keyed by HmiType, so every manager of that type reads the
            // same dictionary; a missing pool entry and a missing key both give null.
            if (Info != null && Info.TryGetValue(name, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets the handled OA type.
        /// </summary>
        public Type HmiType { get { return ManagerInfo.HmiType; } }
        #endregion IManager Members

        /// <summary>
        /// Gets the folder subtype.
        /// </summary>
        /// <returns>The folder subtype name or null.</returns>
        protected virtual string GetCoreFolderDefaultSubtype()
        {
            // The base returns null, so GetDefaultParent looks up the folder for the bare PE type
            // name unless a caller passes a subtype.
            return null;
        }

        #region IBaseHmiObjects Members

        /// <summary>
        /// Gets the default parent for an object considering the foldering concept and
        /// the node type that shall be created.
        /// </summary>
        /// <param name="refObject">A reference object either the sub type has not be be
        /// foldered out or not be located within the concrete hmi device.</param>
        /// <param name="subtype">The subtype of the object that needs a default parent.</param>
        /// <returns>The default parent for an object later created with the type given
        /// as parameter.</returns>
        public IHmiObject GetDefaultParent(IHmiObject refObject, string subtype = null)
        {
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));

            return GetDefaultParent(refObject.Handle, subtype);
        }

        /// <summary>
        /// Gets the default parent for an object considering the foldering concept and
        /// the node type that shall be created.
        /// </summary>
        /// <param name="refHandle">A reference handle either the sub type has not be be
        /// foldered out or not be located within the concrete hmi device.</param>
        /// <param name="subtype">The subtype of the object that needs a default parent.</param>
        /// <returns>The default parent for an object later created with the type given
        /// as parameter.</returns>
        public virtual IHmiObject GetDefaultParent(HmiObjectHandle refHandle, string subtype = null)
        {
            if (null == refHandle)
                throw new ArgumentNullException(nameof(refHandle));

            // Non-reusable HMI types have no default folder, so null is returned before any device
            // lookup.
            if (!HmiObjectConstants.IsReusableHmiType(HmiType))
                return null;

            // The device is found from the handle's core target; objects outside any HMI device
            // get no default parent.
            IHmiObject device = Context.GetHmiDeviceFromCoreTarget(refHandle.Target);

            if (null == device)
                return null;

            ICoreObject dev = device.CoreObject;

            ICoreObject result = null;
            IFolderService service = Context.GetFolderService();

            if (null != service)
            {
                // A caller's subtype wins; otherwise the derived default subtype is used, and when
                // that is empty too the folder is looked up for the bare type name.
                if (string.IsNullOrEmpty(subtype))
                {
                    subtype = GetCoreFolderDefaultSubtype();
                }

                // The folder key is the PE object type's full name, extended by a dot and the
                // subtype, e.g. type X with subtype Y asks for folder X.Y; whether a missing
                // folder may be created comes from ShouldFolderForDefaultParentBeCreated.
                if (string.IsNullOrEmpty(subtype))
                {
                    result = service.GetAppropriateFolder(dev, ManagerInfo.PeObjectTypeInfo.FullName, ShouldFolderForDefaultParentBeCreated, false);
                }
                else
                {
                    result = service.GetAppropriateFolder(dev, ManagerInfo.PeObjectTypeInfo.FullName + "." + subtype, ShouldFolderForDefaultParentBeCreated, false);
                }
            }

            IHmiObject hmiFolder = null;

            if (null != result)
            {
                hmiFolder = Context.GetHmiObject<IHmiObject>(result);
            }

            // Without a folder service, without a folder, or without an HMI wrapper for the
            // folder, the device itself becomes the default parent, so a found device always gives
            // a non-null result.
            if (null == hmiFolder)
            {
                hmiFolder = device;
            }

            return hmiFolder;
        }

        /// <summary>
        /// Delegates to the manager that owns the handle's HMI type, naming the wanted parent by
        /// the handle's PE subtype or, when that is empty, by the HMI type's short name. Without a
        /// host or such a manager the result is the empty handle rather than null.
        /// </summary>
        public virtual HmiObjectHandle GetNearestParent(IHmiObject anchorObject, HmiObjectHandle handle)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
                throw new ArgumentNullException(nameof(handle));

            IManagerHost host = ManagerHost;

            if (null == host)
                return HmiObjectHandle.Empty;

            IHmiObjects mgr = host[handle.HmiType];

            if (null == mgr)
                return HmiObjectHandle.Empty;

            string type = handle.PeSubType;

            if (string.IsNullOrEmpty(type))
                type = handle.HmiType.Name;

            return mgr.GetNearestParent(anchorObject, type);
        }

        /// <summary>
        /// Walks up the chain of HmiUnknown ancestors looking for the default parent for subType.
        /// The anchor itself is the result only when it is an HmiUnknown and the default parent
        /// lies in its unbroken HmiUnknown chain, the anchor included; in every other case the
        /// result is the default parent's handle, or the empty handle when there is none.
        /// </summary>
        public HmiObjectHandle GetNearestParent(IHmiObject anchorObject, string subType = null)
        {
            if (null == anchorObject)
                throw new ArgumentNullException(nameof(anchorObject));

            if (anchorObject is IHmiObjectState && ((IHmiObjectState)anchorObject).IsDeleted)
                throw new ArgumentException("The given anchorObject is deleted!");

            IHmiObject defaultParent = GetDefaultParent(anchorObject.Handle, subType);
            IHmiObject parent = anchorObject;

            // For a known object the search starts at its parent; an HmiUnknown anchor is tested
            // itself first.
            if (!(anchorObject.BaseHmiObject is HmiUnknown))
                parent = anchorObject.Parent.GetHmiBaseObject();

            // Trace: anchor U1 (unknown) under U2 (unknown) under folder F, default parent U2. U1
            // does not match, so the loop climbs to U2, which matches; because the anchor is
            // unknown, parent becomes U1 and U1 is returned. Had no unknown ancestor matched, the
            // loop would stop at F or null and the default parent would be used.
            while ((parent != null) && (parent is HmiUnknown))
            {
                if (defaultParent != null && parent.CoreObject == defaultParent.CoreObject)
                {
                    if (anchorObject.BaseHmiObject is HmiUnknown)
                        parent = anchorObject;

                    break;
                }

                parent = parent.Parent.GetHmiBaseObject();
            }

            if ((parent == null) || !(parent is HmiUnknown))
                parent = defaultParent;

            if (parent == null)
                return HmiObjectHandle.Empty;
            return parent.Handle;
        }

        /// <summary>
        /// Creates a a new Es2Il Hmi Object.
        /// </summary>
        /// <param name="parent">The parent handle.</param>
        /// <param name="parameters">Method parameters</param>
        /// <returns>The herly created Hmi Object</returns>
        public IHmiObject CreateHmiObject(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters)
        {
            // Creation validates the input, redirects instance-specific parents to their core
            // instance, checks the device proxy and delta-load consent, builds create params and
            // the object type through hooks, creates the core object, then wraps and announces it.
            // Each of the checks returns null rather than throwing.
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            //get the target
            if (parent.CoreObject is IInstanceSpecificCoreObject)
            {
                //refObject is an object in root context. Create a handle for actual object in IL/RT.
                parent = HmiObjectConstants.GetHandleFromCoreObject(((ISimulatedCoreObject)(parent.CoreObject as IInstanceSpecificCoreObject)).CoreInstance);
            }

            //test for derived class and open it as base if desired
            bool returnBase = parameters.ReturnBase;

            // A null SubType means the manager's own HMI type, named by its full CLR name;
            // ResolveSubtypeString later maps the string back to a type, falling back to HmiType.
            var subType = parameters.SubType ?? HmiType.FullName;

            // For per-instance proxy managers, a missing device proxy for the parent's device ends
            // creation with null; callers asking for the base object skip this check.
            if (!returnBase && ProxyTypes.Instance == ProxyType)
            {
                IHmiObject refObject = parent.GetHmiBaseObject();
                if (null == refObject)
                    throw new ArgumentException("Cannot determine device type without HmiObject parent.", nameof(parent));

                if (!DeviceProxyService.CheckProxyExists(HmiType, refObject))
                    return null;
            }

            // we set the subType on the handle, or if not specified, use the default type.
            var subTypeString = subType ?? HmiType.FullName;

            // If the subtype is a string, we need to convert this to a type
            System.Type resolvedSubType = ResolveSubtypeString(subTypeString) ?? HmiType;

            // Load balancing and redundancy support for online delta load
            // Load balancing and redundancy support for load at runtime
            if (!CheckDeltaOnlineLoad(parent, resolvedSubType, DeltaOnlineEvents.AddObject))
                return null;

            // When the parent's business logic is an IAlienBusinessLogicObject, the new core
            // object is created under its AlienCoreObject rather than under the handle's own core
            // object.
            ICoreObject parentCoreObject = parent.CoreObject;
            IAlienBusinessLogicObject alienObject = parent.GetHmiBaseObject() as IAlienBusinessLogicObject;
            if (alienObject != null)
                parentCoreObject = alienObject.AlienCoreObject;

            // create params match the default setter for the object.
            // some setters use the create params mechanism for their setters so we need to use
            // this to create the object.
            ICreateParams cp = DoConvertToCreateParams(parent, parameters);


            // The object type and the create params both come from overridable hooks, so a derived
            // manager can create a different PE type or pass extra initializers for the same call.
            IObjectTypeInfo objectType = DoGetCreationObjectTypeInfo(parent, parameters);

            // The core context creates the object; its HMI wrapper is then fetched from the
            // context and is null for non-reusable types, so the method returns null for those
            // even though a core object now exists.
            ICoreObject coreObject = Context.PeCoreContext.CreateInstance(objectType, parentCoreObject, cp);

            // get the Hmi wrapper of the new object
            // hmiobject will be null for non-reusable types
            IHmiObject hmiObject = null;
            if (coreObject != null)
            {
                hmiObject = Context.GetHmiBaseObject<IHmiObject>(coreObject);

                // Unless the caller asked for the base object, the instance proxy is returned,
                // which may be a different object from the base object handed to the hooks below.
                if (!returnBase && hmiObject != null)
                    hmiObject = hmiObject.InstanceProxy;
            }
            if (hmiObject != null)
            {
                // The derived hook and the created notification always get the base object,
                // whichever variant is returned.
                DoAfterObjectCreated(hmiObject.BaseHmiObject);
                // OnObjectCreated does nothing while events are suspended, so objects created
                // during a suspension raise no created or changed events.
                OnObjectCreated((HmiObject)hmiObject.BaseHmiObject, null);
            }
            return hmiObject;
        }

        /// <summary>
        /// Empty hook run for every object CreateHmiObject creates, before its created events go
        /// out.
        /// </summary>
        protected virtual void DoAfterObjectCreated(IHmiObject hmiObject)
        {
        }

        /// <summary>
        /// Gets the type info of the PE object type that shall be used for object creation
        /// internal and from OA.
        /// </summary>
        /// <returns></returns>
        protected virtual IObjectTypeInfo DoGetCreationObjectTypeInfo(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters)
        {
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            // The base uses the manager's configured creation type regardless of parent or
            // parameters.
            return ManagerInfo.PeCreationObjectTypeInfo;
        }

        /// <summary>
        /// Creates a textual reference to this object type.
        /// </summary>
        /// <param name="parent">The parent object for the new creature.</param>
        /// <param name="name">New name of the proxy.</param>
        /// <param name="subType">The subtype of the new textual reference.</param>
        /// <returns>The new created textual reference</returns>
        public virtual IHmiObject CreateTextualReference(HmiObjectHandle parent, string name,
            string subType)
        {
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");

            // set the ItemName to the default of the object type if not passed.
            if (String.IsNullOrEmpty(name))
                name = GetDefaultName((IHmiObject)null, null);
            // The parameter object only gives DoGetCreationObjectTypeInfo the same kind of input
            // as normal creation; it is not passed to the core call.
            CreateHmiObjectParameterObject param = new CreateHmiObjectParameterObject(name, subType, null, false);
            IObjectTypeInfo oti = DoGetCreationObjectTypeInfo(parent, param);
            
            ICoreObject parentCore = parent.CoreObject;
            // A subtype is forwarded only when it is non-null; otherwise the core overload without
            // one is used.
            ICoreObject coreObject = subType != null ? Context.PeCoreContext.CreateTextualReference(name, parentCore, oti, subType) : Context.PeCoreContext.CreateTextualReference(name, parentCore, oti);

            IHmiObject hmiObject = null;
            if (coreObject != null)
            {
                // The result is the base wrapper, never the instance proxy, unlike
                // CreateHmiObject.
                hmiObject = Context.GetHmiBaseObject<IHmiObject>(coreObject);
            }
            return hmiObject;

        }

        /// <summary>
        /// Checks whether the object manager supports a textual reference to the type it handles.
        /// </summary>
        /// <returns>Flag indicating whether textual reference is supported</returns>
        public virtual bool SupportsTextualReference()
        {
            // The base answer; ResolveReference creates textual references without consulting this
            // flag.
            return true;
        }

        /// <summary>
        /// Finds an object named like sourceObject in refObject's name scope; if there is none,
        /// creates one in the default folder, either as a copy or as a textual reference. The
        /// result is null when nothing was found and nothing could be created.
        /// </summary>
        public virtual HmiObjectHandle ResolveReference(IHmiObject refObject, IHmiObject sourceObject)
        {
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));
            if (null == sourceObject)
                throw new ArgumentNullException(nameof(sourceObject));
            HmiObjectHandle handle = null;

            string name = DoGetNameOfSourceObjectForResolveReference(sourceObject);
            // GetHmiObject goes through GetHmiObjectHandle, which throws InvalidOperationException
            // for types whose names the name service does not manage, so this method needs such a
            // type.
            IHmiObject o = GetHmiObject(refObject, name);

            if (null != o)
            {
                handle = o.Handle;
            }
            if (null == handle)
            {
                //could not find object in TL, create a copy / textual reference
                IHmiObject defaultFolder = GetDefaultParent(refObject);
                if (null != defaultFolder)
                {
                    // When the source type's merge behaviour for the requestor scope is Copy, the
                    // source is copied into the folder; any other operation makes a textual
                    // reference with the source's name.
                    if (sourceObject.CoreObject.GetObjectType().BehaviourType.Behaviours[Scope.Requestor].Operations[Siemens.Automation.ObjectFrame.Meta.Action.Merge].Operation == BehaviourOperation.Copy)
                    {
                        var param = new CopyHmiObjectParameterObject();
                        o = CopyHmiObject(sourceObject, defaultFolder.Handle, param);

                        // CopyHmiObject can return null, for example when no proxy exists or
                        // consent is refused. The handle then stays null.
                        handle = ((null == o) ? null : o.Handle);
                    }
                    else
                    {
                        // The reference uses sourceObject.Name directly rather than
                        // DoGetNameOfSourceObjectForResolveReference, so an override of that hook
                        // changes the lookup but not the reference name.
                        o = CreateTextualReference(defaultFolder.Handle, sourceObject.Name, null);
                        handle = ((null == o) ? null : o.Handle);
                    }
                }
            }
            return handle;
        }

        /// <summary>
        /// Hook for the name that ResolveReference searches for; the base uses the plain Name.
        /// </summary>
        protected virtual string DoGetNameOfSourceObjectForResolveReference(IHmiObject sourceObject)
        {
            if (null == sourceObject)
                throw new ArgumentNullException(nameof(sourceObject));
            return sourceObject.Name;
        }

        /// <summary>
        /// The base knows no subtype strings; callers such as CreateHmiObject and
        /// CreateCorePrototype then fall back to HmiType.
        /// </summary>
        public virtual System.Type ResolveSubtypeString(string subType)
        {
            return null;
        }

        /// <summary>
        /// Gets the create params for prototypes.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected virtual ICreateParams DoConvertToCreateParamsForPrototype(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters)
        {
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            // For prototypes, default
            return DoConvertToCreateParamsInternal(parent, parameters);
        }

        /// <summary>
        /// Creates create params for object creation matching the setter format of the hmi object type.
        /// May depend on subtype or other parameters specified!
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The object used to create the object.</returns>
        protected virtual ICreateParams DoConvertToCreateParams(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters)
        {
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            return DoConvertToCreateParamsInternal(parent, parameters);
        }

        /// <summary>
        /// Builds core create params as an initializer keyed by attribute-set interface type, each
        /// value a name-to-value dictionary. Example: name Tag_1, subtype equal to
        /// HmiType.FullName, no comment, not constant gives {ICoreAttributes: {Name: Tag_1}} and no
        /// Subtype; adding subtype S and a comment gives {ICoreAttributes: {Name, Subtype: S,
        /// Comment}} plus createParams.Subtype = S.
        /// </summary>
        private ICreateParams DoConvertToCreateParamsInternal(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters)
        {
            // A Name entry in the parameter indexer overrides the Name property; when that entry
            // is not a string the name becomes null and no Name attribute is written.
            var name = parameters.Name;
            var subType = parameters.SubType;

            // Individual parameters (are being phased out).
            if (parameters.Contains("Name"))
                name = parameters["Name"] as string;

            var isHmiConstant = parameters.IsHmiConstant;

            // create a core text attribute from the core text data access
            CoreTextAttribute commentAtt = CreateCoreTextAttribute(parameters.Comment);

            // build the initialisation list for the comments
            System.Collections.IDictionary initializer = null;
            System.Collections.IDictionary attributes;

            if (!string.IsNullOrEmpty(name))
            {
                // HybridDictionary keeps a few entries as a small list and switches to a hashtable
                // only when it grows, which suits these short attribute maps.
                initializer = new HybridDictionary();
                attributes = new HybridDictionary();
                initializer.Add(typeof(ICoreAttributes), attributes);
                attributes.Add("Name", name);
            }

            // if we have a non-default sub-type, add it to the initializer
            if ((!string.IsNullOrEmpty(subType) && (subType != HmiType.FullName))
                || (commentAtt != null))
            {
                if (initializer == null)
                {
                    initializer = new HybridDictionary();
                }

                // The attribute dictionary may already exist from the name step, so it is fetched
                // before a new one is added; adding the key twice would throw.
                attributes = (initializer[typeof(ICoreAttributes)] as System.Collections.IDictionary);
                if (attributes == null)
                {
                    attributes = new HybridDictionary();
                    initializer.Add(typeof(ICoreAttributes), attributes);
                }

                // A subtype equal to the manager's own HMI type counts as the default and is not
                // written.
                if (!string.IsNullOrEmpty(subType) && (subType != HmiType.FullName))
                {
                    attributes.Add("Subtype", subType);
                }

                if (commentAtt != null)
                {
                    attributes.Add("Comment", commentAtt);
                }
            }

            // The constant flag goes into a separate expando attribute set under its own key
            // rather than into ICoreAttributes.
            if (isHmiConstant)
            {
                System.Collections.IDictionary expando = new HybridDictionary();
                expando.Add("Simatic.Hmi.Common.Base.IsHmiConstant", true);

                if (initializer == null)
                    initializer = new HybridDictionary();
                initializer.Add(typeof(ICoreExpandoAttributes), expando);
            }

            // build the final create params.
            CreateParams createParams = new CreateParams();

            // Without name, subtype, comment or constant flag the initializer stays null and the
            // create params carry no Initializer.
            if (initializer != null)
            {
                createParams.Initializer = initializer;
            }

            if (parameters.InitData != null)
            {
                createParams.CustomInitializer = parameters.InitData;
            }

            // Transient is read from the indexer and honoured only when it holds a bool; any other
            // value leaves the create params' default.
            var transient = parameters["Transient"];
            if (transient is bool)
            {
                createParams.Transient = (bool)transient;
            }

            if (!string.IsNullOrEmpty(subType) && (subType != HmiType.FullName))
            {
                createParams.Subtype = subType;
            }

            return createParams;
        }

        /// <summary>
        /// Helper method to construct a CoreTextAttribute from a data access interface
        /// </summary>
        /// <param name="coreTextDataAccess">access</param>
        /// <returns>new text attribute or null</returns>
        private CoreTextAttribute CreateCoreTextAttribute(ICoreTextDataAccess coreTextDataAccess)
        {
            // Copies every culture's text plus the default culture and default text into a new
            // attribute; a null source gives null, which keeps the Comment entry out of the
            // initializer.
            CoreTextAttribute commentAtt = null;

            if (coreTextDataAccess != null)
            {
                commentAtt = new CoreTextAttribute();
                foreach (System.Globalization.CultureInfo ci in coreTextDataAccess.GetAllCultures())
                {
                    commentAtt[ci] = coreTextDataAccess[ci];
                }
                commentAtt.DefaultCulture = coreTextDataAccess.DefaultCulture;
                commentAtt.DefaultText = coreTextDataAccess.DefaultText;
            }
            return commentAtt;
        }

        /// <summary>
        /// Cache key for the flag that the mapping string of this HmiType has been parsed; it lives
        /// in the shared cache service, so it is per type, not per manager instance.
        /// </summary>
        internal const string s_SpecialCoreAttributeMappingsReadedCacheKey = "SpecialCoreAttributeMappingsReaded";

        /// <summary>
        /// Cache key for the property-name to attribute-info map used by MapToCoreAttribute and
        /// filled by AddCoreAttributeMapping.
        /// </summary>
        internal const string s_AttributeMappingCacheKey = "AttributeMapping";

        /// <summary>
        /// Cache key for the reverse map from core attribute name to HMI property name used by
        /// MapToHmiPropertyName.
        /// </summary>
        internal const string s_NameMappingCacheKey = "NameMapping";

        /// <summary>
        /// Bestimmt eine Attributegruppe passend zu einer HMI-Eigenschaft.
        /// </summary>
        /// <param name="propertyName">Der interne Name der Koala-Eigenschaft.</param>
        /// <param name="attributeInfo">Die Attributegruppenbeschreibung oder null.</param>
        /// <returns>True wenn eine Attributegruppe gefunden wurde, anderfalls false.</returns>
        /// <exception cref="ArgumentNullException">Wenn propertyName null ist.</exception>
        public bool MapToCoreAttribute(string propertyName, out HmiAttributeInfo attributeInfo)
        {
            if (null == propertyName)
            {
                throw new ArgumentNullException(nameof(propertyName), "The argument can not be null.");
            }

            // Parsing is forced when the flag is missing or false, so the configured mappings are
            // in place even if Attach never ran for this type.
            object cached;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_SpecialCoreAttributeMappingsReadedCacheKey, out cached)
                || !(bool)cached)
            {
                ReadSpecialCoreAttributeMappings();
            }

            IDictionary<string, HmiAttributeInfo> attributeMapping;

            object cachedObject;
            // The per-type map is created on first use and shared through the cache service by
            // every manager of the HmiType.
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_AttributeMappingCacheKey, out cachedObject))
            {
                attributeMapping = new Dictionary<string, HmiAttributeInfo>();
                Context.HmiCacheService.Add(HmiType, s_AttributeMappingCacheKey, attributeMapping);
            }
            else
            {
                attributeMapping = (IDictionary<string, HmiAttributeInfo>)cachedObject;
            }

            // A property not seen before is resolved once by FindAttributeSetForAttribute and the
            // answer, including null for no match, is stored, so misses are not searched again.
            if (!attributeMapping.ContainsKey(propertyName))
            {
                attributeMapping[propertyName] = FindAttributeSetForAttribute(propertyName);
            }

            attributeInfo = attributeMapping[propertyName];
            // An ambiguous entry, which AddCoreAttributeMapping stores as null, also reports
            // false.
            return attributeInfo != null;
        }

        /// <summary>
        /// Registrieren einer Zuordnung <see cref="HmiObject"/> an PE.
        /// </summary>
        /// <param name="propertyName">Der interne Name der Koala-Eigenschaft.</param>
        /// <param name="attributeName">Der PE Name des attributes.</param>
        private void AddCoreAttributeMapping(string propertyName, string attributeName)
        {
            // Splits attributeName at its last dot into attribute set and attribute, e.g.
            // A.B.Color gives set A.B and attribute Color; a name without a dot, an unknown set or
            // an unknown attribute of a fixed set throws ArgumentException.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException(nameof(attributeName));
            }

            int lastDelimiter = attributeName.LastIndexOf('.');
            if (lastDelimiter < 0)
            {
                throw new ArgumentException("Attribute '" + attributeName + "' is not a valid attribute: missing attribute set spec.");
            }

            string attributeSetName = attributeName.Substring(0, lastDelimiter);
            IAttributeSetInfo attributeSet = Context.PeCoreContext.Meta.GetAttributeSet(attributeSetName);
            if (null == attributeSet)
            {
                throw new ArgumentException("Attribute '" + attributeName + "' is not a valid attribute: '" + attributeSetName + "' is not a known attribute set.");
            }

            HmiAttributeInfo attributeInfo = null;
            string pureAttributeName = attributeName.Substring(lastDelimiter + 1);

            // Expando sets accept any attribute name, so only fixed sets are checked for the
            // attribute.
            if (!attributeSet.IsExpando)
            {
                IAttributeInfo propInfo = attributeSet.Attributes[pureAttributeName];
                if (null == propInfo)
                {
                    throw new ArgumentException("Attribute '" + attributeName + "' is not a valid attribute: '" + pureAttributeName + "' is not a known attribute.");
                }
                attributeInfo = new HmiAttributeInfo(propInfo);
            }
            else
            {
                attributeInfo = new HmiAttributeInfo(attributeSet, attributeName);
            }

            object cacheObject;
            IDictionary<string, HmiAttributeInfo> attributeMapping;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_AttributeMappingCacheKey, out cacheObject))
            {
                attributeMapping = new Dictionary<string, HmiAttributeInfo>();
                Context.HmiCacheService.Add(HmiType, s_AttributeMappingCacheKey, attributeMapping);
            }
            else
            {
                attributeMapping = (IDictionary<string, HmiAttributeInfo>)cacheObject;
            }

            // Mapping a property a second time to a different attribute stores null, marking it
            // ambiguous; once null it stays null, because no attribute info equals null. Mapping
            // it again to the same attribute keeps the entry.
            if (attributeMapping.ContainsKey(propertyName)
                && !attributeInfo.Equals(attributeMapping[propertyName]))
            {
                attributeMapping[propertyName] = null;
            }
            else
            {
                attributeMapping[propertyName] = attributeInfo;
            }

            // The reverse map is updated by the same rule, so an ambiguous core name also ends up
            // as null there.
            AddNameMapping(attributeInfo.FullName, propertyName);
        }

        private void ReadSpecialCoreAttributeMappings()
        {
            // The flag is written before parsing, so a re-entrant call during parsing and every
            // later call skip it; a mapping string that throws is not parsed again either.
            Context.HmiCacheService.Add(HmiType, s_SpecialCoreAttributeMappingsReadedCacheKey, true);

            string attributeMapping = ManagerInfo.AttributeMapping;
            if (attributeMapping != null)
            {
                // The format is pairs separated by semicolons, each written property|attribute
                // with surrounding spaces trimmed, e.g. Text | S.Comment; Color|S.Back. A pair
                // that does not split into exactly two parts is skipped, while a pair with an
                // empty side throws in AddCoreAttributeMapping.
                foreach (string pairSpecification in attributeMapping.Split(';'))
                {
                    string[] namePair = pairSpecification.Split('|');
                    if (namePair.Length == 2)
                    {
                        string hmiPropertyName = namePair[0].Trim();
                        string attributeName = namePair[1].Trim();
                        AddCoreAttributeMapping(hmiPropertyName, attributeName);
                    }
                }
            }
        }

        public virtual string GetRelinkTextualReferenceProperty(RelationId linkingRelationId)
        {
            // The base has no property to relink and returns the empty string.
            return "";
        }

        public virtual string[] GetDependentPropertyNames(string propertyName)
        {
            // The base reports no dependent properties, as null rather than an empty array.
            return null;
        }

        /// <summary>
        /// Mappt einen PE Namen ins HMI.
        /// </summary>
        /// <param name="attributeSetName">Name des Attributes welches gemappt werden soll.</param>
        /// <param name="attributeName">Name des attributes welches gemappt werden soll.</param>
        /// <returns>Der HMI Name des Attributes.</returns>
        public string MapToHmiPropertyName(string attributeSetName, string attributeName)
        {
            // Dynamic properties keep their own name, so the mapping caches are not consulted for
            // them.
            if (IsDynamicProperty(attributeName))
            {
                return attributeName;
            }
            string hminame = attributeName;
            // The lookup key is the set name, a dot and the attribute name; without a non-empty
            // entry for it the attribute name itself is the HMI name, so an ambiguous (null)
            // mapping also falls back to attributeName.
            string coreName = attributeSetName + "." + attributeName;

            object cached;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_SpecialCoreAttributeMappingsReadedCacheKey, out cached)
                || !(bool)cached)
            {
                ReadSpecialCoreAttributeMappings();
            }

            object cacheObject;
            if (Context.HmiCacheService.TryGetCachedObject(HmiType, s_NameMappingCacheKey, out cacheObject))
            {
                string tmpName;
                if (((IDictionary<string, string>)cacheObject).TryGetValue(coreName, out tmpName))
                {
                    if (!string.IsNullOrEmpty(tmpName))
                    {
                        hminame = tmpName;
                    }
                }
            }

            return hminame;
        }

        protected virtual bool IsDynamicProperty(string propertyName)
        {
            // Dynamic properties are recognised only by the Dyn. prefix; a null name throws.
            if (propertyName == null)
            {
                throw new ArgumentNullException(nameof(propertyName));
            }
            return propertyName.StartsWith("Dyn.");
        }
        /// <summary>
        /// Registriert die Namens-Zuordnung zwischen Core und HMI
        /// </summary>
        /// <param name="coreName">Name im PE</param>
        /// <param name="hmiName">Name im HMI</param>
        private void AddNameMapping(string coreName, string hmiName)
        {
            // Both names are required; an empty one throws ArgumentNullException before the shared
            // map is touched.
            if (string.IsNullOrEmpty(coreName))
            {
                throw new ArgumentNullException(nameof(coreName));
            }

            if (string.IsNullOrEmpty(hmiName))
            {
                throw new ArgumentNullException(nameof(hmiName));
            }

            object cacheObject;
            IDictionary<string, string> attributeMapping;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_NameMappingCacheKey, out cacheObject))
            {
                attributeMapping = new Dictionary<string, string>();
                Context.HmiCacheService.Add(HmiType, s_NameMappingCacheKey, attributeMapping);
            }
            else
            {
                attributeMapping = (IDictionary<string, string>)cacheObject;
            }

            if (attributeMapping.ContainsKey(coreName) && (attributeMapping[coreName] != hmiName))
            {
                //mapping cannot be resolved uniquely. Remove current mapping and don't allow new mapping for this coreName
                attributeMapping[coreName] = null;
            }
            else
            {
                attributeMapping[coreName] = hmiName;
            }
        }

        /// <summary>
        /// Ermittelt die Attributesetbeschreibung PE des zur übergebenen hmiPropertyName
        /// gehörenden Attributset
        /// </summary>
        /// <param name="propertyName">Name des HMIProterty</param>
        /// <returns>Beschreibt die Setbeschreibung zum gefundenen Attribut oder null</returns>
        protected virtual HmiAttributeInfo FindAttributeSetForAttribute(string propertyName)
        {
            // Searches the PE object type's attribute sets in collection order and takes the first
            // set holding an attribute with exactly this name; a later set with the same attribute
            // name is never considered. Null means no set has it.
            HmiAttributeInfo attributeInfo = null;
            IAttributeSetInfoCollection attributeSetCollection = ManagerInfo.PeObjectTypeInfo.AttributeSets;
            if (null != attributeSetCollection)
            {
                foreach (IAttributeSetInfo attributeSet in attributeSetCollection)
                {
                    int propIndex = attributeSet.Attributes.GetIndex(propertyName);
                    if (0 <= propIndex)
                    {
                        attributeInfo = new HmiAttributeInfo(attributeSet.Attributes[propIndex]);
                        break;
                    }
                }
            }
            return attributeInfo;
        }

        #endregion

        #region --Behaviour--

        /// <summary>
        /// Copies an object from a source to a new parent.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="parent">The new parent.</param>
        /// <param name="parameters">The parameter object.</param>
        /// <returns>The newly created HMI object.</returns>
        public IHmiObject CopyHmiObject(IHmiObject source, HmiObjectHandle parent,
            CopyHmiObjectParameterObject parameters)
        {
            // Copying is creation under a new parent: the source is recorded in the copy
            // parameters under copySourceKey, and a fresh creation parameter object takes the
            // copy's name, init data and ReturnBase together with the source's PE subtype, so the
            // copy gets the source's subtype.
            if (null == source)
                throw new ArgumentNullException(nameof(source));
            if (HmiObjectHandle.IsNullOrEmpty(parent))
                throw new ArgumentNullException("parent");
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters), "Parameter CopyHmiObjectParameterObject parameters is null");

            // parameters are passed though the create params collection.
            parameters[copySourceKey] = source;

            //we need to create a new instance of our params so DoConvertForCreatesParmas will be able to use it for
            //creation of new object
            CreateHmiObjectParameterObject finalParameters = new CreateHmiObjectParameterObject(
                parameters.Name, source.PeSubType, parameters.InitData, parameters.ReturnBase);

            //now use the Creation method with right parameters for creation
            return CreateHmiObject(parent, finalParameters);
        }

        /// <summary>
        /// Parameter key under which CopyHmiObject stores the source object.
        /// </summary>
        internal const string copySourceKey = "$_CopySource";

        private bool IsReusableObject(HmiObjectHandle handle)
        {
            return HmiObjectConstants.IsReusableHmiType(handle.HmiType);
        }

        #region --Query--

        /// <summary>
        /// Gets a HmiObject from a manager by its name regardless of its post bi path.
        /// In case the names of objects in the managers collection are unique, the HmiObject will be returned as non-base object.
        /// </summary>
        /// <param name="name">the value of the attribute name to look for e.g. Germany</param>
        /// <returns>the HmiObject in question or null</returns>
        public IHmiObject GetHmiObject(string name)
        {
            // Searches the manager's whole collection by name, using default
            // GetHmiObjectParameterObject settings for how several matches are handled; a null or
            // empty name throws before any query.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            MemberSelector selector = new
                MemberSelector(new NameFilter(name));

            return GetHmiObject(selector);
        }

        /// <summary>
        /// Gets a HmiObject from a manager including a depth search if a non-empty ItemVector is provided.
        /// In case the names of objects in the managers collection are unique, the HmiObject will be returned as non-base object.
        /// </summary>
        /// <param name="refObject">the reference HmiObject from where we start search</param>
        /// <param name="name">the value of the attribute name to look for e.g. Germany/Berlin</param>
        /// <param name="returnBase">flag that determines if we return the BaseHmiObject or the proxy</param>
        /// <returns>the HmiObject in question or null</returns>
        public IHmiObject GetHmiObject(IHmiObject refObject, string name, bool returnBase = false)
        {
            // The lookup uses the Name attribute of ICoreAttributes, the same defaults
            // GetHmiObjectHandle declares, so its scope is the one GetNameScope derives from
            // refObject.
            HmiObjectHandle objHandle = GetHmiObjectHandle(refObject, name, "Siemens.Automation.ObjectFrame.ICoreAttributes", "Name");

            if (!HmiObjectHandle.IsNullOrEmpty(objHandle))
            {
                return returnBase ? objHandle.GetHmiBaseObject() : objHandle.GetHmiObject();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Needs a type whose names the name service manages. It searches the creation type and
        /// then every additional PE type in refObject's name scope and returns the handle of the
        /// first core object found; an unknown attribute set, unknown attribute or missing scope
        /// gives null, not an empty handle.
        /// </summary>
        public virtual HmiObjectHandle GetHmiObjectHandle(IHmiObject refObject, object identifier, string attributeSetName = "Siemens.Automation.ObjectFrame.ICoreAttributes", string attributeName = "Name")
        {
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));
            // A string identifier must be non-empty; identifiers of other types only need to be
            // non-null.
            if ((null == identifier) || ((identifier is string) && (string.IsNullOrEmpty((string)identifier))))
                throw new ArgumentNullException(nameof(identifier));
            if (string.IsNullOrEmpty(attributeSetName))
                throw new ArgumentNullException(nameof(attributeSetName));
            if (string.IsNullOrEmpty(attributeName))
                throw new ArgumentNullException(nameof(attributeName));
            if (!HasUniqueNames)
                throw new InvalidOperationException("HmiType '" + HmiType.FullName + "' does not have unique names.");

            HmiObjectHandle result = null;

            IAttributeSetInfo attributeSetInfo = ManagerInfo.PeObjectTypeInfo.AttributeSets[attributeSetName];
            if (null != attributeSetInfo)
            {
                IAttributeInfo attributeInfo = attributeSetInfo.Attributes[attributeName];
                if (null != attributeInfo)
                {
                    IObjectTypeInfo[] lookUpObjectTypeInfos = ManagerInfo.GetAdditionalPeObjectTypeInfos();
                    // Example: two additional types A and B give the array [creation type, A, B],
                    // so the creation type is always searched first.
                    IObjectTypeInfo[] objectTypeInfos = new IObjectTypeInfo[1 + lookUpObjectTypeInfos.Length];
                    objectTypeInfos[0] = ManagerInfo.PeCreationObjectTypeInfo;
                    for (int i = 0; i < lookUpObjectTypeInfos.Length; ++i)
                    {
                        objectTypeInfos[1 + i] = lookUpObjectTypeInfos[i];
                    }
                    // Search in all scopes
                    ICoreObject nameScope = GetNameScope(refObject);
                    if (null != nameScope)
                    {
                        ICoreObject[] coreObjects = PeNameService.Lookup(Context.PeCoreContext,
                            nameScope, attributeInfo, identifier, objectTypeInfos);
                        if ((null != coreObjects) && (0 < coreObjects.Length))
                        {
                            result = Context.GetHandle(coreObjects[0]);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the name scope for a given reference object and this HMI object type.
        /// </summary>
        /// <param name="refObject">The reference object.</param>
        /// <returns>The name scope.</returns>
        private ICoreObject GetNameScope(IHmiObject refObject)
        {
            if (refObject == null)
                return null;

            // ManagerInfo.NameScope selects the scope: target means the object's target, global
            // the environment root of its core context, and any other value names a relation of
            // the creation type whose target type is searched for among refObject's core
            // ancestors.
            string scopeString = ManagerInfo.NameScope;
            if (string.IsNullOrEmpty(scopeString))
                return null;

            ICoreObject nameScope = null;
            if (scopeString == "target")
            {
                nameScope = refObject.Target;
            }
            else if (scopeString == "global")
            {
                nameScope = refObject.CoreObject.Context.EnvironmentRootObject;
            }
            else
            {
                // When the relation is not found, nameScope stays null and null is returned, which
                // makes lookups return null and skips scope-based checks.
                IRelationInfo scopeRelation = ManagerInfo.PeCreationObjectTypeInfo.MetaInfo.GetRelation(scopeString);
                if (scopeRelation != null)
                {
                    nameScope = refObject.CoreObject;
                    IObjectTypeInfo targetType = scopeRelation.TargetType;
                    // The walk starts at the object itself, so an object of the target type is its
                    // own scope; reaching the root without a match gives null.
                    while (nameScope != null)
                    {
                        if (nameScope.GetObjectType().IsTypeOf(targetType))
                            return nameScope;
                        nameScope = nameScope.GetParent();
                    }
                    return null;
                }
            }

            return nameScope;
        }

        #endregion --Query--

        #region --Device Proxy Support--

        public virtual System.Type GetDeviceProxyType(IHmiObject device, System.Type subType = null)
        {
            // Without an explicit subtype the manager's HMI type is used; a null device gives null
            // before the service is asked.
            if (null == subType)
                subType = HmiType;
            if (null == device)
                return null;
            return GetDeviceProxyType(device.GetDeviceType(), device.GetRuntime(), subType);
        }

        public System.Type GetDeviceProxyType(System.Type deviceType, HmiApplicationRtId runtimeId, System.Type subType = null)
        {
            if (null == subType)
                subType = HmiType;

            // The proxy type comes from the device proxy service for subtype, device type and
            // runtime; without the service the answer is null.
            System.Type proxyType = null;
            var service = DeviceProxyService;
            if (null != service)
            {
                proxyType = service.GetDeviceProxyType(subType, deviceType, runtimeId);
            }
            return proxyType;
        }

        #region--Static Proxy Properties--

        public static bool GetStaticPropertyValueFromProxy<T>(Type proxyType, string propertyName, bool throwOnError, out T value)
        {
            // Reads a public static property, inherited ones included, from a proxy type through a
            // cached accessor. A null type, an unknown property or a value not castable to T
            // returns false with value left at default, or throws when throwOnError is set; a
            // failed cast is rethrown as the original InvalidCastException.
            value = default(T);

            if (null == proxyType)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException(nameof(proxyType));
                }
                return false;
            }

            Dictionary<string, PropertyAccessor> propertyCache;
            // The property cache is static and keyed by proxy type, so it is shared by every
            // manager and context in the process.
            if (!s_StaticPropertiesCache.TryGetValue(proxyType, out propertyCache))
            {
                propertyCache = new Dictionary<string, PropertyAccessor>();
                s_StaticPropertiesCache.Add(proxyType, propertyCache);
            }

            object result;
            if (!TryGetPropertyValue(proxyType, propertyName, propertyCache, out result))
            {
                if (throwOnError)
                {
                    throw new ArgumentException("Property '" + propertyName + "' does not exist.");
                }
                return false;
            }

            try
            {
                value = (T)result;
                return true;
            }
            catch (InvalidCastException)
            {
                if (throwOnError) { throw; }
            }
            return false;
        }


        #endregion

        public bool GetStaticPropertyValue<T>(IHmiObject refObject, System.Type subType, string propertyName, out T value)
        {
            // Reads from the cached per-device object for the reference object's device type and
            // runtime; a null reference object gives false.
            value = default(T);

            if (refObject == null)
                return false;

            return GetStaticPropertyValue(refObject.GetDeviceType(), refObject.GetRuntime(), subType, propertyName, out value);
        }

        public bool GetStaticPropertyValue<T>(System.Type deviceType, HmiApplicationRtId runtimeId, System.Type subType, string propertyName, out T value)
        {
            // A null subtype means the manager's HMI type; a missing device type or empty property
            // name gives false instead of throwing.
            if (subType == null)
                subType = HmiType;

            value = default(T);

            if (null == deviceType)
                return false;

            if (string.IsNullOrEmpty(propertyName))
                return false;

            // The cached object for this subtype and device/runtime is created on demand;
            // GetCachedObject returns null only when something needed for its key is missing.
            CachedObject cachedObject = GetCachedObject(deviceType, runtimeId, subType);
            return (null != cachedObject) && cachedObject.GetStaticPropertyValue(propertyName, out value);
        }

        #region --TypeDescriptor Overloads--

        /// <summary>
        /// Gets the properties that are overriden and appended by device proxy for given SubType and DeviceType.
        /// This function should be called only when device properties are needed.
        ///     1. Context Menu Window builder (Tools like find and replace).
        ///     2. BL (compilation process).
        /// </summary>
        /// <param name="device">The object whose device is used.</param> 
        /// <param name="type">The SubType for whom properties shall be get</param>
        /// <returns>The property descriptor</returns>
        public PropertyDescriptorCollection GetDeviceDependentProperties(IHmiObject device, System.Type type = null)
        {
            // The argument is replaced by its own device, so any object on a device can be passed;
            // that device must implement IDeviceType or the cast below throws.
            if (device != null)
            {
                if (type == null)
                    type = HmiType;

                device = device.Device;

                System.Type proxyType = GetDeviceProxyType(device, type);
                if (null != proxyType)
                {
                    System.Type deviceType = ((IDeviceType)device).DeviceType;

                    PropertyDescriptorCollection propertyDescriptorCollection = GetCachedPropertyDescriptorCollection(deviceType, null, null);
                    if (propertyDescriptorCollection == null)
                    {
                        // Properties come from the proxy type, not the HMI type, and pass through
                        // ModifyProperties in the Normal scenario before being handed to
                        // SetCachedPropertyDescriptorCollection.
                        propertyDescriptorCollection = TypeDescriptor.GetProperties(proxyType);
                        propertyDescriptorCollection = ModifyProperties(new PropertyDescriptorParameterObject(device, type, null, propertyDescriptorCollection, PropertyDescriptorScenario.Normal));
                        SetCachedPropertyDescriptorCollection(propertyDescriptorCollection, deviceType, null, null);
                    }
                    return propertyDescriptorCollection;
                }
            }
            return null;
        }

        /// <summary>
        /// Allows derived managers to modify the proxy properties.
        /// </summary>
        /// <param name="parameter">The parameter object holding the proxy properties.</param>
        /// <returns>The (modified) proxy properties.</returns>
        public virtual PropertyDescriptorCollection ModifyProperties(PropertyDescriptorParameterObject parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter), "Parameter PropertyDescriptorParameterObject parameter is null");

            // The base hook returns the proxy properties unchanged.
            return parameter.ProxyProperties;
        }

        /// <summary>
        /// Gets the properties of the system hmi type without any device proxy overrides / appends.
        /// </summary>
        public PropertyDescriptorCollection GetDeviceIndependentProperties(System.Type type)
        {
            // The requested type and a fixed additional key form the cache key, so each type
            // argument gets its own entry.
            PropertyDescriptorCollection propertyDescriptorCollection = GetCachedPropertyDescriptorCollection(type, null, "DeviceIndependent");
            if (propertyDescriptorCollection == null)
            {
                // TypeDescriptor.GetProperties on a Type returns the type's own descriptors, with
                // no device proxy involved.
                propertyDescriptorCollection = TypeDescriptor.GetProperties(type);
                SetCachedPropertyDescriptorCollection(propertyDescriptorCollection, type, null, "DeviceIndependent");
            }
            return propertyDescriptorCollection;
        }

        #endregion

        #endregion

        #region --Collections--

        #region --Query--

        /// <summary>
        /// Gets the HMI object collection using a qualitive query string.
        /// </summary>
        /// <param name="names">the names of the objects to select.</param>
        /// <returns>HmiObject specific collection.</returns>
        public virtual IHmiObjectCollection GetHmiObjectCollection(string[] names)
        {
            // Null and empty name arrays are rejected with ArgumentException before a name filter
            // is built.
            if (null == names || names.Length == 0)
                throw new ArgumentException("Argument names is null or empty!");

            MemberSelector memberSelector = new MemberSelector(new NameFilter(names));

            return GetHmiObjectCollection(memberSelector);
        }

        public IHmiObjectCollection GetHmiObjectCollection(HmiObjectHandle parent)
        {
            // A non-empty parent handle adds a parent filter; a null or empty handle selects
            // without one. In both cases the selector is limited to owned objects through
            // CollectionFlag.OwnedObjects.
            var memberSelector = (null != parent && !parent.IsEmpty) ? new MemberSelector(new ParentFilter(parent)) : new MemberSelector();
            memberSelector.CollectionFlag = Siemens.Automation.ObjectFrame.CollectionFlag.OwnedObjects;
            return GetHmiObjectCollection(memberSelector);
        }


        /// <summary>
        /// Generates a hmi object collection fulfilling the member selector.
        /// </summary>
        /// <param name="memberSelector">The member selector object used to select the subset.</param>
        /// <param name="returnBase">True if we want a base object. It defaults from preload attribute sets</param>
        /// <returns>The collection</returns>
        public virtual IHmiObjectCollection GetHmiObjectCollection(
            IHmiObjectMemberSelector memberSelector = null, bool returnBase = false)
        {
            if (null == memberSelector)
                memberSelector = new MemberSelector();

            // ReturnBase is only switched on here, never off: a selector already set to return
            // base objects keeps that setting when returnBase is false.
            if (!memberSelector.ReturnBase)
                memberSelector.ReturnBase = returnBase;
            // The manager's default preload sets are added to every selector, so each wrapped
            // collection asks for every attribute set of the PE type.
            memberSelector.AddPreloadAttributeSets(GetDefaultPreloadAttributeSets());               
            return new CoreCollectionWrapper(this, null, memberSelector, memberSelector.HierarchyManager);
        }


        /// <summary>
        /// Add preload attribute set to preload attribute sets which always be loaded IL objects during load time.
        /// </summary>
        /// <param name="forwardReferences">
        /// Return a list of forward references that should be follow for each preload attribute set.
        /// </param>
        public virtual void ExtendForwardReferencesForLoad(IList<IRelationInfo> forwardReferences)
        {

        }
        #endregion --Query--

        #region --Enumerator--

        /// <summary>
        /// Returns an enumerator object to iterate over a IHmiObjectEnumerator.
        /// </summary>
        /// <param name="memberSelector">The member selector that shall be used for iteration</param>
        /// <param name="parent">The parent object from which objects shall be take</param>
        /// <returns></returns>
        public virtual IEnumerator<IHmiObject> GetHmiObjectEnumerator(IHmiObjectMemberSelector memberSelector = null, HmiObjectHandle parent = null)
        {
            // At least one of selector and parent is required; with only a parent the enumerator
            // walks that parent's objects sorted by name ascending.
            if ((null == memberSelector) &&
                (HmiObjectHandle.IsNullOrEmpty(parent)))
                throw new ArgumentNullException("parent");

            if (null == memberSelector)
            {
                memberSelector = new MemberSelector(new ParentFilter(parent), "Name ASC");
            }

            // The selector must also implement IHmiObjectCollectionParams, or this cast throws
            // InvalidCastException.
            return new CoreEnumeratorWrapper<IHmiObject>(this, (IHmiObjectCollectionParams)memberSelector);
        }

        #endregion

        public virtual IMemberSelectorFilter GetMemberSelectorFilter(string type, object[] parameters)
        {
            // The base provides no custom filter for any type string.
            return null;
        }

        #region --Preload API--

        /// <summary>
        /// Lazily filled copy of the PE type's attribute sets; it stays null when the type has
        /// none.
        /// </summary>
        private IAttributeSetInfo[] defaultPreloadAttributeSets = null;

        public virtual IAttributeSetInfo[] GetDefaultPreloadAttributeSets()
        {

            // With zero attribute sets the field is never set, so null is returned and the count
            // is taken again on the next call.
            if (defaultPreloadAttributeSets == null)
            {
                IAttributeSetInfoCollection attribSets = ManagerInfo.PeObjectTypeInfo.AttributeSets;
                int count = ((ICollection)attribSets).Count;
                IAttributeSetInfo[] sets = new IAttributeSetInfo[count];
                if (0 < count)
                {
                    ((ICollection)attribSets).CopyTo(sets, 0);
                    defaultPreloadAttributeSets = sets;
                }
            }
            return defaultPreloadAttributeSets;
        }
        #endregion --Preload API--


        #region --Fast Enumeration--

        /// <summary>
        /// Suspends sending of manager events, e.g. while objects are created or loaded.
        /// </summary>
        /// <remarks>As soon as events are resumed, the processing will continue for any subsequent events.</remarks>
        public virtual void SuspendEvents()
        {
            // Each suspend must be matched by a resume; manager events are raised only while the
            // counter is zero, and events that occur while it is above zero are dropped, not
            // queued.
            suspendEventsCounter++;
        }

        /// <summary>
        /// Counter to support nested suspends / resumes.
        /// </summary>
        private int suspendEventsCounter = 0;

        /// <summary>
        /// Resumes sending of manager events.
        /// </summary>
        public virtual void ResumeEvents()
        {
            // Extra resumes are ignored, so the counter never goes below zero.
            if (suspendEventsCounter > 0)
                suspendEventsCounter--;
        }

        #endregion

        #endregion

        #region IHmiObjectManagerEvents Members

        #region event declaration

        /// <summary>
        /// Subscriptions go straight to the dispatcher built in Attach; adding or removing a
        /// handler before Attach fails because m_Events is still null.
        /// </summary>
        public event HmiObjectEventHandler ObjectCreatedEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Created, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Created, value); }
        }

        public event ObjectRenamedEventHandler ObjectRenamedEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Renamed, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Renamed, value); }
        }

        public event ObjectChangedEventHandler ObjectChangedEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Changed, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Changed, value); }
        }

        public event HmiObjectEventHandler ObjectDeletedEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Deleted, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Deleted, value); }
        }

        public event HmiObjectEventHandler ObjectCreatingEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Creating, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Creating, value); }
        }

        public event HmiObjectEventHandler ObjectModifiedEvent
        {
            add { m_Events.AddListener(HmiObjectManagerEvents.EventCategory.Modified, value); }
            remove { m_Events.RemoveListener(HmiObjectManagerEvents.EventCategory.Modified, value); }
        }

        #endregion

        #region delayed event declaration

        /// <summary>
        /// Delayed variants register with the current DelayTime on add and on remove alike, so
        /// changing DelayTime between the two hands a different delay to the removal.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectCreatedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Created, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Created, value, delayTime); }
        }

        public event RecordDelayEventHandler DelayedObjectRenamedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Renamed, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Renamed, value, delayTime); }
        }

        public event RecordDelayEventHandler DelayedObjectChangedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Changed, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Changed, value, delayTime); }
        }

        public event RecordDelayEventHandler DelayedObjectDeletedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Deleted, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Deleted, value, delayTime); }
        }

        /// <summary>
        /// Locked changes are offered only as a delayed event; this class has no immediate
        /// counterpart for them.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectLockedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Locked, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Locked, value, delayTime); }
        }

        public event RecordDelayEventHandler DelayedObjectCreatingEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Creating, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Creating, value, delayTime); }
        }

        public event RecordDelayEventHandler DelayedObjectModifiedEvent
        {
            add { m_Events.DelayedAddListener(HmiObjectManagerEvents.EventCategory.Modified, value, delayTime); }
            remove { m_Events.DelayedRemoveListener(HmiObjectManagerEvents.EventCategory.Modified, value, delayTime); }
        }

        #endregion

        public int DelayTime
        {
            get { return delayTime; }
            set
            {
                delayTime = value;
                // Example: setting 0 or -5 stores 100, the value the constructor starts with;
                // positive values are stored as given.
                if (0 >= delayTime)
                    delayTime = 100;
            }
        }

        #endregion IHmiObjectManagerEvents Members

        #region IHmiObjectManagerEvents2 Members

        /// <summary>
        /// Explicit interface member that hands the request to flush delayed events straight to the
        /// dispatcher.
        /// </summary>
        void IHmiObjectManagerEvents2.FlusDelayedEvents()
        {
            m_Events.FlusDelayedEvents();
        }

        #endregion

        #region IObjectBaseCollection Members

        /// <summary>
        /// Counts matching core objects with a core query, without creating HMI wrappers; a null
        /// selector is replaced by a default one, and the core collection is disposed as soon as
        /// its count is read.
        /// </summary>
        public int GetObjectCount(IHmiObjectMemberSelector memberSelector)
        {
            int result = 0;
            if (null == memberSelector)
                memberSelector = new MemberSelector();
            IQueryExpression query = memberSelector.GetPeMemberSelector(this);
            using (ICoreObjectCollection coreCollection = Context.PeCoreContext.GetCoreObjectCollection(query))
            {
                result = ((ICollection)coreCollection).Count;
            }

            return result;
        }

        public virtual void InitializeCollectionParams(IHmiObjectCollectionParams collectionParams, CollectionUsage usage)
        {
            // Derived managers may override this to initialize the collection parameters.
        }
        #endregion
        #region IHmiObjectCollection Members

        /// <summary>
        /// Index of the handle's core object within the core collection selected by memberSelector,
        /// or -1 when it is not there; MemberSelector.Empty is used when no selector is given.
        /// </summary>
        public virtual int IndexOfObject(IHmiObjectMemberSelector memberSelector, HmiObjectHandle handle)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentException("handle is empty or null.");
            }

            if (memberSelector == null)
            {
                memberSelector = MemberSelector.Empty;
            }

            int result = -1;

            using (ICoreObjectCollection coreCollection = GetCoreObjectCollection(memberSelector))
            {
                result = coreCollection.IndexOf(handle.CoreObject);
            }

            return result;
        }

        /// <summary>
        /// Same selection as IndexOfObject, answering only whether the handle's core object is in
        /// the collection.
        /// </summary>
        public virtual bool ContainsObject(IHmiObjectMemberSelector memberSelector, HmiObjectHandle handle)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentException("handle is empty or null.");
            }

            if (memberSelector == null)
            {
                memberSelector = MemberSelector.Empty;
            }

            bool result = false;

            using (ICoreObjectCollection coreCollection = GetCoreObjectCollection(memberSelector))
            {
                result = coreCollection.Contains(handle.CoreObject);
            }

            return result;
        }

        /// <summary>
        /// The caller owns the returned collection and must dispose it, as IndexOfObject and
        /// ContainsObject do with using blocks.
        /// </summary>
        public ICoreObjectCollection GetCoreObjectCollection(IHmiObjectMemberSelector memberSelector)
        {
            if (null == memberSelector)
                throw new ArgumentNullException(nameof(memberSelector));
            IQueryExpression query = memberSelector.GetPeMemberSelector(this);
            return Context.PeCoreContext.GetCoreObjectCollection(query);
        }

        #endregion

        /// <summary>
        /// Overwrites the selector's ReturnBase with the parameter's value, so the caller's
        /// selector is changed. Exactly one match is returned, none gives null, and several either
        /// return the first or throw InvalidOperationException, depending on
        /// MoreThanOneObjectAllowed.
        /// </summary>
        public IHmiObject GetHmiObject(IHmiObjectMemberSelector memberSelector, GetHmiObjectParameterObject parameter = null)
        {
            if (null == memberSelector)
                throw new ArgumentNullException(nameof(memberSelector));
            if (null == parameter)
                parameter = new GetHmiObjectParameterObject();

            memberSelector.ReturnBase = parameter.ReturnBase;
            using (IHmiObjectCollection hmiCollection = GetHmiObjectCollection(memberSelector))
            {
                if (1 == hmiCollection.Count)
                    return hmiCollection[0];

                if (1 < hmiCollection.Count)
                {
                    if (parameter.MoreThanOneObjectAllowed)
                        return hmiCollection[0];

                    throw new System.InvalidOperationException("The subset of members returned by the specified member selector is bigger than one!");
                }
            }

            return null;
        }
        #region IPropertyValidator Members

        #region Name checking
        
        public bool ValidateName(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate,
            bool checkNameUnique, out Siemens.Automation.Basics.Multilingual.MultilingualText invalidReason)
        {
            // True only for ValidateState.Success; every other state, including ValueIsEmpty,
            // counts as invalid.
            return ValidateNameWithState(refObject, hmiTypeName, subTypeName, valueToValidate, checkNameUnique, out invalidReason) == ValidateState.Success;
        }

        public ValidateState ValidateNameWithState(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate,
            bool checkNameUnique, out Siemens.Automation.Basics.Multilingual.MultilingualText invalidReason)
        {
            // Checks run in a fixed order: a null reference object or a foreign HMI type name
            // throws, an empty value gives ValueIsEmpty, a core object without HMI wrapper passes
            // unchecked, then the name-service rules apply, and only a name passing them is tested
            // against character restrictions when that service exists.
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));

            if (hmiTypeName != HmiType.FullName)
                throw new ArgumentException("Parameter 'hmiTypeName' must match the HmiType of the manager.");

            invalidReason = null;

            ValidateState returnState = ValidateState.Success;

            // invalidReason stays null for an empty value; a reason is produced only by the
            // name-service and character checks.
            if (String.IsNullOrEmpty(valueToValidate))
            {
                return ValidateState.ValueIsEmpty;
            }

            IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(refObject);

            if (null == hmiObject)
                return returnState;

            returnState = IsValidName(valueToValidate, hmiObject, checkNameUnique, out invalidReason);

            if (returnState == ValidateState.Success && Context.CharacterRestrictionService != null)
            {
                returnState = CheckCharacterRestrictions(valueToValidate, hmiObject, subTypeName, out invalidReason);
            }

            return returnState;
        }

        private ValidateState CheckCharacterRestrictions(string valueToValidate, IHmiObject refObject, string subTypeName, out Siemens.Automation.Basics.Multilingual.MultilingualText invalidReason)
        {
            invalidReason = null;
            ValidateState returnState = ValidateState.Success;
            // A blank subtype name means the manager's HMI type; otherwise the name is resolved to
            // a type.
            var type = string.IsNullOrWhiteSpace(subTypeName) ? HmiType : TypeResolver.Resolve(subTypeName);

            // Only a static proxy implementing ICharacterRestrictions can restrict characters;
            // without one, without a restriction attribute on its Name property, or without
            // parameters from the proxy service, the name passes.
            ICharacterRestrictions proxy = GetStaticProxy(refObject, type) as ICharacterRestrictions;

            if (proxy == null)
                return returnState;

            CharacterRestrictionAttribute characterRestrictionAttribute = proxy.GetCachedAttribute<CharacterRestrictionAttribute>(this, refObject.Device, proxy.GetType(), "Name");

            if (characterRestrictionAttribute == null)
                return returnState;

            CharacterRestrictionParameters characterRestrictionParams = DeviceProxyService.GetCharacterRestrictionParameters(refObject, characterRestrictionAttribute, "Name", valueToValidate, true);

            if (characterRestrictionParams == null)
                return returnState;

            Siemens.Automation.Basics.MultiLanguageString multiLanguageString;

            Context.CharacterRestrictionService.CheckCharacterRestrictions(characterRestrictionParams, out multiLanguageString);

            // A non-null message from the restriction service means the name broke a rule; it
            // becomes the invalid reason and the state CharacterRestrictionIsNotValid.
            if (multiLanguageString != null)
            {
                var hmiMultiLanguageString = (HmiMultiLanguageString)multiLanguageString;

                invalidReason = hmiMultiLanguageString.ToMultiLingualText();
                returnState = ValidateState.CharacterRestrictionIsNotValid;
            }

            return returnState;
        }

        private ValidateState IsValidName(string valueToValidate, IHmiObject refObject, bool checkNameUnique, out Siemens.Automation.Basics.Multilingual.MultilingualText invalidReason)
        {
            invalidReason = null;
            ValidateState returnState = ValidateState.Success;

            // If we're ok with duplicate names, don't check anything
            if (ManagerInfo.AllowDuplicateNames)
            {
                return returnState;
            }

            // Validity and uniqueness are judged on the Name attribute of ICoreAttributes of the
            // PE type; a type without that set or attribute accepts every name.
            IObjectTypeInfo info = ManagerInfo.PeObjectTypeInfo;

            IAttributeSetInfo attributeSetInfo = info.AttributeSets["Siemens.Automation.ObjectFrame.ICoreAttributes"];

            if (attributeSetInfo == null)
            {
                return returnState;
            }

            IAttributeInfo nameAttributeInfo = attributeSetInfo.Attributes["Name"];

            if (nameAttributeInfo == null)
            {
                return returnState;
            }
            // The scope follows the same rule as lookups, so uniqueness is checked where
            // GetHmiObjectHandle would search.
            ICoreObject scope = GetNameScope(refObject);
            NameServiceResult result;
            // Uniqueness is asked for only when requested and when the name service manages the
            // name; otherwise only whether the value is a valid name is checked.
            if (checkNameUnique && HasUniqueNames)
            {
                result = Context.PeNameService.IsUniqueValue(Context.PeCoreContext, scope, info, nameAttributeInfo, valueToValidate, false);
            }
            else
            {
                result = Context.PeNameService.IsValidValue(Context.PeCoreContext, scope, info, nameAttributeInfo, valueToValidate);
            }

            // NotManaged and Ok both pass; NotUnique gives ValueIsNotUnique with a resource
            // message naming the value; every other code gives ValueIsNotValid.
            switch (result.Return)
            {
                case Siemens.Automation.ObjectFrame.NameService.ReturnCode.NotManaged:
                case Siemens.Automation.ObjectFrame.NameService.ReturnCode.Ok:
                    break;
                case Siemens.Automation.ObjectFrame.NameService.ReturnCode.NotUnique:
                    var resStrUnique = new HmiMultiLanguageString("NameService_NotUnique", "Siemens.Simatic.Hmi.Device.DeviceDlc", "Siemens.Simatic.Hmi.Utah.Device.Dlc.Resources", new object[] { valueToValidate });
                    invalidReason = resStrUnique.ToMultiLingualText();
                    returnState = ValidateState.ValueIsNotUnique;
                    break;
                default:
                    var multilResIsValid = new HmiMultiLanguageString("NameService_NotValid", "Siemens.Simatic.Hmi.Device.DeviceDlc", "Siemens.Simatic.Hmi.Utah.Device.Dlc.Resources", new object[] { valueToValidate });
                    invalidReason = multilResIsValid.ToMultiLingualText();
                    returnState = ValidateState.ValueIsNotValid;
                    break;
            }
            return returnState;
        }


        #endregion Name checking

        #endregion IPropertyValidator Members

        #region IHmiObject helpers

        public ProxyTypes ProxyType
        {
            get
            {
                return ManagerInfo.ProxyType;
            }
        }

        internal IHmiObject GetDeviceProxy(HmiObject o)
        {
            // Type managers use the static proxy for the object's subtype and device; Instance
            // managers first check the object's basic conditions, returning null on failure, and
            // when the static proxy implements IDeviceProxyInstance create a proxy for this
            // object. Managers with ProxyTypes.None get null.
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            IHmiObject hmiObject = null;
            switch (ProxyType)
            {
                case ProxyTypes.Type:
                    // A device proxy type only and no instances is available.
                    // Use static device proxy for all HMI objects.
                    hmiObject = GetStaticProxy(o);
                    break;
                case ProxyTypes.Instance:
                    // Device proxy instances are supported.
                    // Each HMI object has its own device proxy object.
                    if (!o.ValidateBasicConditions())
                        return null;

                    hmiObject = GetStaticProxy(o);
                    IDeviceProxyInstance dpInstance = hmiObject as IDeviceProxyInstance;
                    if (dpInstance != null)
                    {
                        hmiObject = dpInstance.CreateProxy(o) as IHmiObject;
                    }
                    break;
            }

            return hmiObject;
        }
        internal IHmiObject GetStorageDefaultsDeviceProxy(HmiObject o)
        {
            // Like GetDeviceProxy, but resolved for the storage-defaults device type across all
            // runtimes; Instance proxies skip the basic-condition check and are marked
            // InstanceStorageDefault when they implement IStaticHmiDeviceProxy.
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            IHmiObject hmiObject = null;
            switch (ProxyType)
            {
                case ProxyTypes.Type:
                    // A device proxy type only and no instances is available.
                    // Use static device proxy for all HMI objects.
                    hmiObject = GetStorageDefaultsStaticProxy(o);
                    break;
                case ProxyTypes.Instance:
                    // Device proxy instances are supported.
                    // Each HMI object has its own device proxy object.
                    hmiObject = GetStorageDefaultsStaticProxy(o);
                    IDeviceProxyInstance dpInstance = hmiObject as IDeviceProxyInstance;
                    if (dpInstance != null)
                    {
                        hmiObject = dpInstance.CreateProxy(o) as IHmiObject;
                        IStaticHmiDeviceProxy staticDlcInstanceBase = hmiObject as Siemens.Welrator.Hmi.Utah.Device.IStaticHmiDeviceProxy;
                        if (staticDlcInstanceBase != null)
                        {
                            staticDlcInstanceBase.InstanceType = DeviceProxyInstanceType.InstanceStorageDefault;
                        }
                    }
                    break;
            }
            return hmiObject;
        }
        internal System.Type GetProxyType(HmiObject o)
        {
            // CLR type of the static proxy for the object's subtype and device; null when the
            // manager has no proxies or none is found.
            System.Type result = null;
            switch (ProxyType)
            {
                case ProxyTypes.Type:
                case ProxyTypes.Instance:
                    {
                        IHmiObject hmiObject = GetStaticProxy(o);
                        if (hmiObject != null)
                        {
                            result = hmiObject.GetType();
                        }
                    }
                    break;
            }
            return result;
        }

        public System.Type GetStorageDefaultsProxyType(HmiObject o)
        {
            // CLR type of the storage-defaults static proxy; null for managers without proxies or
            // when none is found.
            System.Type result = null;
            switch (ProxyType)
            {
                case ProxyTypes.Type:
                case ProxyTypes.Instance:
                    {
                        IHmiObject hmiObject = GetStorageDefaultsStaticProxy(o);
                        if (hmiObject != null)
                        {
                            result = hmiObject.GetType();
                        }
                    }
                    break;
            }
            return result;
        }

        #endregion

        #region --Instance Filter--

        public bool MatchesInstanceFilter(IHmiObject device, ICoreObject coreObject)
        {
            // Returns false only for core objects the device's instance filter excludes; objects
            // without a device, and managers without a filter, always match. The excluded id list
            // is built once per HMI type and device and stays cached until a device type change
            // drops it.
            if ((device == null) || (device.Device == null) || !ManagerInfo.HasInstanceFilter)
            {
                return true;
            }

            if (coreObject == null)
                throw new System.ArgumentNullException("coreObject");

            string instanceFilterKey;
            System.Collections.Generic.IList<ObjectId> instanceIds;
            // On a miss, TryGetInstanceFilterCache still returns the key, which is reused here to
            // store the freshly built list.
            if (!TryGetInstanceFilterCache(device, out instanceIds, out instanceFilterKey))
            {
                instanceIds = GetInstanceFilterObjectList(device);
                Context.HmiCacheService.Add(instanceFilterKey, instanceIds);

                // Each time a list is built, HandleDeviceTypeChanged is subscribed so that a
                // device type change removes the cached list.
                EventManager["DeviceTypeChanged"].Targets += new DeviceTypeChangeEventHandler(HandleDeviceTypeChanged);
            }
            if (instanceIds == null)
                return true;

            // The ids in the list are objects that fail the filter, so being in the list means not
            // matching.
            return !instanceIds.Contains(coreObject.Id);
        }

        bool TryGetInstanceFilterCache(IHmiObject hmiObject, out System.Collections.Generic.IList<ObjectId> instanceIds, out string key)
        {
            var deviceCoreObjectId = hmiObject.Device.CoreObject.Id;
            // Key example: HmiType My.Tag and device core id D give My.Tag_D_InstanceFilterCache,
            // so each manager type keeps one list per device.
            key = HmiType.FullName + "_" + deviceCoreObjectId + "_InstanceFilterCache";

            object instanceFilteredObjectIds;
            if (Context.HmiCacheService.TryGetCachedObject(key, out instanceFilteredObjectIds))
            {
                instanceIds = (System.Collections.Generic.IList<ObjectId>)instanceFilteredObjectIds;
                return true;
            }
            instanceIds = null;
            return false;
        }

        #region --Internals--
        protected void ResetInstanceFilterCache(IHmiObject hmiObject)
        {
            // Derived managers call this to make the next MatchesInstanceFilter rebuild the list
            // for the object's device; an object without a device throws.
            if (hmiObject == null)
                throw new System.ArgumentNullException("hmiObject");
            if (hmiObject.Device == null)
                throw new ArgumentException("The specified object does not have a device.");

            string instanceFilterKey;
            System.Collections.Generic.IList<ObjectId> instanceIds;
            if (TryGetInstanceFilterCache(hmiObject, out instanceIds, out instanceFilterKey))
            {
                Context.HmiCacheService.Remove(instanceFilterKey);
            }
        }

        #endregion

        #region --Event Handling--

        void HandleDeviceTypeChanged(object sender, DeviceTypeChangeEventArgs args)
        {
            // Drops the list for the device whose type changed; the next filter check rebuilds it
            // with the new type's filter.
            string instanceFilterKey;
            System.Collections.Generic.IList<ObjectId> instanceIds;
            if (TryGetInstanceFilterCache(args.DeviceHmiObject, out instanceIds, out instanceFilterKey))
            {
                Context.HmiCacheService.Remove(instanceFilterKey);
            }
        }

        private System.Collections.Generic.IList<ObjectId> GetInstanceFilterObjectList(IHmiObject device)
        {
            // For each PE type and condition the proxy service reports for this device, queries
            // the objects on the device's target that do not satisfy the condition and collects
            // their ids; entries with an empty condition are skipped, so they exclude nothing.
            System.Collections.Generic.IList<ObjectId> filteredObjects = new System.Collections.Generic.List<ObjectId>();

            IObjectTypeInfo[] objectTypeInfos = ManagerInfo.GetAdditionalPeObjectTypeInfos();

            foreach (KeyValuePair<string, string> definition in DeviceProxyService.GetInstanceFilterFromProxy(device, HmiType, objectTypeInfos))
            {
                if (!string.IsNullOrEmpty(definition.Value))
                {
                    // The query text is built by concatenation: the dictionary key names the PE
                    // type in FROM, the value is inserted as the condition inside NOT(...), and
                    // the device target id is added as an ObjectId literal.
                    IQueryExpression query = Context.PeCoreContext.CreateQuery(
                        "\r\n                        USING Siemens.Automation.ObjectFrame\r\n                        SELECT OBJECTS FROM " + definition.Key +
                        " WHERE( NOT(" + definition.Value +
                        ") )" +
                        "AND ICoreAttributes.Target = ObjectId('{" + device.Target.Id + "}')");
                    if (query != null)
                    {
                        ICoreObjectCollection instanceFilteredObjects = Context.PeCoreContext.GetCoreObjectCollection(query);
                        foreach (ICoreObject instanceFilteredObject in instanceFilteredObjects)
                        {
                            filteredObjects.Add(instanceFilteredObject.Id);
                        }
                    }
                }
            }

            return filteredObjects;
        }
        #endregion
        #endregion // --Instance Filter--

        #region --Managers and Services Access--

        public IManagerHost ManagerHost { get { return Context.ManagerHost; } }

        /// <summary>
        /// Gets the PROJECT event manager.
        /// </summary>
        /// <value>The event manager.</value>
        public IEventManager EventManager { get { return Context.EventManager; } }

        /// <summary>
        /// Cache key, under the core object's CLR type, for whether that type has the dynamic
        /// attribute set.
        /// </summary>
        internal const string s_SupportsDynamicsCacheKey = "SupportsDynamicsCache";

        protected internal virtual bool SupportsDynamics(IHmiObject hmiObject)
        {
            // Instance-specific core objects are first unwrapped to the simulated object's own
            // core object. The answer is whether the PE object type has an IDynamicAttributes
            // attribute set, cached per CLR type of the core object so all core objects of one CLR
            // type share it; null input gives false.
            bool supportsDynamics = false;
            if (null != hmiObject)
            {
                ICoreObject coreObject = hmiObject.CoreObject;
                if (coreObject is IInstanceSpecificCoreObject)
                    coreObject = ((ISimulatedCoreObject)((IInstanceSpecificCoreObject)coreObject)).CoreObject;
                if (null != coreObject)
                {
                    System.Type coreObjectType = coreObject.GetType();
                    object hasExpandoObject;
                    if (Context.HmiCacheService.TryGetCachedObject(coreObjectType, s_SupportsDynamicsCacheKey, out hasExpandoObject))
                    {
                        return (bool)hasExpandoObject;
                    }
                    IObjectTypeInfo objectType = coreObject.GetObjectType();
                    supportsDynamics = (null != objectType.AttributeSets[typeof(IDynamicAttributes).FullName]);
                    Context.HmiCacheService.Add(coreObjectType, s_SupportsDynamicsCacheKey, supportsDynamics);
                }
            }
            return supportsDynamics;
        }

        /// <summary>
        /// Gets the PROJECT dynamic service.
        /// </summary>
        /// <value>The dynamic service.</value>
        public ICoreDynamicService DynamicService { get { return Context.DynamicService; } }

        public INameService PeNameService { get { return Context.PeNameService; } }

        public IFormatterService FormatterService { get { return Context.FormatterService; } }

        public IDeviceProxyService DeviceProxyService { get { return Context.DeviceProxyService; } }


        #endregion // --Managers and Services Access--

        #endregion // --Behaviour--

        #region IHmiObjectManagerDataAccess Members

        public virtual IHmiObjectEvents GetObjectEvents(HmiObjectHandle handle)
        {
            if (handle == null)
                throw new ArgumentNullException(nameof(handle));

            // A sink registered for the handle's core object wins; otherwise the base
            // business-logic object supplies its own.
            IHmiObjectEvents events;
            if (m_ListenerRegistry != null &&
                null != handle.CoreObject &&
                m_ListenerRegistry.TryGetValue(handle.CoreObject.Id, out events))
            {
                return events;
            }

            return (handle.GetHmiBaseObject() as HmiObject).GetObjectEvents();
        }

        public void RemoveObjectEvents(ObjectId objectId)
        {
            // ObjectId.Null is rejected; removing an id that is not registered does nothing.
            if (ObjectId.Null == objectId)
                throw new ArgumentNullException(nameof(objectId));

            if (null != m_ListenerRegistry)
            {
                m_ListenerRegistry.Remove(objectId);
            }
        }

        public void AddObjectEvents(ObjectId objectId, IHmiObjectEvents events)
        {
            // Replaces any earlier sink for the id; unlike ObjectEventsChanged, this path does not
            // subscribe to core deletion events.
            if (ObjectId.Null == objectId)
                throw new ArgumentNullException(nameof(objectId));

            if (null == m_ListenerRegistry)
            {
                m_ListenerRegistry = new Dictionary<ObjectId, IHmiObjectEvents>();
            }
            m_ListenerRegistry[objectId] = events;
        }

        internal IHmiObjectEvents GetObjectEvents(HmiObject hmiObject, bool existingOnly = false)
        {
            // With existingOnly set only registered sinks are returned and the object is not asked
            // to supply one, so the result may be null.
            IHmiObjectEvents result = null;

            if (m_ListenerRegistry != null)
            {
                m_ListenerRegistry.TryGetValue(hmiObject.CoreObject.Id, out result);
            }
            if (result == null && !existingOnly)
            {
                result = hmiObject.GetObjectEvents();
            }
            return result;
        }

        #endregion

        #region IHmiObjectManagerResources Members

        public virtual ResourceManager ResourceManager
        {
            get
            {
                // Null once HasResources is false; otherwise a resource manager cached per
                // concrete manager type by the helper.
                if (!HasResources)
                {
                    return null;
                }
                return UtahResourceManagerHelper.CachedResourceManager(GetType());
            }
        }

        public virtual string LocalizedNameToInternalName(string localizedName)
        {
            // The base treats localized and internal names as the same string.
            return localizedName;
        }

        #endregion

        #region IHmiObjectManagerResourceIds members

        public virtual Icon GetIcon(string name)
        {
            return null;
        }

        public virtual System.Drawing.Icon GetInstanceIcon()
        {
            // The icon comes from the context's node pool info for HmiType; without a pool entry
            // the result is null.
            var info = ((INodePoolInfoContainer)Context).GetNodePoolInfo(HmiType);
            if (info == null)
                return null;
            return info.HmiTypeIcon;
        }

        public virtual string HmiTypeName
        {
            get
            {
                var info = ((INodePoolInfoContainer)Context).GetNodePoolInfo(HmiType);
                if (info == null)
                    return null;
                return info.HmiTypeName;
            }
        }

        public virtual string HmiTypeNamePlural
        {
            get
            {
                // Looks up DefaultNames_For_ plus the type's short name, e.g. DefaultNames_For_Tag
                // for a type named Tag, and falls back to the singular type name.
                string str = GetString("DefaultNames");

                if (str == null)
                    str = HmiTypeName;

                return str;
            }
        }

        public virtual string GetString(string name)
        {
            if (null == name)
                throw new ArgumentNullException(nameof(name));

            // Resource names are the given name, _For_ and the HMI type's short name. A missing
            // manifest is logged and clears HasResources, so later calls return null without
            // touching the resource manager; a missing entry simply gives null.
            StringBuilder sb = new StringBuilder(name);
            sb.Append("_For_");
            sb.Append(HmiType.Name);

            string result = null;

            System.Resources.ResourceManager rm = ResourceManager;
            if (rm != null)
            {
                try
                {
                    result = rm.GetString(sb.ToString());
                }
                catch (System.Resources.MissingManifestResourceException e)
                {
                    ErrorLogFile.AddMessageToLogFile(this, e, "GetString");
                    HasResources = false; // Manifest missing, avoid error handling.
                }
            }

            return result;
        }

        public virtual string GetUndefinedString(string propertyName = null)
        {
            // Find specific UndefinedText
            StringBuilder sb = new StringBuilder("UndefinedText_For_");
            // Example: propertyName Color on type Tag looks up UndefinedText_For_Color_Of_Tag, and
            // no property gives UndefinedText_For_Tag; no fallback from the specific key to the
            // general one is tried.
            if (!string.IsNullOrEmpty(propertyName))
            {
                sb.Append(propertyName);
                sb.Append("_Of_");
            }

            sb.Append(HmiType.Name);

            string result = null;

            System.Resources.ResourceManager rm = ResourceManager;
            if (rm != null)
            {
                try
                {
                    result = rm.GetString(sb.ToString());
                }
                catch (System.Resources.MissingManifestResourceException e)
                {
                    ErrorLogFile.AddMessageToLogFile(this, e, "GetUndefinedString");
                    HasResources = false; // Manifest missing, avoid error handling.
                }
            }

            return result;
        }

        public PropertyDescriptorLocalizer GetPropertyLocalizer(Type objectType)
        {
            if (objectType == null)
                throw new ArgumentNullException(nameof(objectType));

            IHmiCacheService cache = Context.HmiCacheService;
            // Localizers are shared through the context cache under the localizer type, keyed by
            // objectType.ToString().
            PropertyDescriptorLocalizer localizer = cache.GetCachedObject(typeof(PropertyDescriptorLocalizer), objectType.ToString()) as PropertyDescriptorLocalizer;

            if (localizer == null)
            {
                localizer = new PropertyDescriptorLocalizer(objectType, null);
                cache.Add(typeof(PropertyDescriptorLocalizer), objectType.ToString(), localizer);
            }

            return localizer;
        }

        public string GetDefaultName(string hmiTypeName, string subTypeName)
        {
            // Reads the node pool default name for the given type and subtype names; an empty
            // default falls back to this manager's HMI type name, even when hmiTypeName names
            // another type.
            var info = ((INodePoolInfoContainer)Context).GetNodePoolInfo(hmiTypeName, subTypeName);
            var defaultName = info.DefaultName;
            if (string.IsNullOrEmpty(defaultName))
            {
                defaultName = HmiType.Name;
            }
            return defaultName;
        }

        public virtual string GetDefaultName(IHmiObject o, string subType = null)
        {
            string result = null;

            // With no object the default comes from the node pool info for the subtype string
            // alone, otherwise from the object's own pool info; an empty default falls back to the
            // HMI type's short name.
            if (null == o)
            {
                result = ((INodePoolInfoContainer)Context).GetNodePoolInfo(subType).DefaultName;
            }
            else
            {
                result = ((INodePoolInfoContainer)Context).GetNodePoolInfo(o).DefaultName;
            }

            if (string.IsNullOrEmpty(result))
            {
                result = HmiType.Name;
            }

            return result;
        }

        protected virtual bool QueryResourcesForDefaultName()
        {
            // The base ties resource lookup for default names to whether names are unique.
            return HasUniqueNames;
        }

        #endregion


        #region ---API for HmiObjects---

        public virtual void ObjectRenamed(HmiObject o, ObjectRenamedEventArgsCreator creator, bool sendManagerEvents)
        {
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            // Prototypes never raise rename events. Otherwise the event goes out only when
            // requested, with a creator, while events are not suspended and while at least one
            // Renamed listener exists.
            if (o.IsPrototype)
                return;

            if (sendManagerEvents)
            {
                if (creator != null
                    && 0 == suspendEventsCounter
                    && "\0\0\0" != o.Name // Ignore renameds before return value of GetDictionaryValueName is valid.
                    && m_Events.HasListeners(HmiObjectManagerEvents.EventCategory.Renamed))
                {
                    m_Events.Invoke(HmiObjectManagerEvents.EventCategory.Renamed, this, creator.EventArgs);
                }
            }
        }

        public virtual void ObjectChanged(AffectedCategories affectedCategory, HmiObject o, ObjectChangedEventArgsCreator creator, bool sendManagerEvents)
        {
            if (null == creator)
                throw new ArgumentNullException(nameof(creator));
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            // Don't send events for the prototype. 
            // There is an unconditional call of this function from the basic startup behaviour.
            if (!("Deleted" == creator.PropertyName) && o.IsPrototype)
                return;

            if (sendManagerEvents)
            {
                if (creator != null
                    && 0 == suspendEventsCounter
                    && AffectedCategories.Es2Rt == (affectedCategory & AffectedCategories.Es2Rt)
                    && m_Events.HasListeners(HmiObjectManagerEvents.EventCategory.Changed))
                {
                    m_Events.Invoke(HmiObjectManagerEvents.EventCategory.Changed, this, creator.EventArgs);
                }
            }
        }

        public virtual void ObjectModified(HmiObject o, ObjectChangedEventArgsCreator creator, bool sendManagerEvents)
        {
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            // Don't send events for the prototype. 
            // There is an unconditional call of this function from the basic startup behaviour.
            if (o.IsPrototype)
                return;

            if (sendManagerEvents)
            {
                if (creator != null
                    && 0 == suspendEventsCounter
                    && m_Events.HasListeners(HmiObjectManagerEvents.EventCategory.Modified))
                {
                    m_Events.Invoke(HmiObjectManagerEvents.EventCategory.Modified, this, creator.EventArgs);
                }
            }
        }

        public virtual void ObjectDeleted(HmiObject o, HmiObjectEventArgsCreator creator, bool sendManagerEvents)
        {
            // Deleted events skip the prototype and null checks the other notifications make; the
            // same suspend and listener gating applies.
            if (sendManagerEvents)
            {
                if (creator != null
                    && 0 == suspendEventsCounter
                    && m_Events.HasListeners(HmiObjectManagerEvents.EventCategory.Deleted))
                {
                    m_Events.Invoke(HmiObjectManagerEvents.EventCategory.Deleted, this, creator.EventArgs);
                }
            }
        }

        public virtual void ObjectEventsChanged(HmiObject o, ObjectEvents events)
        {
            // Keeps m_ListenerRegistry in step with each object's event sink: a non-null sink is
            // stored under the core id, a null one removes the entry; instance-specific core
            // objects are never registered.
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            if (o.CoreObject is IInstanceSpecificCoreObject)
                return;

            if (null != events)
            {
                if (m_ListenerRegistry == null)
                {
                    m_ListenerRegistry = new Dictionary<ObjectId, IHmiObjectEvents>();
                }
                // The deletion handlers are attached only when the registry goes from empty to its
                // first entry, once for the creation type and once per additional PE type;
                // RemoveObjectFromRegistry detaches them when the registry empties again.
                if (0 == m_ListenerRegistry.Count)
                {
                    var pe = ManagerInfo.PeCreationObjectTypeInfo;

                    if (null != pe)
                    {
                        var peManager = Context.PeCoreContext.GetObjectManagerEvents(pe);
                        if (peManager != null)
                        {
                            peManager.ObjectDeletedEvent += HandleCoreObjectDeleted;
                        }
                    }

                    IObjectTypeInfo[] peTypes = ManagerInfo.GetAdditionalPeObjectTypeInfos();
                    if (null != peTypes)
                    {
                        for (int i = 0; i < peTypes.Length; ++i)
                        {
                            var peManager = Context.PeCoreContext.GetObjectManagerEvents(peTypes[i]);
                            if (peManager != null)
                            {
                                peManager.ObjectDeletedEvent += HandleCoreObjectDeleted;
                            }
                        }
                    }
                }

                // Overwrites any earlier sink for the same core object.
                m_ListenerRegistry[o.CoreObject.Id] = events;
            }
            else
            {
                if (null != m_ListenerRegistry)
                {
                    RemoveObjectFromRegistry(o.CoreObject);
                }
            }
        }

        protected virtual void RemoveObjectFromRegistry(ICoreObject o)
        {
            // Removes the entry and, when that leaves the registry empty, detaches
            // HandleCoreObjectDeleted from the creation type and every additional PE type; a null
            // core object throws only when a registry exists.
            if (null != m_ListenerRegistry)
            {
                if (null == o)
                    throw new ArgumentNullException(nameof(o));

                m_ListenerRegistry.Remove(o.Id);
                if (0 == m_ListenerRegistry.Count)
                {
                    var pe = ManagerInfo.PeCreationObjectTypeInfo;

                    if (null != pe)
                    {
                        var peManager = Context.PeCoreContext.GetObjectManagerEvents(pe);
                        if (peManager != null)
                        {
                            peManager.ObjectDeletedEvent -= HandleCoreObjectDeleted;
                        }
                    }

                    IObjectTypeInfo[] peTypes = ManagerInfo.GetAdditionalPeObjectTypeInfos();
                    if (null != peTypes)
                    {
                        for (int i = 0; i < peTypes.Length; ++i)
                        {
                            var peManager = Context.PeCoreContext.GetObjectManagerEvents(peTypes[i]);
                            if (null != peManager)
                            {
                                peManager.ObjectDeletedEvent -= HandleCoreObjectDeleted;
                            }
                        }
                    }
                }
            }
        }

        #region --helpers to work with references--
        protected virtual bool HasInstanceReferenceInfos(IHmiObject o)
        {
            // The base shares reference infos per subtype; returning true makes GetReferenceInfos
            // build them for each object.
            return false;
        }

        protected virtual bool HasInstancePropertyTableReferenceInfos(IHmiObject o)
        {
            // The base builds property-table reference infos per object; returning false caches
            // them per subtype instead.
            return true;
        }

        internal List<IReferenceInfo> GetReferenceInfos(IHmiObject o)
        {
            // Combines field reference infos, per object or cached per SubType, with
            // property-table infos for IPropertyTableEx objects. Per-object table infos are added
            // through AddPropertyTableExInfos, where existing field infos win on a name clash;
            // shared ones are cached per SubType and merged, where the table entry wins.
            List<IReferenceInfo> baseReferenceInfos = null;
            if (o != null)
            {
                if (HasInstanceReferenceInfos(o))
                {
                    baseReferenceInfos = CreateReferenceInfos(o);
                }
                else
                {
                    System.Type key = null;
                    if (o != null)
                        key = o.SubType;

                    // The Hashtable is created on first use, so the first call for any subtype
                    // always builds a fresh list.
                    if (referenceInfos == null)
                        referenceInfos = new System.Collections.Hashtable();
                    else
                        baseReferenceInfos = referenceInfos[key] as List<IReferenceInfo>;

                    if (baseReferenceInfos == null)
                    {
                        baseReferenceInfos = CreateReferenceInfos(o);
                        referenceInfos[key] = baseReferenceInfos;
                    }
                }

                if (o is IPropertyTableEx)
                {
                    if (HasInstancePropertyTableReferenceInfos(o))
                    {
                        // The shared cached list is copied before extending, so the per-subtype
                        // cache never receives an object's property-table entries.
                        if (null != baseReferenceInfos && !HasInstanceReferenceInfos(o))
                        {
                            baseReferenceInfos = new System.Collections.Generic.List<IReferenceInfo>(baseReferenceInfos);
                        }
                        baseReferenceInfos = AddPropertyTableExInfos(o as IPropertyTableEx, baseReferenceInfos);
                    }
                    else
                    {
                        System.Type key = null;
                        if (o != null)
                            key = o.SubType;

                        System.Collections.Generic.List<IReferenceInfo> propertyTableReferenceInfos = null;

                        if (this.propertyTableReferenceInfos == null)
                            this.propertyTableReferenceInfos = new System.Collections.Hashtable();
                        else
                            propertyTableReferenceInfos = this.propertyTableReferenceInfos[key] as System.Collections.Generic.List<IReferenceInfo>;

                        if (propertyTableReferenceInfos == null)
                        {
                            propertyTableReferenceInfos = AddPropertyTableExInfos(o as IPropertyTableEx, new System.Collections.Generic.List<IReferenceInfo>());
                            this.propertyTableReferenceInfos[key] = propertyTableReferenceInfos;
                        }

                        // These property-table infos are shared by the whole subtype and come from
                        // the first object of that subtype that reached this branch.
                        baseReferenceInfos = MergeReferenceInfos(baseReferenceInfos, propertyTableReferenceInfos);
                    }
                }
            }

            return baseReferenceInfos;
        }

        private List<IReferenceInfo> MergeReferenceInfos(
            System.Collections.Generic.List<IReferenceInfo> fieldInfos, System.Collections.Generic.List<IReferenceInfo> propertyTableInfos)
        {

            // Empty lists count as missing, and when only one list remains it is returned as is.
            // With both, the result is a name-sorted copy of the property-table infos into which
            // each field info with a new name is inserted in place. Example: table [B, A], fields
            // [A, C] gives [A (table), B, C].
            if (fieldInfos != null && fieldInfos.Count == 0)
            {
                fieldInfos = null;
            }
            if (propertyTableInfos != null && propertyTableInfos.Count == 0)
            {
                propertyTableInfos = null;
            }

            if ((fieldInfos == null) ^ (propertyTableInfos == null))
            {
                if (fieldInfos == null)
                {
                    return propertyTableInfos;
                }
                return fieldInfos;
            }

            if ((fieldInfos == null) && (propertyTableInfos == null))
            {
                return null;
            }

            List<IReferenceInfo> result = null;

            if (fieldInfos != null)
            {
                result = new System.Collections.Generic.List<IReferenceInfo>(propertyTableInfos);
                System.Collections.Generic.IComparer<IReferenceInfo> nameComparer = new ReferenceNameComparer();
                result.Sort(nameComparer);
                for (int i = 0; i < fieldInfos.Count; ++i)
                {
                    IReferenceInfo entry = fieldInfos[i];

                    if (entry != null)
                    {
                        // BinarySearch returns the bitwise complement of the insertion point for a
                        // missing name, so inserting at ~listIndex keeps the list sorted for the
                        // next search.
                        int listIndex = result.BinarySearch(entry, nameComparer);
                        if (0 > listIndex)
                        {
                            result.Insert(~listIndex, entry);
                        }
                    }
                }
            }
            return result;
        }

        private class ReferenceNameComparer : IComparer<IReferenceInfo>
        {
            internal ReferenceNameComparer()
            { }

            #region IComparer<IReferenceInfo> Members

            /// <summary>
            /// Orders by Name with string.Compare's culture-sensitive default rules; null entries
            /// sort before all others.
            /// </summary>
            public int Compare(IReferenceInfo x, IReferenceInfo y)
            {
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return -1;
                else if (y == null)
                    return 1;
                return string.Compare(x.Name, y.Name);
            }

            #endregion IComparer<IReferenceInfo> Members
        }


        internal System.Collections.IList GetInitialPropertyInfos(IHmiObject o)
        {
            // Lists writable public and non-public instance properties of the concrete
            // business-logic type, except those declared by HmiObject itself, then lets the
            // derived hook change the list. The result is cached per CLR type, so the hook runs
            // once per type and its changes are shared by all objects of it.
            if (o == null)
                throw new ArgumentNullException(nameof(o));

            System.Type key = o.BaseHmiObject.GetType();
            System.Collections.IList initialPropertyInfos = null;
            if (this.initialPropertyInfos != null)
                initialPropertyInfos = this.initialPropertyInfos[key] as System.Collections.IList;

            if (initialPropertyInfos == null)
            {
                initialPropertyInfos = new System.Collections.Generic.List<System.Reflection.PropertyInfo>();
                System.Reflection.PropertyInfo[] pis = key.GetProperties(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                foreach (System.Reflection.PropertyInfo pi in pis)
                {
                    // DeclaringType is the class that declares the property, so HmiObject's own
                    // properties are left out while ones redeclared or overridden in a subclass
                    // stay.
                    if (pi.CanWrite && !(pi.DeclaringType == typeof(HmiObject)))
                    {
                        initialPropertyInfos.Add(pi);
                    }
                }

                if (this.initialPropertyInfos == null)
                    this.initialPropertyInfos = new System.Collections.Hashtable();
                DoGetInitialPropertyInfos(o, initialPropertyInfos);
                this.initialPropertyInfos.Add(key, initialPropertyInfos);
            }

            return initialPropertyInfos;
        }

        protected virtual void DoGetInitialPropertyInfos(IHmiObject o, System.Collections.IList initialPropertyInfos)
        {
        }
        #endregion


        /// <summary>
        /// Gets the flag if the underlying project uses names that are unique for all objects of one HmiType.
        /// </summary>
        /// <value><c>true</c> if the name attribute is managed by the name service; otherwise, <c>false</c>.</value>
        public virtual bool HasUniqueNames
        {
            get
            {
                // Recomputed on every read: true when the meta model has the Name attribute of
                // ICoreAttributes and the name service manages it for this manager's PE object
                // type.
                IAttributeSetInfo attributeSetInfo = Context.PeCoreContext.Meta.GetAttributeSet("Siemens.Automation.ObjectFrame.ICoreAttributes");

                IAttributeInfo nameAttributeInfo = null;
                if (attributeSetInfo != null)
                {
                    nameAttributeInfo = attributeSetInfo.Attributes[("Name")];
                }

                return (null != nameAttributeInfo) && Context.PeNameService.IsAttributeManaged(nameAttributeInfo, ManagerInfo.PeObjectTypeInfo);
            }
        }

        /// <summary>
        /// A manager counts as a container when its PE object type defines a cluster.
        /// </summary>
        public bool IsContainer { get { return ManagerInfo.PeObjectTypeInfo.DefinesCluster; } }

        /// <summary>
        /// Starts true in the constructor; the resource getters clear it after a missing manifest.
        /// </summary>
        public bool HasResources { get; set; }

        #endregion

        #region IHmiObjectManagerOnlyResources Members

        public bool IsPropertyAlwaysValid(IHmiObject hmiObject, string propertyName, ValidationScenario reason)
        {
            bool retValue = false;
            // A caller that already ran the check passes CheckAlreadyDone and gets false at once.
            // Otherwise AlwaysValid properties are valid in every scenario, IntenalValueValid ones
            // only when ObjectInternalValue is in reason, and unlisted properties are not always
            // valid.
            if ((reason & ValidationScenario.CheckAlreadyDone) == 0)
            {
                if (hmiObject == null)
                {
                    throw new ArgumentNullException(nameof(hmiObject));
                }
                System.Collections.IDictionary validPropertyList = GetValidPropertyList(hmiObject);
                if (validPropertyList != null && validPropertyList.Contains(propertyName))
                {
                    object validValue = validPropertyList[propertyName];
                    if (validValue != null && validValue is ValidationState)
                    {
                        switch ((ValidationState)validValue)
                        {
                            case ValidationState.AlwaysValid:
                                retValue = true;
                                break;
                            case ValidationState.IntenalValueValid:
                                if ((reason & ValidationScenario.ObjectInternalValue) != 0)
                                {
                                    retValue = true;
                                }
                                break;
                            default:
                                reason |= ValidationScenario.CheckAlreadyDone;
                                break;
                        }
                    }
                }
            }
            return retValue;
        }
        protected virtual System.Collections.IDictionary GetValidPropertyList(IHmiObject hmiObject)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException(nameof(hmiObject));
            }

            // Builds and caches per subtype in this manager the properties that need no
            // validation: the fixed list as AlwaysValid, the four name properties as
            // IntenalValueValid, then whatever the object adds. Textual references share one
            // entry, and the first object of a subtype decides what DoAddValidProperties adds for
            // all later ones.
            System.Type subType = GetHmiObjectType(hmiObject);

            System.Collections.IDictionary result = hmiTypeListAlwaysValid[subType] as System.Collections.IDictionary;

            if (result != null)
            {
                return result;
            }

            result = new System.Collections.Specialized.HybridDictionary();
            foreach (string propertyname in s_PropertiesThatAreAlwaysValid)
            {
                result[propertyname] = ValidationState.AlwaysValid;
            }

            result["FullName"] = ValidationState.IntenalValueValid;
            result["Name"] = ValidationState.IntenalValueValid;
            result["TechnologicalName"] = ValidationState.IntenalValueValid;
            result["UserFriendlyName"] = ValidationState.IntenalValueValid;

            HmiObject o = hmiObject as HmiObject;
            if (o != null)
            {
                o.DoAddValidProperties(result);
            }
            hmiTypeListAlwaysValid[subType] = result;
            return result;
        }

        /// <summary>
        /// Base properties that need no validation for any object.
        /// </summary>
        private static readonly string[] s_PropertiesThatAreAlwaysValid = new string[] {
            "BackReferences", "BackRefs", "ChildContainer"
            , "Container", "Context", "CreationTime", "CreatorId"
            , "Device", "DeviceHandle", "ForwardReferences", "GeneratorAssemblies"
            , "Handle", "HmiType", "InstanceProxy"
            , "IsConstant", "IsCreating", "IsDeleted", "IsInternal", "IsLocked", "IsModified", "IsPrototype", "IsReadOnly", "IsUndeletable", "ModifiedTime", "Manager", "ManagerHost", "Parent", "PeSubType", "Properties", "Proxy"
            , "SubType", "Target"};

        private System.Type GetHmiObjectType(IHmiObject hmiObject)
        {
            // Objects whose core object is a textual reference are grouped under
            // HmiTextualReference whatever their subtype.
            if ((null != hmiObject.CoreObject) &&
                (hmiObject.CoreObject.IsTRef))
            {
                return typeof(HmiTextualReference);
            }

            return hmiObject.SubType;
        }

        /// <summary>
        /// Per-manager cache for GetValidPropertyList keyed by CLR subtype.
        /// </summary>
        private System.Collections.IDictionary hmiTypeListAlwaysValid = new HybridDictionary();

        #endregion

        #region ---ISuspendEventsService Members---

        public ISuspendEventsService SuspendEventsService
        {
            get
            {
                return Context.SuspendEventsService;
            }
        }

        #endregion

        #region ---IConfiguration Members---

        public IConfiguration ConfigurationService
        {
            get
            {
                return Context.ConfigurationService;
            }
        }

        #endregion

        #region ---IProjectService Members---

        public ICommonObjectIdService CommonObjectIdService
        {
            get
            {
                return Context.CommonObjectIdService;
            }
        }

        #endregion

        #region IHmiBusinessLogicObjectManager Members

        public IHmiBusinessLogicObject CreateBusinessLogicObject(ICoreObject data, IHmiObject device)
        {
            // Wraps a core object into its HmiObject. A core object already in creation is
            // returned as is, without loading it again. Otherwise PreCreateBusinessLogic may
            // return a ready object or replace data and device; when it returns none,
            // CreateBusinessLogic builds one, set up while listed in ObjectsInCreation. Every
            // object produced here gets ObjectLoaded(false); null data gives null.
            HmiObject result = null;
            if (null != data)
            {
                if (!ObjectsInCreation.TryGetValue(data, out result))
                {
                    if (creatingPrototype)
                    {
                        // During prototype creation, core objects still being created are
                        // registered with the factory as prototype business logic before setup.
                        if (data.IsCreating)
                        {
                            HmiObjectFactory.RegisterPrototypeBL(data.Id);
                        }
                    }
                    result = PreCreateBusinessLogic(ref data, ref device);
                    if (result == null)
                    {
                        result = CreateBusinessLogic(data, device);
                        if (null != result)
                        {
                            // The map key is the core object after PreCreateBusinessLogic may have
                            // replaced it.
                            ObjectsInCreation.Add(data, result);
                            result.SetupBusinessLogic(data, this, device, creatingPrototype);
                            ObjectsInCreation.Remove(data);
                        }
                    }
                    if (null != result)
                    {
                        result.ObjectLoaded(false);
                    }
                }
            }
            return result;
        }

        public Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject CreateEmptyBusinessLogicObject()
        {
            HmiObject result = null;

            // The base CreateEmptyBusinessLogic returns null, so the base manager gives null here
            // unless a derived class overrides it.
            result = CreateEmptyBusinessLogic();
            if (null != result)
            {
                result.SetupEmptyBusinessLogic(this);
            }
            return result;
        }

        /// <summary>
        /// Each derived manager supplies the concrete HmiObject for a core object; returning null
        /// makes CreateBusinessLogicObject return null.
        /// </summary>
        protected abstract HmiObject CreateBusinessLogic(ICoreObject data, IHmiObject device);

        #region TRef support

        public IHmiBusinessLogicObject CreateTRefBusinessLogicObject(
            ICoreObject data, IHmiObject device)
        {
            // Textual references go through the same pre-create, create, setup and load steps, but
            // without the in-creation map and always as non-prototypes.
            HmiObject o = PreCreateBusinessLogic(ref data, ref device);

            if (o == null)
            {
                o = DoCreateTRefBusinessLogicObject(data, device);

                if (null != o)
                {
                    o.SetupBusinessLogic(data, this, device, false);
                }
            }

            if (null != o)
            {
                o.ObjectLoaded(false);
            }

            return o;
        }

        protected virtual HmiObject DoCreateTRefBusinessLogicObject(
            ICoreObject data, IHmiObject device)
        {
            HmiObject o = null;

            // Delegates to the manager registered for textual references; the object it returns
            // has passed that manager's CreateBusinessLogicObject, and
            // CreateTRefBusinessLogicObject then sets it up with this manager and loads it.
            var mgr = ManagerHost[TypeResolver.HmiTextualReference] as IHmiBusinessLogicObjectManager;

            if (null != mgr)
            {
                o = mgr.CreateBusinessLogicObject(
                    data, device) as HmiObject;
            }
            return o;
        }

        #endregion

        #region API for Derived classes

        protected virtual ICoreObject DoGetHmiPrototypeParent(ICoreObject coreParent, IHmiObject hmiDevice, string subType)
        {
            // Prototypes live under a prototype holder linked to the core parent: a live first
            // holder is reused, otherwise a new transient holder is created under the parent. A
            // null parent gives null.
            if (null == coreParent)
            {//No prototypes on folders
                return null;
            }

            ICoreObject coreObject = null;
            if (null != coreParent)
            {
                using (ICoreObjectCollection prototypeHolders = GetPrototypeHolder(coreParent))
                {
                    if (prototypeHolders == null || ((ICollection)prototypeHolders).Count == 0 || prototypeHolders[0].IsDeleted)
                    {
                        CreateParams createParams = new CreateParams();
                        createParams.Transient = true;
                        IObjectTypeInfo coreObjectType = Context.PeCoreContext.Meta.GetObjectType(PrototypeHolder.FullName);

                        coreObject = Context.PeCoreContext.CreateInstance(coreObjectType, coreParent, createParams);
                    }
                    else
                    {
                        int idx = 0;
                        while (prototypeHolders[idx].IsDeleted)
                        {
                            ++idx;
                        }
                        coreObject = prototypeHolders[idx];
                    }
                }
            }
            return coreObject;
        }

        private ICoreObjectCollection GetPrototypeHolder(ICoreObject coreParent)
        {
            // Linked holders are fetched with the CompileName and ConfiguredObjects flags; the
            // caller disposes the collection.
            return coreParent.GetLinkedObjects(PrototypeHolderContainer.PrototypeHolder,
                GetLinkedObjectsFlags.CompileName | GetLinkedObjectsFlags.ConfiguredObjects);
        }


        public virtual ICoreObject CreateCorePrototype(string subType, ICoreObject target,
            System.Collections.Generic.IDictionary<string, object> customInitializer, IObjectTypeInfo type, ICoreObject parent)
        {
            // The parent is the device's core object, or the settings object from the settings
            // service when the target has no HMI device. For managers with proxies, defaults come
            // from the device or, failing that, from the parent's HMI object.
            IHmiObject hmiDevice = HmiObjectConstants.GetHmiDeviceFromTarget(target);
            ICoreObject coreParent = hmiDevice == null ? null : hmiDevice.CoreObject;

            if (null == coreParent)
            {
                coreParent = (Context.LoadDlc(typeof(Siemens.Welrator.Hmi.Utah.Common.Base.HmiSettingsService).FullName) as IHmiSettingsService).SettingsObject;
            }

            System.Collections.Generic.IDictionary<string, object> defaults = null;

            var subtype = ResolveSubtypeString(subType);

            if (subtype == null)
                subtype = HmiType;

            if (ProxyType != ProxyTypes.None)
            {//Insert properties from device object
                if(hmiDevice != null)
                {
                    defaults = GetDeviceDefaults(hmiDevice, subtype);
                }
                else
                {
                    var p = Context.GetHmiBaseObject<IHmiObject>(parent);

                    if(p != null)
                        defaults = GetDeviceDefaults(p, subtype);
                }
            }
            if (null == defaults)
            {
                defaults = new System.Collections.Generic.Dictionary<string, object>();
            }

            string defaultName = GetDefaultName(HmiType.FullName, subType);
            if (defaultName == null)
            {
                defaultName = "hmiObject";
            }
            // The prototype's name is the default name plus _1, e.g. Tag becomes Tag_1.
            defaultName += "_1";

            // The prototype goes under a prototype holder of the chosen core parent, which is also
            // what IsPrototype tests for.
            ICoreObject coreInt = DoGetHmiPrototypeParent(coreParent, hmiDevice, subType);
            CreateHmiObjectParameterObject param = new CreateHmiObjectParameterObject(defaultName, subType, defaults, false);

            ICreateParams cp = DoConvertToCreateParamsForPrototype(Context.GetHandle(coreInt), param);
            // The flag is set only around the core call so that business logic created inside it
            // is marked as prototype; the finally block clears it even when creation throws.
            creatingPrototype = true;
            ICoreObject coreObject = null;
            try
            {
                coreObject = Context.PeCoreContext.CreatePrototype(type, coreInt, cp);
            }
            finally
            {
                creatingPrototype = false;
            }

            coreObject.GetAttributeSet(typeof(ICoreAttributes), false);

            return coreObject;
        }

        public virtual string GetPrototypeKey(string proposal, IObjectTypeInfo type, string subType,
            IHmiObject refObject, ICoreObject parent,
            System.Collections.Generic.IDictionary<string, object> customInitializer)
        {
            // The base keeps the proposed key unchanged.
            return proposal;
        }

        /// <summary>
        /// Gets a default value from the device proxy. 
        /// Doesn't make sense for ProxyTypes.None at all
        /// Returns false for ProxyTypes.Type as those proxy types do currently not have properties.
        /// </summary>
        /// <param name="device">The Hmi device used to get the default value from.
        /// May hold technical information that needs to be considered when the value is resolved.</param>
        /// <param name="subType">The subType of the object used to filter the default value.</param>
        /// <param name="propertyName">The name of the property to get the value for</param>
        /// <param name="value">The requested default</param>
        /// <returns>True, if the dictionary contained a default value for the given property.</returns>
        public bool GetDeviceDefaultValue<T>(IHmiObject device, System.Type subType, string propertyName, out T value)
        {
            // Reads one default from the device defaults dictionary for the subtype, HmiType when
            // null. A missing entry gives false, while an entry whose value is not a T throws
            // InvalidCastException from the cast.
            value = default(T);

            if (device == null)
                throw new ArgumentNullException(nameof(device));

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Cannot get a default value for a property without propertyName; the propertyName is null or empty!");
            }
            if (subType == null)
                subType = HmiType;

            System.Collections.Generic.IDictionary<string, object> defaults = GetDeviceDefaults(device, subType);
            object result;
            if (defaults != null)
            {
                if (defaults.TryGetValue(propertyName, out result))
                {
                    value = (T)result;
                    return true;
                }
            }
            return false;
        }

        #region --DeviceDefaults--

        public System.Collections.IDictionary GetStorageDefaults(System.Type hmiType)
        {
            // Storage defaults ignore any device and use the proxy service's storage-defaults
            // device type for all runtimes; the Ex variant reads the extended dictionary.
            return GetStorageDefaults(hmiType, false);
        }
        public System.Collections.IDictionary GetStorageDefaultsEx(System.Type hmiType)
        {
            return GetStorageDefaults(hmiType, true);
        }
        public System.Collections.Generic.IDictionary<string, object> GetDeviceDefaults(IHmiObject hmiObject, System.Type subType)
        {
            // Ex variants require hmiObject to implement IDeviceType and read its device type and
            // runtime directly, bypassing DoGetRuntimeTypeForDeviceDefaults.
            return GetDeviceDefaults(hmiObject, subType, false);
        }
        protected virtual void DoGetRuntimeTypeForDeviceDefaults(IHmiObject hmiObject, System.Type subType, out System.Type deviceType, out HmiApplicationRtId runtime)
        {
            // Hook choosing the device type and runtime for non-extended defaults; the base takes
            // them from the object, and a null device type makes GetDeviceDefaults return null.
            if (hmiObject == null)
            {
                throw new ArgumentNullException(nameof(hmiObject));
            }
            deviceType = hmiObject.GetDeviceType();
            runtime = hmiObject.GetRuntime();
        }

        public System.Collections.Generic.IDictionary<string, object> GetDeviceDefaultsEx(IHmiObject device, System.Type subType)
        {
            return GetDeviceDefaults(device, subType, true);
        }

        /// <summary>
        /// Hook called once when a defaults dictionary is first built for a type, device/runtime
        /// and variant; the entries it writes are cached with that dictionary.
        /// </summary>
        protected virtual void DoGetDeviceDefaults(IHmiObject device, System.Type subType, System.Collections.Generic.IDictionary<string, object> defaultValuesCache)
        {

        }
        #endregion

        #region --Cached PropertyDescriptorCollection--
        /// <summary>
        /// Gets the cached device dependent properties for given combination of parameters. First call will call TypeDescriptor.GetProperties.
        /// </summary>
        /// <param name="deviceType">The device type will be the most important criteria.</param>
        /// <param name="attributes">Used for GetProperties. Better only use when you must use them..!</param>
        /// <param name="additionalKey">If, for example you need different lists for different contexts then set thisparameter</param>
        public System.ComponentModel.PropertyDescriptorCollection GetCachedPropertyDescriptorCollection(System.Type deviceType, System.Attribute[] attributes, string additionalKey)
        {
            string key = BuildKeyForCachedPropertyDescriptorCollection(deviceType, attributes, additionalKey);
            // Hashtable indexing gives null for a missing key, so an unstored combination returns
            // null.
            return (System.ComponentModel.PropertyDescriptorCollection)cachedPropertyDescriptorCollection[key];
        }

        /// <summary>
        /// Sets the cached device dependent properties for given combination of parameters. Doesn't overwrite existing values!Delete them if you want to set.
        /// </summary>
        /// <param name="newPropertyDescriptorCollection"></param>
        /// <param name="deviceType"></param>
        /// <param name="attributes"></param>
        /// <param name="additionalKey"></param>
        public void SetCachedPropertyDescriptorCollection(PropertyDescriptorCollection newPropertyDescriptorCollection, System.Type deviceType, System.Attribute[] attributes, string additionalKey)
        {
            string key = BuildKeyForCachedPropertyDescriptorCollection(deviceType, attributes, additionalKey);
                // Never overwrites: the first collection stored for a key stays, and an empty key
                // stores nothing.
                if (!string.IsNullOrEmpty(key) && !cachedPropertyDescriptorCollection.Contains(key))
                {
                    cachedPropertyDescriptorCollection[key] = newPropertyDescriptorCollection;
                }
        }

        private string BuildKeyForCachedPropertyDescriptorCollection(System.Type deviceType, System.Attribute[] attributes, string additionalKey)
        {
            // A null device type gives the shared key AnyDevice whatever else is passed, and an
            // empty additionalKey gives the empty key. Otherwise the key is the device type's hash
            // code, then _ and each attribute's type name or a single _ when there are none, then
            // _ and additionalKey, e.g. hash 42 with no attributes and DeviceIndependent gives
            // 42__DeviceIndependent.
            if (null == deviceType)
            {
                return "AnyDevice";
            }

            if (string.IsNullOrEmpty(additionalKey))
            {
                return String.Empty;
            }

            StringBuilder sb;
            int hashCode = deviceType.GetHashCode();
            sb = new StringBuilder(hashCode.ToString());
            if (attributes != null && attributes.Length > 0)
            {
                foreach (var attribute in attributes)
                {
                    sb.AppendFormat("_{0}", attribute.GetType().Name);
                }
            }
            else
            {
                sb.Append("_");
            }
            if (additionalKey != null)
            {
                sb.AppendFormat("_{0}", additionalKey);
            }

            return sb.ToString();
        }

        
        //Key is Device Type
        //              + Notation of Attributes separated by "_" 
        //              + additionalKey separatad by "_"
        private System.Collections.IDictionary cachedPropertyDescriptorCollection = new System.Collections.Hashtable();
        #endregion

        #endregion

        #endregion

        #region IImportEventHandler Members

        bool IImportEventHandler.CheckConsistency(
            IImportDataAccess importDataAccess,
            out HmiMultiLanguageString invalidReason)
        {
            // Import callbacks are forwarded to overridable hooks; the base accepts every import
            // and does nothing at its end.
            return DoCheckConsistency(importDataAccess, out invalidReason);
        }

        void IImportEventHandler.HandleImportEnd(
            IImportDataAccess importDataAccess,
            IHmiImportProgress importProgress)
        {
            DoHandleImportEnd(importDataAccess, importProgress);
        }
        #endregion
        #region ---TemplateManager API---

        protected virtual bool DoCheckConsistency(
            IImportDataAccess importDataAccess,
            out HmiMultiLanguageString invalidReason)
        {
            invalidReason = null;
            return true;
        }

        protected virtual void DoHandleImportEnd(
            IImportDataAccess importDataAccess,
            IHmiImportProgress importProgress)
        {
        }
        #endregion

        #region CorePrototype helper functions

        /// <summary>
        /// Derived classes should overwrite this method to attach to context or so.
        /// </summary>
        protected virtual bool DoAttach()
        {
            return true;
        }

        /// <summary>
        /// Derived classes should overwrite this method to determine that objects can be loaded.
        /// </summary>
        protected virtual void DoPostAttach()
        {
        }

        // Derived classes should overwrite this method to detach from element manager or OA context.
        protected virtual PreDetachResult DoPreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        // Derived classes should overwrite this method to detach from element manager or OA context.
        protected virtual void DoDetach()
        {
        }

        protected virtual IHmiObject DoCreatePrototype()
        {
            // The base supplies no prototype object.
            return null;
        }


        protected virtual System.ComponentModel.PropertyDescriptorCollection GetPropertyDescriptors(IHmiObject o)
        {
            // With an object, descriptors come from the instance, so a custom type descriptor on
            // it can add or hide properties; without one they come from the HMI type.
            if (null != o)
                return System.ComponentModel.TypeDescriptor.GetProperties(o);
            return System.ComponentModel.TypeDescriptor.GetProperties(HmiType);
        }

        protected virtual System.Collections.Generic.List<IReferenceInfo> CreateReferenceInfos(IHmiObject o)
        {
            // Turns each property typed as a handle, handle array or handle list into a reference
            // info, skipping Handle itself, properties marked with IgnoreReferenceAttribute and
            // repeated names; the derived hook then gets the finished list.
            IDictionary<string, IReferenceInfo> names = new System.Collections.Generic.Dictionary<string, IReferenceInfo>();
            System.Collections.Generic.List<IReferenceInfo> list = new System.Collections.Generic.List<IReferenceInfo>();
            System.ComponentModel.PropertyDescriptorCollection pdc = GetPropertyDescriptors(o);

            if (pdc != null)
            {
                foreach (System.ComponentModel.PropertyDescriptor pd in pdc)
                {
                    if (pd.Name == "Handle")
                        continue;

                    if (pd.Attributes[typeof(IgnoreReferenceAttribute)] != null)
                        continue;

                    if (names.ContainsKey(pd.Name))
                        continue;

                    IReferenceInfo info = null;

                    if (typeof(HmiObjectHandle) == pd.PropertyType)
                    {
                        info = new HandleReferenceInfo(pd, (IFieldValueAccess)null);
                    }
                    if (typeof(HmiObjectHandle[]) == pd.PropertyType)
                    {
                        info = new HandleArrayReferenceInfo(pd, (IFieldValueAccess)null);
                    }
                    if (typeof(IHmiObjectHandleList).IsAssignableFrom(pd.PropertyType))
                    {
                        info = new HmiObjectHandleListReferenceInfo(pd, null);
                    }

                    if (info != null)
                    {
                        list.Add(info);
                        names.Add(info.Name, info);
                    }
                }
            }

            list = DoCreateReferenceInfos(list);

            return list;
        }

        // helper for adding property table references
        protected System.Collections.Generic.List<IReferenceInfo> AddPropertyTableExInfos(
            IPropertyTableEx propertyTable,
            System.Collections.Generic.List<IReferenceInfo> infos)
        {
            // Get references from property table
            System.Collections.Generic.List<IReferenceInfo> result = new System.Collections.Generic.List<IReferenceInfo>();
            if (propertyTable != null && 0 < propertyTable.Names.Count)
            {
                if (infos == null)
                {
                    throw new System.ArgumentNullException(nameof(infos));
                }
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                for (var i = 0; i < infos.Count; i++)
                {
                    IReferenceInfo entry = infos[i];
                    names.Add(entry.Name);
                }
                // Names are sorted so each table entry can be checked with a binary search.
                names.Sort();
                foreach (string name in propertyTable.Names)
                {
                    var value = propertyTable[name];
                    if (value is HmiObjectHandle || value is HmiObjectHandle[] || value is HmiObjectHandleList)
                    {
                        if (0 > names.BinarySearch(name))
                        {
                            var subtype = ((IHmiObject)propertyTable).SubType;

                            System.ComponentModel.PropertyDescriptor property = null;
                            // A descriptor is looked up only for subtypes other than the manager's
                            // HMI type, and it is null when the subtype has no property of that
                            // name.
                            if(subtype != HmiType)
                                property = System.ComponentModel.TypeDescriptor.GetProperties(subtype)[name];
                            IReferenceInfo info = new PropertyTableExReferenceInfo(name, property);
                            result.Add(info);
                        }
                    }
                }
            }

            if (result.Count > 0)
            {
                if (infos != null)
                {
                    result.AddRange(infos);
                }
                return result;
            }
            return infos;
        }

        // Derived classes should overwrite this method to change the references.
        protected virtual System.Collections.Generic.List<IReferenceInfo> DoCreateReferenceInfos(System.Collections.Generic.List<IReferenceInfo> list)
        {
            return list;
        }

        /// <summary>
        /// Sends out all the event messages appropriate for a newly created object.
        /// </summary>
        /// <result>Unified ObjectCreatedEvent and ObjectsChanged events.</result>
        protected void OnObjectCreated(HmiObject obj, Siemens.Automation.ObjectFrame.Events.CoreObjectEventArgs e)
        {
            // Nothing happens while events are suspended. Otherwise the object is told it was
            // created, Created listeners get the instance proxy, or the base object when there is
            // none, with the core event args attached, and a Changed notification named Created
            // follows through ObjectChanged.
            if ((0 == suspendEventsCounter) && (null != obj))
            {
                bool wasDeleted = false;

                // send Manager messages
                obj.ObjectCreated();
                if (m_Events.HasListeners(HmiObjectManagerEvents.EventCategory.Created))
                {
                    IHmiObject o = obj.InstanceProxy;
                    if (o == null)
                    {
                        o = obj;
                    }
                    ObjectCreatedEventArgs args = new ObjectCreatedEventArgs(o, wasDeleted);
                    args.CoreArgs = e;
                    m_Events.Invoke(HmiObjectManagerEvents.EventCategory.Created, this, args);
                }

                string modifiedText = "Created";
                if (wasDeleted)
                {
                    modifiedText = "ReCreated";
                }

                var objectChangedArgsCreator = new ObjectChangedEventArgsCreator(obj, modifiedText, null);

                // Es2RtNoFilter is passed as the category, and ObjectChanged decides from its
                // Es2Rt bits whether Changed listeners hear of it.
                ObjectChanged(AffectedCategories.Es2RtNoFilter, obj, objectChangedArgsCreator, true);
            }
        }

        /// <summary>
        /// Gets the physical HmiDevice type name of the specified HmiObject.
        /// </summary>
        /// <param name="refObject">The Hmi object from which we take the target device type name.</param>
        /// <returns>the fully qualified Hmi device type name or null</returns>
        protected virtual System.Type GetDeviceType(IHmiObject refObject)
        {
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));

            //retrieve the hmi device object and forward to our query method
            IDeviceType device = (HmiObjectConstants.GetHmiDeviceFromHandle(refObject.Handle)) as IDeviceType;
            if (null == device)
            {
                return null;
            }

            return device.DeviceType;
        }

        protected IHmiObjects MyDeviceManager
        {
            get
            {
                // Manager registered for the device HMI type, or null when there is no host.
                IHmiObjects mngr = null;
                IManagerHost managerHost = ManagerHost;
                if (null != managerHost)
                {
                    mngr = managerHost[TypeResolver.Device];
                }
                return mngr;
            }
        }

        protected IHmiObjectFactory HmiObjectFactory { get { return Context.HmiObjectFactory; } }

        /// <summary>
        /// Pre business logic creation, can be used to set a specialized business logic object, replacing the object to be created.
        /// </summary>
        /// <param name="data">Core object from the base business logic to be created. Can be replaced during this function call.</param>
        /// <param name="device">The return value of the device, in case it has to be replaced, or not.</param>
        /// <returns>Already existing HMI business logic object, will be returned immediately.</returns>
        protected virtual HmiObject PreCreateBusinessLogic(ref ICoreObject data, ref IHmiObject device)
        {
            return null;
        }

        protected virtual HmiObject CreateEmptyBusinessLogic()
        {
            return null;
        }

        internal System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>> GetParentNotificationConstraints()
        {
            // Parses ManagerInfo.ParentNotificationConstraints once per HmiType into a map keyed
            // by the first field. Entries are split by |, each with three colon-separated fields,
            // e.g. P:C1,C2:N2,N1,N2 gives P mapped to {C1: [N1, N2], C2: the same list}. A third
            // field of exactly * stores null; entries with another field count or an empty field
            // are skipped, and only the first entry per first field is used.
            object cached;
            if (Context.HmiCacheService.TryGetCachedObject(HmiType, s_ParentNotificationConstraintsCacheKey, out cached))
            {
                return cached as System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>>;
            }

            var result = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>>();
            // The map is cached before parsing, so an empty map is cached when there is nothing to
            // parse.
            Context.HmiCacheService.Add(HmiType, s_ParentNotificationConstraintsCacheKey, result);
            string mappings = ManagerInfo.ParentNotificationConstraints;
            if (mappings != null)
            {
                foreach (string mapping in mappings.Split('|'))
                {
                    string[] parentChildMapping = mapping.Split(':');
                    if (3 == parentChildMapping.Length)
                    {
                        parentChildMapping[0] = parentChildMapping[0].Trim();
                        parentChildMapping[1] = parentChildMapping[1].Trim();
                        parentChildMapping[2] = parentChildMapping[2].Trim();
                        if (0 != parentChildMapping[0].Length && 0 != parentChildMapping[1].Length && 0 != parentChildMapping[2].Length)
                        {
                            if (!result.ContainsKey(parentChildMapping[0]))
                            {
                                var interestedIn = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
                                result.Add(parentChildMapping[0], interestedIn);
                                System.Collections.Generic.List<string> constraint = null;

                                // Comma-separated parts are not trimmed, so a space after a comma
                                // stays part of the name.
                                var newChildren = parentChildMapping[2].Split(',');
                                if (1 != newChildren.Length || !"*".Equals(newChildren[0]))
                                {
                                    constraint = new System.Collections.Generic.List<string>();
                                    foreach (string newChild in newChildren)
                                    {
                                        // Inserting at the complement of BinarySearch keeps the
                                        // list sorted and drops duplicate names.
                                        int index = constraint.BinarySearch(newChild);
                                        if (0 > index)
                                        {
                                            constraint.Insert(~index, newChild);
                                        }
                                    }

                                }

                                // All children of one entry share the same constraint list object.
                                var children = parentChildMapping[1].Split(',');
                                foreach (string child in children)
                                {
                                    if (!interestedIn.ContainsKey(child)) // only the first configuration of a child is honored
                                    {
                                        interestedIn.Add(child, constraint);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        protected virtual void HandleCoreObjectCreated(object sender, Siemens.Automation.ObjectFrame.Events.CoreObjectEventArgs e)
        {
            // A core creation event becomes an HMI created notification only when this manager
            // handles the object's type, the object is in this manager's core context, the copy
            // check allows it, it has business logic, and it is not a prototype.
            if (null == e)
                throw new ArgumentNullException("e");

            // Check that the created object belongs to this manager. Hmi objects of genericType hmi object (Storage)
            // need this check, because they receive the event of all hmi object types, not only of
            // storage types.
            var resultSelectedOject = IsResponsibleForCoreType(e.Object.GetObjectType());

            if (resultSelectedOject)
            {
                resultSelectedOject = Context.PeCoreContext == e.Object.Context;
            }

            if (resultSelectedOject)
            {
                resultSelectedOject = EnableOnObjectCreatedForCopiedObjects(e);
            }

            if (resultSelectedOject)
            {
                HmiObject o = Context.GetHmiBaseObject<HmiObject>(e.Object);
                if (null != o)
                {
                    if (!IsPrototype(e.Object))
                    {
                        OnObjectCreated(o, e);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the handler is responsible for the core type.
        /// </summary>
        /// <param name="coreType">Type of the core.</param>
        /// <returns>If the handler is responsible for the core type</returns>
        private bool IsResponsibleForCoreType(IObjectTypeInfo coreType)
        {
            // Compares by reference against the creation type, the PE type and every additional PE
            // type, so a derived object type does not match.
            var pe = ManagerInfo.PeCreationObjectTypeInfo;
            if (null != pe)
            {
                if (pe == coreType)
                {
                    return true;
                }
            }
            pe = ManagerInfo.PeObjectTypeInfo;
            if (null != pe)
            {
                if (pe == coreType)
                {
                    return true;
                }
            }

            IObjectTypeInfo[] pes = ManagerInfo.GetAdditionalPeObjectTypeInfos();
            if (null != pes)
            {
                foreach (IObjectTypeInfo ti in pes)
                {
                    if (ti == coreType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// You can overwrite this method, so copied objects will not cause ObjectCreated Events
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected virtual bool EnableOnObjectCreatedForCopiedObjects(CoreObjectEventArgs e)
        {
            // Events without copy information, null included, count as enabled; only a created
            // event with Copied set is suppressed.
            if (e == null)
                return true;

            Siemens.Automation.ObjectFrame.Events.ObjectCreatedEventArgs args = e as Siemens.Automation.ObjectFrame.Events.ObjectCreatedEventArgs;

            if (null == args)
                return true;

            return (false == args.Copied);
        }

        protected virtual void HandleCoreObjectDeleted(object sender, Siemens.Automation.ObjectFrame.Events.CoreObjectEventArgs e)
        {
            // Only deletions in this manager's core context drop registry entries.
            if (null == e)
                throw new ArgumentNullException("e");

            // Check that the deleted object belongs to the current context.
            if (Context.PeCoreContext == e.Object.Context)
            {
                RemoveObjectFromRegistry(e.Object);
            }
        }

        private bool IsPrototype(ICoreObject coreObject)
        {
            // An object is a prototype when its ICoreAttributes parent is a PrototypeHolder, the
            // container DoGetHmiPrototypeParent creates; objects without that attribute set are
            // not prototypes.
            bool result = false;
            ICoreAttributes a = coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;
            if (a != null)
            {
                result = (null != a.Parent) && a.Parent.IsTypeOf(PrototypeHolder.FullName);
            }

            return result;
        }

        public virtual IPropertyAccessRaw GetHmiObjectWithStaticProxy(HmiObject o)
        {
            // Without proxies, and for deleted objects, the object itself is returned, and an
            // object failing its basic conditions gives null. Otherwise the static proxy is
            // returned with its BaseHmiObject set to o when it is an IHmiDeviceProxy; a proxy not
            // implementing IPropertyAccessRaw gives null.
            if (null == o)
                throw new ArgumentNullException(nameof(o));

            if (ProxyType == ProxyTypes.None)
                return o;

            if (o.IsDeleted)
                return o;

            if (!o.ValidateBasicConditions())
                return null;

            var result = GetStaticProxy(o) as IPropertyAccessRaw;

            IHmiDeviceProxy deviceProxy = result as IHmiDeviceProxy;
            if (deviceProxy != null)
                deviceProxy.BaseHmiObject = o;

            return result;
        }


        #endregion

        #region -- Static, Derivable Device Proxies--
        private CachedObject GetCachedObject(System.Type deviceType, HmiApplicationRtId rtId, System.Type subType, bool createIfNotExist = true)
        {
            // Keyed in the context cache by subtype, by a DeviceId of device type and runtime
            // type, and by the tag CachedObject. Null when the device type, subtype, cache or
            // runtime type is missing; otherwise it is created on first request unless
            // createIfNotExist is false.
            if (null == deviceType)
                return null;

            if (null == subType)
                return null;

            IHmiCacheService cache = Context.HmiCacheService;
            if (null == cache)
                return null;

            var rtype = Context.DeviceProxyService.GetRuntimeType(deviceType, rtId);

            if (null == rtype)
                return null;

            DeviceId id = new DeviceId(deviceType, rtype);
            CachedObject cachedObject;
            cachedObject = cache.GetCachedObject(subType, id, "CachedObject") as CachedObject;
            if ((null == cachedObject) && (createIfNotExist))
            {
                cachedObject = new CachedObject(cache.Context, subType, id);
                cache.Add(subType, id, "CachedObject", cachedObject);
            }
            return cachedObject;
        }

        /// <summary>
        /// Derive from HmiObject Manager and provide a static proxy that implements the proxy interface.
        /// </summary>
        /// <param name="refObject">The original HmiObject which has to be a superclass of the manager HMI type or the HMI type itself.</param>
        /// <param name="subType">The subtype of the object for whom the proxy shall be resolved</param>
        /// <returns>The device proxy that allows the callee to later on get default values. Returns null if no device proxy is available.</returns>
        public IHmiObject GetStaticProxy(IHmiObject refObject, System.Type subType = null)
        {
            if (null == refObject)
                throw new ArgumentNullException(nameof(refObject));

            // An explicit subtype is used even by managers with ProxyTypes.None; only the
            // default-subtype path returns null for them.
            if (null == subType)
            {
                if (ProxyType == ProxyTypes.None)
                {
                    return null;
                }
                subType = refObject.SubType;
            }

            return GetStaticProxy(subType, refObject.GetDeviceType(), refObject.GetRuntime());
        }

        public IHmiObject GetStorageDefaultsStaticProxy(IHmiObject hmiObject)
        {

            if (null == hmiObject)
                throw new ArgumentNullException(nameof(hmiObject));

            // Requires the proxy service and a storage-defaults device type, throwing
            // InvalidOperationException otherwise, and resolves the proxy for all runtimes.
            if (ProxyType == ProxyTypes.None)
            {
                return null;
            }
            var service = DeviceProxyService;
            if (null == service)
                throw new InvalidOperationException("DeviceProxyService is not available.");

            var deviceType = service.GetStorageDefaultsDeviceType();

            if (null == deviceType)
                throw new InvalidOperationException("No storage defaults device type for '" + hmiObject.GetType() + "'.");

            return GetStaticProxy(hmiObject.SubType, deviceType, HmiApplicationRtId.all);
        }

        private IHmiObject GetStaticProxy(System.Type subType, System.Type deviceType, HmiApplicationRtId rtId)
        {
            // Shared lookup behind both public variants; null when either type is missing or no
            // cached object can be had.
            if (null != deviceType && null != subType)
            {
                var cached = GetCachedObject(deviceType, rtId, subType);
                if (null == cached)
                    return null;
                return cached.StaticProxy;
            }
            return null;
        }
        #endregion

        #region --Load Balancing support--

        protected bool CheckDeltaOnlineLoad(HmiObjectHandle parent, System.Type subType,
            DeltaOnlineEvents eventType)
        {
            // Returns false to stop an operation only outside the IL working context, for managers
            // with proxies, when the proxy service marks the change relevant for delta online
            // load. Then a device on the Runtime runtime always refuses; with another runtime, or
            // without a device, the answer is the user's consent through the parent's business
            // logic.
            if (Siemens.Automation.Basics.WorkingContextEnvironment.IL != Context.PeWorkingContext.WorkingContextEnvironment)
            {
                // Load balancing and redundancy support for online delta load
                // Load balancing and redundancy support for load at runtime
                if (ProxyTypes.None != ProxyType)
                {
                    if (null == parent)
                        throw new ArgumentNullException(nameof(parent), "Parameter HmiObjectHandle parent is null");

                    IHmiObject refObject = parent.GetHmiBaseObject();
                    if (null == refObject)
                        throw new ArgumentException("Cannot determine device type without HmiObject parent.", nameof(parent));

                    if ((ProxyTypes.None != ProxyType) &&
                        (DeviceProxyService.IsDeltaOnlineLoadRelevant(HmiType, refObject, subType, eventType)))
                    {
                        IHmiObject device = refObject.Device;
                        // Example: a relevant change with the device on Runtime makes cont false,
                        // and the short-circuit means consent is never asked; with another runtime
                        // cont is true and the result is GetUserConsent.
                        bool cont = (null == device)
                            ? true
                            : (HmiApplicationRtId.Runtime != device.GetRuntime());
                        return ((cont) && ((refObject as HmiObject).GetUserConsent(refObject.Target, HmiType.Name, eventType)));
                    }
                }
            }
            return true;
        }
        #endregion

        #region IBlmoCreator Members

        public IBusinessLogicManagedObject CreateBLMO(
            short blmoTypeId,          // which BLMO should be generated?
            IHmiObject associatedHmiObject, // to which Hmi-Object should the new BLMO be created?
            object parent,             // parent for the new BLMO (BLMO, HMI-Object, user-object, ...)
            int optionalIndex,         // optional index parameter for creating the new BLMO in <parent>
            string optionalString,     // optional string parameter
            bool extendedState,
            CommonObjectIdFormat format,
            ICommonObjectIdReader reader
            )
        {
            IBusinessLogicManagedObject result = null;
            // Validates the object, parent and reader, then lets DoCreateBLMO build the object;
            // only a non-null result with extendedState set is initialised from the reader in the
            // given format.
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException(nameof(associatedHmiObject));
            }
            if (null == parent)
                throw new ArgumentNullException(nameof(parent));
            if (null == reader)
                throw new ArgumentNullException(nameof(reader));

            result = DoCreateBLMO(blmoTypeId, associatedHmiObject, parent, optionalIndex, optionalString);
            if ((extendedState) && (null != result))
            {
                result.InitialzeFromExtendedCommonObjectIdState(format, reader);
            }
            return result;
        }

        public virtual IBusinessLogicManagedObject DoCreateBLMO(
            short blmoTypeId,          // which BLMO should be generated?
            IHmiObject associatedHmiObject, // to which Hmi-Object should the new BLMO be created?
            object parent,             // parent for the new BLMO (BLMO, HMI-Object, user-object, ...)
            int optionalIndex,         // optional index parameter for creating the new BLMO in <parent>
            string optionalString      // optional string parameter
            )
        {
            // The base creates no managed objects.
            return null;
        }

        #endregion

        #region ---Multilingual Name Cache Support---
        /// <summary>
        /// Cache key, under HmiType, for display names by property name.
        /// </summary>
        internal const string s_CachedMultilingualNamesCacheKey = "CachedMultilingualNames";
        public bool GetCachedMultilingualName(string propertyName, out HmiMultiLanguageString displayName)
        {
            // False when no name has been cached for this HMI type yet or none for this property.
            displayName = null;
            object cachedRefsCacheObject;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_CachedMultilingualNamesCacheKey, out cachedRefsCacheObject))
            {
                return false;
            }
            return ((IDictionary<string, HmiMultiLanguageString>)cachedRefsCacheObject).TryGetValue(propertyName, out displayName);
        }
        public void CacheMultilingualName(string propertyName, HmiMultiLanguageString displayName)
        {
            // The first name cached for a property is kept; later calls for that property change
            // nothing.
            object cachedNamesCacheObject;
            if (!Context.HmiCacheService.TryGetCachedObject(HmiType, s_CachedMultilingualNamesCacheKey, out cachedNamesCacheObject))
            {
                cachedNamesCacheObject = new Dictionary<string, HmiMultiLanguageString>();
                Context.HmiCacheService.Add(HmiType, s_CachedMultilingualNamesCacheKey, cachedNamesCacheObject);
            }
            IDictionary<string, HmiMultiLanguageString> cachedNames = (IDictionary<string, HmiMultiLanguageString>)cachedNamesCacheObject;
            if (!cachedNames.ContainsKey(propertyName))
            {
                cachedNames.Add(propertyName, displayName);
            }
        }
        private System.Collections.IDictionary GetStorageDefaults(System.Type hmiType, bool extended)
        {
            // Storage defaults are cached with a null object, so DoGetDeviceDefaults receives null
            // for them.
            System.Type deviceType = DeviceProxyService.GetStorageDefaultsDeviceType();
            return GetCachedDefaults(null, hmiType, deviceType, HmiApplicationRtId.all, extended);
        }

        private System.Collections.Generic.IDictionary<string, object> GetDeviceDefaults(IHmiObject hmiObject, System.Type subType, bool extended)
        {
            // Extended defaults cast hmiObject to IDeviceType, so it must be a device;
            // non-extended ones ask the hook and return null when it finds no device type.
            if (hmiObject == null)
            {
                throw new ArgumentNullException(nameof(hmiObject));
            }
            if (subType == null)
                subType = HmiType;
            System.Type deviceType;
            HmiApplicationRtId runtime;
            if (extended)
            {
                IDeviceType device = (IDeviceType)hmiObject;
                deviceType = device.DeviceType;
                runtime = device.Runtime;
            }
            else
            {
                DoGetRuntimeTypeForDeviceDefaults(hmiObject, subType, out deviceType, out runtime);
                if (deviceType == null)
                    return null;
            }
            return GetCachedDefaults(hmiObject, subType, deviceType, runtime, extended);
        }

        private DeviceDefaultsDictionary GetCachedDefaults(IHmiObject hmiObject,
            System.Type hmiType, System.Type deviceType, HmiApplicationRtId runtime, bool extended)
        {
            // Three-level per-manager cache: HMI type, then DeviceId of device type and runtime
            // type, then default or extended. On a miss the cached object's defaults are wrapped
            // and DoGetDeviceDefaults fills them using the object of that first request, and the
            // result then serves every later request with the same key.
            string type = extended ? "extended" : "default";
            // Retrieve cache per object manager and device type.
            System.Collections.Generic.Dictionary<DeviceId, System.Collections.Generic.Dictionary<string, DeviceDefaultsDictionary>> deviceDefaultsCache;
            if (!m_LocalDeviceDefaultsCache.TryGetValue(hmiType, out deviceDefaultsCache))
            {
                deviceDefaultsCache = new System.Collections.Generic.Dictionary<DeviceId, System.Collections.Generic.Dictionary<string, DeviceDefaultsDictionary>>();
                m_LocalDeviceDefaultsCache.Add(hmiType, deviceDefaultsCache);
            }

            // Keyed by the runtime type from the proxy service rather than the runtime id, so
            // runtime ids mapping to one runtime type share defaults.
            System.Type tmpDeviceRuntimeType = DeviceProxyService.GetRuntimeType(deviceType, runtime);
            DeviceId id = new DeviceId(deviceType, tmpDeviceRuntimeType);
            System.Collections.Generic.Dictionary<string, DeviceDefaultsDictionary> deviceRuntimeDefaults;
            if (!deviceDefaultsCache.TryGetValue(id, out deviceRuntimeDefaults))
            {
                deviceRuntimeDefaults = new System.Collections.Generic.Dictionary<string, DeviceDefaultsDictionary>();
                deviceDefaultsCache.Add(id, deviceRuntimeDefaults);
            }

            DeviceDefaultsDictionary deviceDefaults;
            if (!deviceRuntimeDefaults.TryGetValue(type, out deviceDefaults))
            {
                CachedObject cachedObject = GetCachedObject(deviceType, runtime, hmiType);
                System.Collections.Generic.IDictionary<string, object> dictionary = null;
                // Without a cached object the dictionary wraps null, and DoGetDeviceDefaults still
                // runs on it.
                if (cachedObject != null)
                {
                    dictionary = extended ? cachedObject.DefaultValuesEx : cachedObject.DefaultValues;
                }
                deviceDefaults = new DeviceDefaultsDictionary(dictionary);
                DoGetDeviceDefaults(hmiObject, hmiType, deviceDefaults);
                deviceRuntimeDefaults.Add(type, deviceDefaults);
            }

            return deviceDefaults;
        }

        /// <summary>
        /// Per-manager cache, unlike the mapping caches that live in the context's cache service.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.Type,
            System.Collections.Generic.Dictionary<DeviceId,
            System.Collections.Generic.Dictionary<string,
            DeviceDefaultsDictionary>>> m_LocalDeviceDefaultsCache = new System.Collections.Generic.Dictionary<System.Type,
            System.Collections.Generic.Dictionary<DeviceId,
            System.Collections.Generic.Dictionary<string,
            DeviceDefaultsDictionary>>>();

        #endregion
        #region --StaticPropertyAccess to proxy--

        /// <summary>
        /// Static cache shared by all managers: proxy type to property name to accessor, where a
        /// null accessor records that the property does not exist.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type,
            System.Collections.Generic.Dictionary<string, PropertyAccessor>> s_StaticPropertiesCache
             = new System.Collections.Generic.Dictionary<Type, System.Collections.Generic.Dictionary<string, PropertyAccessor>>();

        private static bool TryGetPropertyValue(System.Type proxyType, string propertyName,
            System.Collections.Generic.Dictionary<string, PropertyAccessor> propertyCache, out object result)
        {
            // Finds public static properties, inherited ones included, and calls the accessor with
            // a null target; a name already recorded as missing returns false without reflection.
            PropertyAccessor pa;
            if (propertyCache.TryGetValue(propertyName, out pa))
            {
                if (pa != null)
                {
                    result = pa.Get(null);
                    return true;
                }
                result = null;
                return false;
            }

            System.Reflection.PropertyInfo pi = proxyType.GetProperty(propertyName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy);
            if (pi == null)
            {
                propertyCache.Add(propertyName, null);
                result = null;
                return false;
            }

            pa = PropertyAccessor.GetPropertyAccessor(pi);
            propertyCache.Add(propertyName, pa);
            result = pa.Get(null);
            return true;
        }

        #endregion --StaticPropertyAccess to proxy--

        #region --ParentNotification Cache Support--
        /// <summary>
        /// Cache key, under HmiType, for the parsed parent notification map.
        /// </summary>
        internal const string s_ParentNotificationConstraintsCacheKey = "ParentNotificationConstraints";
        #endregion --ParentChildMapping Cache Supoprt--
    }
}
