#region Using Statements

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Multiuser;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.SearchReplace.BL;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;
using Siemens.Welrator.Hmi.Utah.Common.GlobalSearch;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using StringBuilder = System.Text.StringBuilder;

#endregion Using Statements

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implements the common business logic functionality of all Utah objects.
    /// </summary>
    [Serializable]
    public abstract partial class HmiObject :
        IDeviceProvider,
        IHmiObject,
        IHmiBusinessLogicObject,
        IHmiObjectNavigation,
        IHmiObjectContainer,
        IHmiObjectCopySupport,
        IHmiObjectState,
        IHmiObjectEvents,
        IHmiObjectEventsHook,
        IAdditionalFilter,
        IPropertyAccess,
        IPropertyValid,
        IInitData,
        IPropertyAccessRaw,
        IHmiObjectResources,
        IHmiObjectManagerResources,
        IHmiBaseInfo,
        IHmiObjectInfo,
        IHmiObjectGeneratorSettings,
        IHmiObjectParentNotification,
        Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject,
        IExtendedServiceProvider,
        IHmiOpenLinkSupport,
        ICommonReset,
        Siemens.Automation.ObjectFrame.BusinessLogic.IInitializeHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICoreHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICanCopyHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICopyHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICanDeleteHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IDeletingHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IDeleteHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICanMoveHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IMovingHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IMoveHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IFlushHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ILinkChangingHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IObjectChangingHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IObjectChangedHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.ICanInsertHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IInsertHook,
        Siemens.Automation.ObjectFrame.BusinessLogic.IRelinkTextualReferenceHook,
        ICoreDynamic,
        Siemens.Automation.Basics.DataBinding.IPropertyContainerForwarder,
        Siemens.Automation.Basics.DataBinding.IPropertyContainerExtender,
        Siemens.Automation.Basics.Browsing.IBrowsableExtender,
        Siemens.Automation.DataExchange.IOpenLinkSupport,
        System.IServiceProvider,
        Siemens.Automation.ObjectFrame.BusinessLogic.IEventNotification,
        Siemens.Automation.ObjectFrame.Notification.IBusinessLogicNotification,
        IRebuildCache,
        Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE.IExpandoKeyCachingController
    {
        #region Fields

        private bool m_cachingIsActivated;

        private ICommonTextDataAccess m_textObjectDataAccess;

        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        private IHmiObject m_Device;

        private Dictionary<string, string> m_RegisteredRelationNames;

        [NonSerialized]
        [UtahIgnore]
        [NoCompare]
        private ICoreObject m_CoreObject;

        [UtahIgnore]
        [NoCompare]
        private ICoreAttributes m_CoreAttributes;

        [UtahIgnore]
        [NoCompare]
        private IGenericAttributeSet m_CoreExpandoAttributes;

        [UtahIgnore]
        [NoCompare]
        private IGenericAttributeSet m_AdditionalAttributes;

        [NonSerialized]
        [UtahIgnore]
        private IHmiObjects m_Manager;

        private string m_PeSubType;

        private System.Type m_SubType;

        private IHmiObjectReferences forwardReferences;

        private IHmiObjectReferences backReferences;

        [UtahIgnore]
        private bool isReadOnly;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private bool m_IsCreating;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private bool settingCurrentState;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private IHmiObject m_CurrentProxy;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private IHmiObject m_ValidationProxy;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private IHmiObject m_StorageDefaultsProxy;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private object m_CurrentDeviceTypeIdentifier;

        [UtahIgnore]
        [NotCloned]
        private ObjectEvents m_Events;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private ICoreObject m_Target;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private IHmiObject m_Parent;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private HmiObjectHandle m_Handle;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private bool m_CreatedAsEmptyBL;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private bool prepareModificationCalled;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        private bool m_HasResources;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        [NoCompare]
        private int m_SuspendEventsCounter;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        [NoCompare]
        private Dictionary<string, Siemens.Automation.Basics.DataBinding.IPropertyAdapter> adapterlist;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        [NoCompare]
        private IGenericAttributeSet dynamicAttributes;

        [NonSerialized]
        [UtahIgnore]
        [NotCloned]
        [NoCompare]
        private IGenericAttributeSet dynamicLinkAttributes;

        private EventHandler objectChanged;

        private EventHandler extendedObjectChanged;

        private PropertyDescriptorScenario m_PropertyDescriptorScenario;

        private IHmiOpenLinkService m_HmiOpenLinkService;

        private IAggregatedDocumentProvider m_aggregatedDocumentProvider;

        private NotificationId m_NotificationId = NotificationId.InvalidId;

        #endregion Fields

        #region Constructor / Destructor

        /// <overloads>Initializes a new instance of the <see cref="HmiObject"/> class.</overloads>
        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObject"/> class.
        /// </summary>
        protected HmiObject()
        {
            // Each object owns its own aggregated document provider, created together with it.
            m_aggregatedDocumentProvider = new AggregatedDocumentProvider(this);
        }

        #endregion Constructor / Destructor

        #region Attribute sets

        /// <summary>
        /// Clears all cached attribute sets.
        /// </summary>
        protected abstract void DoClearAllAttributeSets();

        #endregion Attribute sets

        #region Setup

        /// <summary>
        /// Setups the business logic object.
        /// </summary>
        /// <remarks>
        /// This method must not be overwritten. The corresponding SetupBusinessLogic(coreObject, manager, device) method
        /// is called and can be overwritten in derived classes
        /// </remarks>
        /// <param name="coreObject"> core object which containes the used data</param>
        /// <param name="manager">The BLO manager (can be null for base items which do not interact with Menge itself).</param>
        /// <param name="device">The device (can be null).</param>
        /// <param name="isPrototype">Indicates whether the setup is necessary due to creation of an prototype object or not.</param>
        protected internal void SetupBusinessLogic(ICoreObject coreObject, IHmiObjects manager, IHmiObject device, bool isPrototype)
        {
            // parameter checking
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // A missing manager is accepted only for text-reference core objects. Every other core
            // object needs a manager.
            if (manager == null && !coreObject.IsTRef)
            {
                throw new ArgumentNullException("manager");
            }

            m_Manager = manager;
            // These flags are set before the core object is attached and before the derived setup
            // runs, so overrides already see the object as being created and holding resources.
            m_IsCreating = true;
            m_HasResources = true;
            AttachCoreObject(coreObject);

            // Events are connected before the derived setup so that work done during setup can
            // already use them. They are told about the target only after setup.
            ReConnectObjectEvents();

            DoSetupBusinessLogic(coreObject, manager, device);

            //Parent cached into field - required for subsequent changes
            var localFieldNotNeeded = Parent;

            UpdateObjectEventsAfterTargetObjectChanged();
        }

        /// <summary>
        /// Updates the object events after target object change.
        /// </summary>
        protected virtual void UpdateObjectEventsAfterTargetObjectChanged()
        {
            if (m_Events != null)
            {
                m_Events.UpdateAfterTargetObjectChange();
            }
        }

        /// <summary>
        /// Re-Connects the object events.
        /// </summary>
        protected virtual void ReConnectObjectEvents()
        {
            if (m_Events == null && Manager != null)
            {
                // The manager is cast to the concrete manager type. Events are created only once
                // per object; a later call keeps the existing events.
                m_Events = ((HmiObjectManager)Manager).GetObjectEvents(this, true) as ObjectEvents;
                if (m_Events != null)
                {
                    m_Events.TargetObject = this;
                }
            }
        }

        /// <summary>
        /// setup a BLO that does not have a real coreobject attached
        /// </summary>
        /// <param name="manager">the manager</param>
        internal void SetupEmptyBusinessLogic(IHmiObjects manager)
        {
            m_Manager = manager;
            // No core object is attached in this state. Members that read the core object or its
            // attributes must not be used on such an object.
            m_CreatedAsEmptyBL = true;
        }

        /// <summary>
        /// Performs the actual setup of the business logic object.
        /// Extensions may add additional initializing.
        /// </summary>
        /// <param name="coreObject"> core object which containes the used data</param>
        /// <param name="manager">The BLO manager (can be null for base items which do not interact with Menge itself).</param>
        /// <param name="device">The device (can be null for base items).</param>
        protected virtual void DoSetupBusinessLogic(
            ICoreObject coreObject, IHmiObjects manager, IHmiObject device)
        {
        }

        /// <summary>
        /// Attach a core object.
        /// </summary>
        protected virtual void AttachCoreObject(ICoreObject coreObject)
        {
            m_CoreObject = coreObject;
        }

        #endregion Setup

        #region IHmiObject

        #region Properties

        /// <summary>
        /// Gets the handle of this object.
        /// </summary>
        /// <value>The handle of object.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual HmiObjectHandle Handle
        {
            get
            {
                // The handle is resolved once, from the core object and the device, and then
                // cached. It stays cached even if the device or the core object change afterwards.
                if (null == m_Handle)
                {
                    m_Handle = Context.GetHandle(m_CoreObject, Device);
                }
                return m_Handle;
            }
        }

        /// <summary>
        /// Gets the options of the object.
        /// </summary>
        /// <value>The options of the object.</value>
        public virtual HmiObjectOptions Options
        {
            get { return HmiObjectOptions.None; }
        }

        /// <summary>
        /// Gets the context of this object.
        /// </summary>
        /// <value>The context of object.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual IContext Context
        {
            get
            {
                var result = Manager == null ? null : Manager.Context;
                return result;
            }
        }

        /// <summary>
        /// Gets the manager host of this object.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual IManagerHost ManagerHost
        {
            get
            {
                var context = Context;

                var result = context == null ? null : context.ManagerHost;
                return result;
            }
        }

        /// <summary>
        /// Gets the manager this object belongs to.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual IHmiObjects Manager
        {
            get { return m_Manager; }
            set { m_Manager = value; }
        }

        /// <summary>
        /// Gets the type of the hmi object.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual System.Type HmiType
        {
            get
            {
                return m_Manager != null ? m_Manager.HmiType : null;
            }
        }

        /// <summary>
        /// The type subtype string
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public string PeSubType
        {
            get
            {
                if (m_PeSubType == null)
                {
                    // The subtype string is read once from the core attributes and then cached. A
                    // null subtype is not cached and is read again on each access.
                    m_PeSubType = CoreAttributes.Subtype;
                }
                return m_PeSubType;
            }
        }

        /// <summary>
        /// The type subtype
        /// </summary>
        /// <remarks>
        /// If an unknown type is found, it is not resolved and raw kept, so that at least data won't be destroyed.
        /// </remarks>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public System.Type SubType
        {
            get
            {
                if (null == m_SubType)
                {
                    // Without a manager, or when the subtype does not resolve, the manager's HMI
                    // type is used instead. If the manager is also missing, the result is null and
                    // is read again on the next access.
                    m_SubType = m_Manager?.ResolveSubtypeString(PeSubType) ?? HmiType;
                }
                return m_SubType;
            }
        }

        /// <summary>
        /// Gets the handle to the instance template. 
        /// </summary>
        /// <value>Handle to the template. An empty handle is returned if this object is no type.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public HmiObjectHandle InstanceOf
        {
            get { return Context.GetHandle(CoreAttributes.InstanceOf, null); }
        }

        /// <summary>
        /// Gets the parent of this object.
        /// </summary>
        /// <value>The parent of this object.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NoCompare]
        public virtual HmiObjectHandle Parent
        {
            get
            {
                // A parent that has already been resolved is reused. A null parent is never
                // cached, so every read with no cached parent queries the context again.
                if (m_Parent == null)
                {
                    IHmiObject hmiObjectParent = Context.GetHmiBaseObject<IHmiObject>(CoreAttributes.Parent, Device);
                    if (hmiObjectParent != null)
                    {
                        // Parents that give access to instances decide the actual parent object
                        // themselves. The result is cached only when they report it as cacheable;
                        // otherwise it is resolved again on each read.
                        if (hmiObjectParent is IHmiInstanceAccess)
                        {
                            // #InstanceAccess
                            // The parent of this object is something that gives us
                            // access to instances, now we need to gather the
                            // appropriate instance access type and return it.
                            bool isCacheable;
                            hmiObjectParent =
                                ((IHmiInstanceAccess)hmiObjectParent)
                                    .GetParent(this, out isCacheable);
                            if (isCacheable)
                            {
                                m_Parent = hmiObjectParent;
                            }
                            return hmiObjectParent.Handle;
                        }
                        else
                        {
                            m_Parent = hmiObjectParent;
                            return m_Parent.Handle;
                        }
                    }
                    else
                    {
                        // When no business logic object exists for the stored core parent, the
                        // handle is built from the core parent directly. An empty handle is
                        // returned only when there is no core parent at all.
                        if (CoreAttributes.Parent != null)
                        {
                            HmiObjectHandle res = Context.GetHandle(CoreAttributes.Parent, Device);
                            return res;
                        }
                    }
                    return HmiObjectHandle.Empty;
                }
                else
                {
                    return m_Parent.Handle;
                }
            }
            // Setting the parent moves the object. The move is skipped when the handle already
            // equals the current parent.
            set { Move(value); }
        }

        /// <summary>
        /// Gets the first container above this item.
        /// </summary>
        /// <value>The container.</value>
        /// <remarks>
        /// <para>Calling this Property does not validate the contained Items.</para>
        /// </remarks>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NoCompare]
        [IgnoreReference]
        public virtual HmiObjectHandle Container
        {
            get
            {
                // Without a core object there is no container, and the result is null rather than
                // an empty handle.
                if (CoreObject == null)
                {
                    return null;
                }
                HmiObjectHandle result = Context.GetHandle(CoreObject.GetClusterOwner(), null);
                return result;
            }
        }

        /// <summary>
        /// Gets the child container.
        /// </summary>
        /// <value>The child container.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NoCompare]
        [IgnoreReference]
        public HmiObjectHandle ChildContainer
        {
            get
            {
                // A container is its own child container; any other object uses the container
                // above it.
                return IsContainer ? Handle : Container;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="HmiObject"/> is type member.
        /// </summary>
        /// <value>
        /// <c>true</c> if the object's core object is located
        /// within the type's root object; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public bool IsTypeMember
        {
            get { return Context.IsTypeMember; }
        }

        /// <summary>
        /// Gets the environment list which is the contigous file in which this object lives.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public HmiObjectHandle Environment
        {
            get { return Context.GetHandle(Context.PeCoreContext.EnvironmentRootObject, null); }
        }

        /// <summary>
        /// only valid when this object is a simulated instance to get access to the associated type object
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public HmiObjectHandle AssociatedTypeObject
        {
            get
            {
                if (CoreObject is ISimulatedCoreObject)
                {
                    return Context.GetHandle(((ISimulatedCoreObject)CoreObject).CoreObject, null);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the instance object for a simulated instance in a type object.
        /// </summary>
        /// <returns>The handle to the instance of the simulated type instance. If this object is not
        /// a simulated type instance it returns null</returns>
        public HmiObjectHandle AssociatedInstance
        {
            get
            {
                if (CoreObject is ISimulatedCoreObject)
                {
                    return Context.GetHandle(((ISimulatedCoreObject)CoreObject).CoreInstance,
                                             null);
                }
                // Added returning of core parent because in Parent below we return a custom parent object. Custom
                //  objects can also give access to underlying instances. We need the core parent to determine what
                //  it is and if it is an instance, give access to the underlying simulated instance     
                var dummy = Parent; // must be so to update m_Parent - no compile warning
                if (m_Parent is ISimulatedCoreObject)
                {
                    //return a handle to our parent instance
                    return HmiObjectConstants.GetHandleFromCoreObject(((ISimulatedCoreObject)m_Parent).CoreInstance, null);
                }
                return null;
            }
        }

        public void Touch()
        {
            NotifyProxyOnChange(Siemens.Welrator.Hmi.Utah.Common.Base.Eventing.AffectedCategories.Property,
                "ModifiedTime", null);
        }

        #endregion Properties

        #region Container/Instance/Types

        /// <summary>
        /// Returns whether the object is a container.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsContainer
        {
            get
            {
                // Objects without a manager are treated as containers.
                if (m_Manager == null)
                {
                    return true;
                }
                bool result = m_Manager.IsContainer;
                return result;
            }
        }

        /// <summary>
        /// Determines whether an item is valid in container on device.
        /// </summary>
        /// <param name="item">The item to validate.</param>
        /// <returns>True, if the item can be contained by the current item.</returns>
        public virtual bool IsValidItemInContainerOnDevice(IHmiObject item)
        {
            // The base class accepts every non-null item. Overrides add the real rules.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            //Base class does not provide any validation
            return true;
        }

        /// <summary>
        /// Gets the base business logic object.
        /// </summary>
        /// <returns>The BaseHmiObject.</returns>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual IHmiObject BaseHmiObject
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the current Proxy.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual IHmiObject Proxy
        {
            get
            {
                // A deleted object acts as its own proxy, so callers never get a proxy for deleted
                // data.
                if (IsDeleted)
                {
                    return this;
                }

                // This is a prototype instance or it was not initialized using the Initialize(...) Methods
                // when Initialize(...) was implemented forgotten...
                if (m_Manager == null)
                {
                    return null;
                }

                IHmiObject result = m_Manager.ManagerInfo.ProxyType switch
                {
                    ProxyTypes.Type => GetStaticProxy(),
                    ProxyTypes.Instance => (PrivateGetInstanceProxy() switch
                    {
                        IHmiObject instanceProxy when this == instanceProxy => null,
                        IHmiObject instanceProxy => instanceProxy,
                        _ => (IHmiObject)null,
                    }),
                    _ => null,
                };
                return result;
            }
        }

        /// <summary>
        /// Gets the instance proxy.
        /// </summary>
        /// <value>The instance proxy.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public IHmiObject InstanceProxy
        {
            get
            {
                IHmiObject result = DoGetInstanceProxy();
                if (result != null) return result;

                // Unlike Proxy, this returns the object itself whenever no instance proxy applies.
                result = m_Manager != null && ProxyTypes.Instance == m_Manager.ManagerInfo.ProxyType
                          ? PrivateGetInstanceProxy()
                          : this;

                return result;
            }
        }

        /// <summary>
        /// Overridden by derived classes to return a specific instance proxy
        /// </summary>
        protected virtual IHmiObject DoGetInstanceProxy()
        {
            return null;
        }

        /// <summary>
        /// Gets the type of the proxy.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public System.Type ProxyType
        {
            get
            {
                System.Type proxyType = null;

                // A proxy type of 0 on the manager means no proxy is used. The validation proxy
                // wins over the current proxy, and the manager is asked only when neither is set.
                if (
                    m_Manager != null
                    && (m_Manager.ManagerInfo.ProxyType != 0)
                )
                {
                    if (m_ValidationProxy != null)
                    {
                        proxyType = m_ValidationProxy.GetType();
                    }
                    else if (m_CurrentProxy != null)
                    {
                        proxyType = m_CurrentProxy.GetType();
                    }
                    else
                    {
                        proxyType = ((HmiObjectManager)m_Manager).GetProxyType(this);
                    }
                }

                return proxyType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// <seealso cref="DoIsValidOnCurrentDevice"/>
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public bool IsValidOnCurrentDevice
        {
            get { return DoIsValidOnCurrentDevice(); }
        }

        /// <summary>
        /// Gets the storage defaults type of the proxy.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public System.Type StorageDefaultsProxyType
        {
            get
            {
                System.Type proxyType = null;

                if (m_Manager != null
                    && (m_Manager.ManagerInfo.ProxyType != 0)
                )
                {
                    if (m_StorageDefaultsProxy != null)
                    {
                        proxyType = m_StorageDefaultsProxy.GetType();
                    }
                    else
                    {
                        proxyType = m_Manager.GetStorageDefaultsProxyType(this);
                    }
                }
                return proxyType;
            }
        }

        /// <summary>
        /// Gets the storage defaults instance proxy.
        /// </summary>
        /// <value>The storage defaults instance proxy.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public IHmiObject StorageDefaultsInstanceProxy
        {
            get
            {
                IHmiObject result = this;

                if (m_Manager != null
                    && (ProxyTypes.Instance == m_Manager.ManagerInfo.ProxyType)
                )
                {
                    // The storage defaults proxy is created once and then cached. For managers
                    // without instance proxies, the object itself is returned.
                    if (m_StorageDefaultsProxy == null)
                    {
                        m_StorageDefaultsProxy =
                            ((HmiObjectManager)m_Manager).GetStorageDefaultsDeviceProxy(this);
                    }
                    result = m_StorageDefaultsProxy;
                }

                return result;
            }
        }


        public IPropertyAccessRaw GetHmiObjectWithStaticProxy(HmiObjectHandle instanceScope)
        {
            // With an instance scope, only instance-access objects are handled, and anything else
            // gives null. A scope with the same target falls through to the device-based lookup
            // below.
            if (null != instanceScope)
            {
                var iiAccess = instanceScope.GetHmiBaseObject() as IHmiInstanceAccess;
                if (null == iiAccess)
                {
                    return null;
                }
                if (null != iiAccess &&
                    Target != ((IHmiObject)iiAccess).Target
                    )
                {
                    return iiAccess.GetAccessProxyWithStaticProxy(this);
                }
            }
            System.Type deviceType = GetDeviceType();
            // Objects without a device type, and deleted objects, answer for themselves without
            // any static proxy.
            if ((null == deviceType) || IsDeleted)
            {
                return this;
            }
            else
            {
                if (null != Manager)
                {
                    return ((HmiObjectManager)Manager).GetHmiObjectWithStaticProxy(this);
                }
            }
            return this;
        }

        /// <summary>
        /// Gets the device (target).
        /// </summary>
        /// <value>The handle to the device.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public HmiObjectHandle DeviceHandle
        {
            get
            {
                IHmiObject device = Device;
                return device == null ? HmiObjectHandle.Empty : device.Handle;
            }
        }

        /// <summary>
        /// Gets the device object if the core object is part of a device object, otherwise null
        /// </summary>
        /// <remarks>
        /// <para>Caches the device object.</para>
        /// <para>We do never cache null. If we would (more precisely if the core object is part of a type library, we would have to handle updating a potentially stored value when a device containing the core object is created.</para>
        /// <para>If you know that this object lives completely outside of any device, you might test if this object exactly has a <see cref="CoreAttributes.Target"/>, which is null if it lives anywhere outside a device.</para>
        /// </remarks>
        public virtual IHmiObject Device
        {
            get
            {
                // Only a non-null device is cached. A null result is queried again on each read,
                // so the device is found once the object ends up inside one.
                if (null != m_Device)
                {
                    return m_Device;
                }
                if (Context == null || CoreAttributes == null)
                {
                    return null;
                }
                m_Device = Context.GetHmiDeviceFromCoreTarget(Target);
                return m_Device;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is on any device.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is any device; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public bool IsAnyDevice
        {
            get
            {
                // Any-device is recognised by the full type name of the device type. A missing
                // device type gives false.
                return GetDeviceType()?.ToString() ==
                    "Siemens.Simatic.Hmi.Utah.Device.DeviceProxy_AnyDevice_V0";
            }
        }

        IHmiObject IDeviceProvider.GetDevice()
        {
            return this.Device;
        }

        /// <summary>
        /// Gets the target core object (contained in the device).
        /// </summary>
        /// <value>The target.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual ICoreObject Target
        {
            get
            {
                if (null == m_Target)
                {
                    // The target is cached once it is non-null. A missing core attribute set
                    // throws here instead of returning null.
                    var coreAttributes = CoreAttributes
                        ?? throw new System.InvalidOperationException("ICoreAttributes could not be accessed.");
                    m_Target = coreAttributes.Target;
                }
                return m_Target;
            }
        }

        /// <summary>
        /// Returns the device type of the assigned device. Might return null if there is no
        /// assigned device.
        /// </summary>
        public virtual System.Type GetDeviceType()
        {
            IDeviceType deviceType = Device as IDeviceType;
            return deviceType == null ? null : deviceType.DeviceType;
        }

        /// <summary>
        /// Returns the IDeviceType.DeviceTypeInternal of the assigned device.
        /// Might return null if there is no
        /// assigned device.
        /// </summary>
        /// <returns>IDeviceType.DeviceTypeInternal</returns>
        public virtual System.Type GetDeviceTypeInternal()
        {
            IDeviceType deviceType = Device as IDeviceType;
            return deviceType == null ? null : deviceType.DeviceTypeInternal;
        }

        /// <summary>
        /// Gets the runtime type of the assigned device.
        /// </summary>
        /// <inheritdoc />
        /// <remarks>
        /// This method should be overridden by devices that support capability profiles. It is implemeneted base on
        /// <see cref="IDeviceType"/> for backward compability.
        /// </remarks>
        public virtual Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationRtId GetRuntime()
        {
            IDeviceType deviceType = Device as IDeviceType;
            // Without a device type the runtime is reported as Unknown.
            return deviceType == null ? Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationRtId.Unknown : deviceType.Runtime;
        }

        /// <summary>
        /// Gets or sets the name which is persistent.
        /// </summary>
        /// <value>The name.</value>
        /// <remarks>
        /// <para>NOTE: When object is read-only and name is set than a InvalidUserActionAccessingReadOnlyException is thrown. Use PrepareModification to get an object that is writeable.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Misc")]
        [System.ComponentModel.MergablePropertyAttribute(false)]
        public virtual string Name
        {
            get
            {
                return CoreAttributes.Name;
            }
            set
            {
                // Assigning an equal name is a no-op, so no write, suspension or notification
                // occurs.
                if (Name != value)
                {
                    if (HasUniqueNames)
                    {
                        var oldName = Name;
                        // Events are held back while both the plain name and the unique-name
                        // service value are written. This keeps listeners from seeing the name
                        // between the two writes.
                        SuspendEvents();
                        try
                        {
                            CoreAttributes.Name = value;
                            // The name service may change the value to keep names unique, so the
                            // result is compared again after events resume.
                            PeNameService.SetUniqueValue(CoreObject, "Siemens.Automation.ObjectFrame.ICoreAttributes.Name", value, true,
                                                         Siemens.Automation.ObjectFrame.NameService.TRefBehaviour.AnyThrow);
                        }
                        finally
                        {
                            ResumeEvents();
                        }
                        // The rename notification fires only when the final name really differs
                        // from the old one. This covers the case where the name service turned the
                        // new value back into the old name.
                        if (oldName != Name)
                        {
                            OnObjectRenamed(oldName);
                        }
                    }
                    else
                    {
                        // Without unique names the attribute is written directly, and no rename
                        // notification or event suspension happens.
                        CoreAttributes.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the  raw name without checking for jet aliasing of the tagmanager.
        /// </summary>
        [System.ComponentModel.MergablePropertyAttribute(false)]
        public virtual string InternalName => CoreAttributes.Name;

        /// <summary>
        /// Gets the full, user-friendly name.
        /// </summary>
        /// <value>The name of the user friendly.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public string UserFriendlyName
        {
            get
            {
                return FullName;
            }
        }

        /// <summary>
        /// Specifies, how expressions using this object are to name it.
        /// Can be overriden, default implementation returns the <see cref="FullName"/>.
        /// </summary>
        [NotScan]
        public virtual string TechnologicalName
        {
            get
            {
                return FullName;
            }
        }

        /// <summary>
        /// Gets the full name of this object.
        /// </summary>
        /// <remarks>
        /// <para>CAUTION: This Property is slow as it has to access all parents of this Object.</para>
        /// </remarks>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public string FullName
        {
            get
            {
                StringBuilder res = new StringBuilder();
                ICoreObject co = CoreObject;
                // The walk goes from this core object up to the root, prepending each name and a
                // backslash. For a parent named A with a child named B the result is "\A\B". A
                // core object that is not browsable still adds a backslash but no name.
                while (null != co)
                {
                    ICoreObject parent = co.GetParent();
                    IBrowsable browsable = co as IBrowsable;
                    if (null != browsable)
                    {
                        res.Insert(0, browsable.BrowsableExtension().GetName());
                    }
                    // The backslash is inserted after the name, so it ends up before that name in
                    // the finished string.
                    res.Insert(0, '\\');
                    co = parent;
                }
                return res.ToString();
            }
        }

        /// <summary>
        /// The expert/display name
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(true)]
        public virtual string DisplayNameLocalized
        {
            get { return GetDisplayName(); }
            set { Name = value; }
        }

        /// <summary>
        /// Gets all back references to this objects
        /// </summary>
        /// <seealso cref="BackReferences"/>
        /// <value>The Back References</value>
        public virtual IHmiObjectHandleEnumerable BackRefs
        {
            get
            {
                if (CoreObject == null)
                {
                    return null;
                }
                // A new wrapper over the current core back references is built on each read,
                // scoped to this object's device.
                HmiObjectCollectionParams par =
                    new HmiObjectCollectionParams(true, true, null, Device);
                return new SimpleCoreCollectionWrapper(CoreObject.BackReferences(), par);
            }
        }

        /// <summary>
        /// Gets the back references.
        /// </summary>
        /// <value>The back references.</value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public IHmiObjectReferences BackReferences
        {
            get
            {
                // The reference collections are created on first access and then reused.
                if (backReferences == null)
                {
                    backReferences = new HmiObjectReferences(this, false);
                }
                return backReferences;
            }
        }

        /// <summary>
        /// Gets the forward references.
        /// </summary>
        /// <value>The forward references.</value>
        [System.ComponentModel.BrowsableAttribute(true)]
        [NotScan]
        public IHmiObjectReferences ForwardReferences
        {
            get
            {
                if (forwardReferences == null)
                {
                    forwardReferences = new HmiObjectReferences(this, true);
                }
                return forwardReferences;
            }
        }

        /// <summary>
        /// Gets or sets the comment (return it of current culture).
        /// </summary>
        /// <value>The comment (in current culture).</value>
        /// <remarks>
        /// <para>NOTE: When object is read only and comment it set an InvalidUserActionAccessingReadOnlyException will be raised.</para>
        /// <para>Use the PrepareModification() of this object to get an modifiable item.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Comment")]
        [System.ComponentModel.Description("Comment")]
        [UseCoreTextPropertyAdapter]
        public virtual string Comment
        {
            get
            {
                return CoreAttributes.Comment[Context.CultureManager.EditingCulture];
            }
            set
            {
                // The category is set before the text is stored, so a new comment carries the
                // comment text category whenever the context provides one.
                if (Comment != value)
                {
                    CoreTextAttribute text = CoreAttributes.Comment;

                    // A missing comment attribute is replaced by a new text, so the first write
                    // also creates the attribute.
                    if (null == text)
                    {
                        text = new CoreTextAttribute();
                    }

                    SetCommentTextCategoryIfNeccessary(text);
                    text[Context.CultureManager.EditingCulture] = value;

                    CoreAttributes.Comment = text;
                }
            }
        }

        private void SetCommentTextCategoryIfNeccessary(CoreTextAttribute comment)
        {
            // An existing category is kept. When the category service has no comment category, the
            // text stays without one.
            if (null != comment.GetCategory(CoreObject))
            {
                return;
            }

            ICoreObject commentCategory = HmiTextCategoryService.GetCategory(
                "HMICommentTC",
                Manager.Context.PeCoreContext,
                PeNameService,
                CoreObject);

            if (null == commentCategory)
            {
                return;
            }

            comment.UseCategory(commentCategory);
        }

        protected ICommonTextDataAccess TextDataAccess
        {
            get
            {
                if (null == m_textObjectDataAccess)
                {
                    m_textObjectDataAccess = DoCreateTextDataAccess();
                }

                return m_textObjectDataAccess;
            }
        }

        /// <summary>
        /// The expert/display comment (PERF/SAFE: Wrapper around docu access)
        /// </summary>
        /// <value>The expert display comment.</value>
        public Automation.ObjectFrame.CoreTextAttribute CommentAsCoreTextAttribute
        {
            get { return CoreAttributes.Comment; }
            set { CoreAttributes.Comment = value; }
        }

        /// <summary>
        /// Set docu separated by culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="comment">The comment.</param>
        public void SetComment(CultureInfo culture, string comment)
        {
            if (null == culture)
            {
                // A null culture means the editing culture, the same culture the Comment property
                // uses.
                culture = Context.CultureManager.EditingCulture;
            }
            // Unlike the Comment setter, this path does not create a missing text attribute.
            var text = CommentAsCoreTextAttribute;
            text[culture] = comment;

            SetCommentTextCategoryIfNeccessary(text);

            CoreAttributes.Comment = text;
        }

        /// <summary>
        /// Sets the comment with a specified culture.
        /// </summary>
        /// <param name="culture">The culture using its string identifier to get the culture info.</param>
        /// <param name="comment">The comment to set.</param>
        public void SetComment(string culture, string comment)
        {
            // The culture name must be known to the framework, or CultureInfo throws.
            SetComment(CultureInfo.GetCultureInfo(culture), comment);
        }

        #endregion Container/Instance/Types

        #region Helper methods

        /// <summary>
        /// Deletes the core object in a directly undoable manner (used for example for M+ <see cref="CommonServices"/> deletion)
        /// <br/>
        /// NOTE: Derived classes have to call SuspendEvents() BEFORE the first delete call and ResumeEvents BEFORE the last
        /// call and have to fire the target events AFTER calling ResumeEvents.
        /// </summary>
        /// <param name="coreObject">Core object to be deleted.</param>
        protected void DeleteCoreObject(ICoreObject coreObject)
        {
            // A null core object is ignored. Without a delete service in the context, nothing is
            // deleted either.
            if (null == coreObject) return;

            ICoreObjectDelete deleteService = Context.CoreObjectDeleter;
            if (null != deleteService)
            {
                deleteService.Delete(coreObject);
            }
        }

        #endregion Helper methods

        #region Editing

        /// <summary>
        /// Marks the object for deletion. Commit must be called on the parent container to make the dleete persistent. To cancel
        /// call Reset on this object.
        /// </summary>
        public virtual void Delete()
        {
            m_CoreObject.Delete();
        }

        /// <summary>
        /// Moves the specified new parent.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        public virtual void Move(HmiObjectHandle newParent)
        {
            if (Parent != newParent)
            {
                ICoreObject coreObj = null != newParent ? newParent.CoreObject : null;
                // A null parent handle passes a null core parent to the move.
                Context.PeCoreContext.MoveObjects(new[] { CoreObject }, coreObj);
            }
        }

        /// <summary>
        /// Moving by path is not supported.
        /// </summary>
        /// <param name="path">The path to move this object.</param>
        public virtual void Move(string path)
        {
            var exMsg = "Move with a path will no longer be supported.";
            // Path moves always throw. Only handle-based moves are supported.
            throw new NotSupportedException(exMsg);
        }

        #endregion Editing

        #region Core setting

        /// <summary>
        /// Gets or sets a value indicating whether this instance is undeletable.
        /// </summary>
        /// <value>
        /// 	<b>true</b> if this instance is undeletable; otherwise, <b>false</b>.
        /// </value>
        [NotScan]
        public virtual bool IsUndeletable
        {
            get
            {
                // The core undeletable flag and the HMI undeletable expando flag are combined with
                // OR. The setter writes only the core flag, so setting false can still leave the
                // getter true while the HMI flag is set.
                return CoreAttributes.IsUndeletable || IsHmiUndeletable;
            }
            set
            {
                // The comparison uses the combined getter. When only the HMI flag makes the object
                // undeletable, a call with true never writes the core flag.
                if (IsUndeletable != value)
                {
                    // Set for u/k/h/t
                    CoreAttributes.IsUndeletable = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is constant.
        /// </summary>
        /// <value>
        /// 	<b>true</b> if this instance is constant; otherwise, <b>false</b>.
        /// </value>
        [NotScan]
        public bool IsConstant
        {
            get
            {
                return CoreAttributes.IsConstant;
            }
            set
            {
                if (IsConstant != value)
                {
                    // Assigning the current value skips the internal constant setter.
                    this.InternalSetConstant(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a HMI constant.
        /// </summary>
        /// <value>
        /// 	<b>true</b> if this instance is constant; otherwise, <b>false</b>.
        /// </value>
        [NotScan]
        public bool IsHmiConstant
        {
            get
            {
                object value = CoreExpandoAttributes.GetAttribute("Simatic.Hmi.Common.Base.IsHmiConstant");

                // A missing or non-boolean expando value counts as false. Only a stored boolean
                // true makes the object an HMI constant.
                return (value is bool && ((bool)value));
            }
            set
            {
                CoreExpandoAttributes.SetAttribute("Simatic.Hmi.Common.Base.IsHmiConstant", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a HMI undeletable.
        /// </summary>
        /// <value>
        /// 	<b>true</b> if this instance is undeletable; otherwise, <b>false</b>.
        /// </value>
        [NotScan]
        public bool IsHmiUndeletable
        {
            get
            {
                object value = CoreExpandoAttributes.GetAttribute("Simatic.Hmi.Common.Base.IsHmiUndeletable");

                // As with the constant flag, a missing or non-boolean expando value counts as
                // false here.
                return (value is bool && ((bool)value));
            }
            set
            {
                CoreExpandoAttributes.SetAttribute("Simatic.Hmi.Common.Base.IsHmiUndeletable", value);
            }
        }



        #endregion Core setting

        #region Meta info

        /// <summary>
        /// Gets or sets the creator id.
        /// </summary>
        /// <value>The creator id.</value>
        public virtual System.Int32 CreatorId
        {
            get
            {
                int result;
                // A failed parse leaves the result at 0, so an empty or non-numeric author reads
                // as creator id 0.
                System.Int32.TryParse(CoreAttributes.Author, out result);
                return result;
            }
            set
            {
                // The id is stored as its decimal string in the current culture, and the attribute
                // is written only when that string differs from the stored author.
                var val = value.ToString();
                if (CoreAttributes.Author != val)
                {
                    CoreAttributes.Author = val;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="HmiObject"/> is internal.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsInternal
        {
            get
            {
                return CoreAttributes.IsInternal;
            }
            set
            {
                if (IsInternal != value)
                {
                    // Set for u/k/h/t
                    CoreAttributes.IsInternal = value;
                }
            }
        }

        /// <summary>
        /// Gets the creation time of this object.
        /// </summary>
        /// <value>The creation time.</value>
        [NotScan]
        public virtual System.DateTime CreationTime
        {
            // Core times are converted to local time on every read.
            get { return CoreAttributes.CreationTime.ToLocalTime(); }
        }

        /// <summary>
        /// Gets the last modified time of this object.
        /// </summary>
        /// <value>The modified time.</value>
        public virtual System.DateTime ModifiedTime
        {
            get { return CoreAttributes.ModifiedTime.ToLocalTime(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is creating.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsCreating
        {
            get
            {
                return m_IsCreating;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is modified.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsModified
        {
            get
            {
                return CoreAttributes.IsModified;
            }
        }

        /// <summary>
        /// Only stubs are containedby this HmiObject - there is only an empty HmiObject (HmiObject because this is for internlal
        /// reasons)
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public bool CreatedAsEmptyBL
        {
            get
            {
                return m_CreatedAsEmptyBL;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is locked.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is locked; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsLocked
        {
            get
            {
                return CoreAttributes.IsWriteLocked;
            }
        }

        /// <summary>
        /// (Correctly) Indicates whether this object is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.BrowsableAttribute(false)]
        [NotScan]
        public virtual bool IsReadOnly
        {
            get
            {
                // The local flag starts from three sources: the core object's own read-only state,
                // the value last given to the setter, and the HMI constant expando flag. The
                // library check below runs only when none of these has already made the object
                // read-only.
                bool isReadOnly = CoreObject.IsReadOnly || this.isReadOnly || IsHmiConstant;
                if (!isReadOnly && Context != null && Context.PeWorkingContext != null)
                {
                    WorkingContextEnvironment workingContextEnvironment =
                        Context.PeWorkingContext.WorkingContextEnvironment;

                    if (WorkingContextEnvironment.Library == workingContextEnvironment)
                    {
                        ICoreObject coreObjEnv = CoreAttributes.Environment;

                        if (null != coreObjEnv)
                        {
                            Siemens.Automation.ObjectFrame.Meta.IObjectTypeInfo objTypeInfo =
                                coreObjEnv.GetObjectType();

                            if (null != objTypeInfo)
                            {
                                // The provider is loaded by name on every read of this property
                                // and is used without a null check. If the load yields something
                                // that is not this interface, the import check below throws.
                                Siemens.Automation.CommonServices.Library.ILibraryImportActiveStateProvider libImpActiveStateProvider =
                                    Context.PeWorkingContext.ParentWorkingContext.DlcManager.Load(
                                        "Siemens.Automation.CommonServices.Library.CommandHandling.LibraryImportActiveStateProviderDlc")
                                        as Automation.CommonServices.Library.ILibraryImportActiveStateProvider;
                                // An import or migration in this context, or a library import
                                // reported by the provider, returns false at once. During such an
                                // import this bypasses even the core read-only, setter and HMI
                                // constant flags that were already false here. Outside an import,
                                // a library object is read-only exactly when its environment is of
                                // the master copy data type.
                                if (!Context.IsImportActive
                                    && !Context.IsMigrationActive
                                    && !libImpActiveStateProvider.IsImportActive)
                                {
                                    isReadOnly =
                                        objTypeInfo.IsTypeOf(
                                            "Siemens.Automation.DomainModel.LibraryMasterCopyData");
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return isReadOnly;

            }
            set
            {
                // The setter only changes the local flag. The getter still combines that flag with
                // the core read-only state, the HMI constant flag and the library rule, so setting
                // false does not guarantee that the getter returns false.
                isReadOnly = value;
            }
        }

        #endregion Meta info

        #endregion IHmiObject
    } // class
} // namespace
