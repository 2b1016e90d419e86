/*
 * Implements the business-logic side of an HMI object that wraps a framework core object. A static
 * lookup resolves non-persistent property names to live values and can copy them through a
 * type-based cloning policy. Services and attribute sets are read from the object's Context and
 * core object, and the attribute sets are cached until the core object is detached or replaced.
 * Framework hook interfaces forward copy, delete, move, flush and link-change calls to protected
 * virtual Do* methods that subclasses override. OnInitialize runs a fixed sequence of create,
 * copy, script or prototype initialization, then parent notification, then ClearCaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.DataExchange;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.Multiuser;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.Utilities;
using Siemens.Welrator.AlarmServices.Interfaces;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Automation.Features;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.BL.Common;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Automation.SearchReplace.BL;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
  public abstract partial class HmiObject : IDeviceProvider, IHmiObject, IHmiBusinessLogicObject, IHmiObjectNavigation, IHmiObjectContainer, 
      IHmiObjectCopySupport, IHmiObjectState, IHmiObjectEvents, IHmiObjectEventsHook, 
      IAdditionalFilter, IPropertyAccess, IPropertyValid, 
      IInitData, IPropertyAccessRaw, IHmiObjectResources, IHmiObjectManagerResources, IHmiBaseInfo, IHmiObjectInfo, 
      IHmiObjectGeneratorSettings, IHmiObjectParentNotification, IBusinessLogicObject, 
      IExtendedServiceProvider, IHmiOpenLinkSupport, ICommonReset, IInitializeHook, 
      ICoreHook, ICanCopyHook, ICopyHook, ICanDeleteHook, 
      IDeletingHook, IDeleteHook, ICanMoveHook, IMovingHook, IMoveHook, 
      IFlushHook, ILinkChangingHook, IObjectChangingHook, IObjectChangedHook, 
      ICanInsertHook, IInsertHook, IRelinkTextualReferenceHook, ICoreDynamic, IPropertyContainerForwarder, 
      IPropertyContainerExtender, IBrowsableExtender, 
      IOpenLinkSupport, IServiceProvider, IEventNotification, IBusinessLogicNotification, IRebuildCache, IExpandoKeyCachingController
  {
    #region Static members
    /// <summary>
    /// Looks up a non-persistent property by name on the given object and reports the outcome
    /// through propertyResult. When the name is unknown or hmiObject is null it returns null with
    /// PropertyNotExist. Many cases return their value at once and skip the cloning step at the
    /// end. When cloneReference is true, the context, device, manager, manager host, proxy and
    /// instance proxy cases give ReferenceCloningError and a null value instead of being copied.
    /// </summary>
    public static object GetBaseProperty(IHmiObject hmiObject, string propertyName, out PropertyResults propertyResult, bool cloneReference)
    {
      object propertyValue = null;
      propertyResult = PropertyResults.PropertyNotExist;

      if (null == hmiObject)
      {
        return null;
      }

      // A negative index from the name table means the name is not a known non-persistent
      // property. The switch is then skipped, and the method returns null with PropertyNotExist
      // still set.
      NonPersistentPropertyNames nameId = (NonPersistentPropertyNames)NonPersistentPropertyNameToIndex.ToIndex(propertyName);
      if (0 <= nameId)
      {
        propertyResult = PropertyResults.Successfull;
        // Most cases read the value from BaseHmiObject cast to HmiObject. A few read it from the
        // passed object itself, as Handle, Target and FullName do.
        switch (nameId)
        {
          // Only BackReferences, ForwardReferences and Properties, plus reference cases with
          // cloneReference false, break out of the switch. Only those values reach the cloning
          // block below.
          case NonPersistentPropertyNames.BackReferences:
            propertyValue = hmiObject.BackReferences;
            if (null != propertyValue)
            {
              IHmiObjectReferences backReferences = (IHmiObjectReferences)propertyValue;
              int count = backReferences.Count;
            }
            break;
          case NonPersistentPropertyNames.BackRefs:
            return hmiObject.BackRefs;
          case NonPersistentPropertyNames.ChildContainer:
            return ((HmiObject)hmiObject.BaseHmiObject).ChildContainer;
          case NonPersistentPropertyNames.IsConstant:
            return ((HmiObject)hmiObject.BaseHmiObject).IsConstant;
          case NonPersistentPropertyNames.Container:
            return ((HmiObject)hmiObject.BaseHmiObject).Container;
          // The context cannot be copied. Asking for a cloned reference reports
          // ReferenceCloningError, leaves the value null, and the cloning block below is skipped.
          case NonPersistentPropertyNames.Context:
            if (!cloneReference)
            {
              propertyValue = hmiObject.Context;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.CreationTime:
            return ((HmiObject)hmiObject.BaseHmiObject).CreationTime;
          case NonPersistentPropertyNames.IsCreating:
            // The creating, deleted and read-only flags are read through IHmiObjectState on the
            // passed object, not on its base object.
            return (hmiObject as IHmiObjectState).IsCreating;
          case NonPersistentPropertyNames.CreatorId:
            return ((HmiObject)hmiObject.BaseHmiObject).CreatorId;
          case NonPersistentPropertyNames.IsDeleted:
            return (hmiObject as IHmiObjectState).IsDeleted;
          case NonPersistentPropertyNames.DeviceHandle:
            return hmiObject.DeviceHandle;
          case NonPersistentPropertyNames.Target:
            return hmiObject.Target;
          case NonPersistentPropertyNames.Device:
            if (!cloneReference)
            {
              propertyValue = hmiObject.Device;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.ForwardReferences:
            propertyValue = hmiObject.ForwardReferences;
            break;
          case NonPersistentPropertyNames.FullName:
            return hmiObject.FullName;
          case NonPersistentPropertyNames.Handle:
            return hmiObject.Handle;
          case NonPersistentPropertyNames.HmiType:
            return hmiObject.HmiType;
          case NonPersistentPropertyNames.InstanceProxy:
            if (!cloneReference)
            {
              propertyValue = hmiObject.InstanceProxy;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.IsInternal:
            return ((HmiObject)hmiObject.BaseHmiObject).IsInternal;
          case NonPersistentPropertyNames.ModifiedTime:
            return ((HmiObject)hmiObject.BaseHmiObject).ModifiedTime;
          case NonPersistentPropertyNames.IsLocked:
            return ((HmiObject)hmiObject.BaseHmiObject).IsLocked;
          case NonPersistentPropertyNames.Manager:
            if (!cloneReference)
            {
              propertyValue = hmiObject.Manager;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.ManagerHost:
            if (!cloneReference)
            {
              propertyValue = hmiObject.ManagerHost;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.IsModified:
            return ((HmiObject)hmiObject.BaseHmiObject).IsModified;
          case NonPersistentPropertyNames.Name:
            return ((HmiObject)hmiObject.BaseHmiObject).Name;
          case NonPersistentPropertyNames.Parent:
            return ((HmiObject)hmiObject.BaseHmiObject).Parent;
          case NonPersistentPropertyNames.PeSubType:
            return ((HmiObject)hmiObject.BaseHmiObject).PeSubType;
          // This is the only case that casts the base object with `as`. A base object that is not
          // an HmiObject yields PropertyNotExist here instead of a cast exception.
          case NonPersistentPropertyNames.Properties:
            HmiObject objecyBackend = hmiObject.BaseHmiObject as HmiObject;
            if(null != objecyBackend)
            {
              propertyValue = objecyBackend.Properties;
            }
            else
            {
              propertyResult = PropertyResults.PropertyNotExist;
            }
            break;
          case NonPersistentPropertyNames.IsPrototype:
            return ((HmiObject)hmiObject.BaseHmiObject).IsPrototype;
          case NonPersistentPropertyNames.Proxy:
            if (!cloneReference)
            {
              propertyValue = hmiObject.Proxy;
            }
            else
            {
              propertyResult = PropertyResults.ReferenceCloningError;
            }
            break;
          case NonPersistentPropertyNames.IsReadOnly:
            return (hmiObject as IHmiObjectState).IsReadOnly;
          case NonPersistentPropertyNames.SubType:
            return hmiObject.SubType;
          case NonPersistentPropertyNames.TechnologicalName:
            return hmiObject.TechnologicalName;
          case NonPersistentPropertyNames.IsUndeletable:
            return hmiObject.IsUndeletable;
          case NonPersistentPropertyNames.UserFriendlyName:
            return hmiObject.UserFriendlyName;
          // Enum values without a case are treated like unknown names.
          default:
            propertyResult = PropertyResults.PropertyNotExist;
            return null;
        }
      }

      // Only values that broke out of the switch with a successful result get here.
      // CloneReferenceType returns null for a null input and throws for unsupported types. So a
      // ReferenceCloningError at this point means the property value itself was null.
      if (propertyResult == PropertyResults.Successfull)
      {
        if (cloneReference)
        {
          // we have to create a clone of the property value
          propertyValue = CloneReferenceType(propertyValue);
          if (null == propertyValue)
          {
            propertyResult = PropertyResults.ReferenceCloningError;
          }
        }
      }
      return propertyValue;
    }

    /// <summary>
    /// Applies a per-type copy policy. Values treated as immutable or shared are returned as the
    /// same instance: value types, strings, Type, handles, core objects, multi-language strings and
    /// core arrays. Fonts and other cloneable arrays are cloned, and any other type throws
    /// CloneReferenceTypeException. For example, an int[] {1, 2} comes back as a new array holding
    /// 1 and 2, while a List&lt;int&gt; throws.
    /// </summary>
    public static object CloneReferenceType(object source)
    {
      if (null == source)
      {
        return null;
      }

      // A boxed value type is returned as the same box. Copy semantics apply once it is unboxed.
      if (source.GetType().IsValueType)
      {
        return source;
      }

      if (source is string)
      {
        return source;
      }
      // string[] and Type[] are tested before the general Array branch, so these arrays are shared
      // instead of copied.
      if(source is string[])
      {
        return source;
      }
      if (source is MultiLanguageString)
      {
        return source;
      }

      if (source is Type)
      {
        return source;
      }
      if(source is Type[])
      {
        return source;
      }

      if (source is HmiObjectHandle)
      {
        return source;
      }

      if (source is ICoreObject)
      {
        return source;
      }

      // A Font is copied through ICloneable, so the caller gets its own Font instance.
      if (source is Font)
      {
        return (source as ICloneable).Clone();
      }

      if (source is IHmiObjectHandleEnumerable)
      {
        return source;
      }

      if (source is CoreArray)
      {
        return source;
      }

      // Array.Clone makes a shallow copy. Element objects stay shared between the source and the
      // copy.
      if (source is Array && source is ICloneable)
      {
        return (source as ICloneable).Clone();
      }

      // Every type not matched above ends here, so callers must handle the exception or avoid
      // asking for clones of such values.
      throw new CloneReferenceTypeException(source, null);
    }

    /// <summary>
    /// Returns true when a property is marked NotCloned, either in the descriptor's attribute
    /// collection or in inherited reflection attributes on the PropertyInfo. Either argument may be
    /// null; with both null the result is false.
    /// </summary>
    public static bool CheckNotClonedAttribute(System.ComponentModel.MemberDescriptor descriptor, PropertyInfo propertyInfo)
    {
      // Now check all statically defined properties.
      if (null != descriptor)
      {
        if (descriptor.Attributes.Contains(notClonedAttribute))
        {
          return true;
        }
      }
      if (null != propertyInfo)
      {
        object[] attributes = propertyInfo.GetCustomAttributes(typeof(NotClonedAttribute), true);
        // GetCustomAttributes is called with inherit set to true, so a NotCloned mark on an
        // overridden base property also counts.
        return (null != attributes) && (0 != attributes.Length);
      }

      return false;
    }

    /// <summary>
    /// Passes this assembly's factory type name to the shared constants helper, together with
    /// loadedOnly.
    /// </summary>
    public static bool HasHmiBL(ICoreObject coreObject, bool loadedOnly = false)
    {
      return HmiObjectConstants.HasHmiBL(coreObject, "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory", loadedOnly);
    }
    #endregion

    /// <summary>
    /// An object not attached to a manager reports unique names as true. Otherwise the manager's
    /// setting applies.
    /// </summary>
    public virtual bool HasUniqueNames
    {
      get
      {
        return m_Manager == null ? true : ((HmiObjectManager)m_Manager).HasUniqueNames;
      }
    }

    /// <summary>
    /// The base version ignores newParent and answers for the current state. Overrides can make the
    /// answer depend on the target parent before a move or insert.
    /// </summary>
    protected virtual bool WouldHaveUniqueNames(HmiObjectHandle newParent)
    {
      return HasUniqueNames;
    }

    public virtual Siemens.Automation.ObjectFrame.NameService.INameService PeNameService
    {
      get
      {
        return Context.PeNameService;
      }
    }

    protected Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad.IDeltaOnlineLoadService DeltaOnlineLoadService
    {
      get
      {
        return Context.DeltaOnlineService;
      }
    }

    [NotScan]
    public Siemens.Welrator.Hmi.Utah.Device.IDeviceProxyService DeviceProxyService
    {
      get
      {
        return Context.DeviceProxyService;
      }
    }

    [NotScan]
    public Siemens.Welrator.Hmi.Utah.Common.Services.IFormatterService FormatterService
    {
      get
      {
        return Context.FormatterService;
      }
    }
    
    /// <summary>
    /// Unlike the other service accessors here, this one returns null when Context is null instead
    /// of dereferencing it.
    /// </summary>
    [NotScan]
    public IEventManager EventManager
    {
      get
      { 
        if (null == Context)
        {
          return null;
        }
        return Context.EventManager;
      }
    }

    /// <summary>
    /// Gives null for objects whose SupportsDynamics is false, so callers must check for null
    /// before using dynamics.
    /// </summary>
    public Siemens.Welrator.Hmi.Utah.Dynamics.ICoreDynamicService DynamicService
    {
      get
      {
        if (SupportsDynamics)
        {
          return Context.DynamicService;
        }
        return null;
      }
    }

    public IConfiguration ConfigurationService
    {
      get
      {
        return Context.ConfigurationService;
      }
    }

    public ICommonObjectIdService CommonObjectIdService
    {
      get
      {
        return Context.CommonObjectIdService;
      }
    }

    /// <summary>
    /// HmiObject wants to add a backreference to the specified target.
    /// HmiObjects that override this have to call this BaseClass implemataion.
    /// </summary>
    /// <param name="handle">Target</param>
    protected internal virtual void BackReferenceAdded(HmiObjectHandle handle)
    {
      // Every reference add or remove raises the same internal "Flushed" change. The change is
      // only raised when the object is attached to a manager.
      if (null != m_Manager)
      {
        OnInternalObjectChanged("Flushed", true);
      }
    }

    /// <summary>
    /// Same pattern as BackReferenceAdded, for references that this object holds to others.
    /// </summary>
    protected internal virtual void ForwardReferenceAdded(HmiObjectHandle handle)
    {
      if (null != m_Manager)
      {
        OnInternalObjectChanged("Flushed", true);
      }
    }

    protected internal virtual void BackReferenceRemoved(HmiObjectHandle handle)
    {
      if (null != m_Manager)
      {
        OnInternalObjectChanged("Flushed", true);
      }
    }

    protected internal virtual void ForwardReferenceRemoved(HmiObjectHandle handle)
    {
      if (null != m_Manager)
      {
        OnInternalObjectChanged("Flushed", true);
      }
    }

    /// <summary>
    /// Factory hook that builds text access from the current Context and core object. Subclasses
    /// override it to supply a different implementation.
    /// </summary>
    protected virtual ICommonTextDataAccess DoCreateTextDataAccess()
    {
      return new CommonTextDataAccess(Context, CoreObject);
    }

    /// <summary>
    /// Resolves the device-specific proxy through a fixed chain. The chain is: no manager, then a
    /// type-level proxy manager, then a validation proxy, then the cached proxy for the same device
    /// type, then the device validity check, then creation. device must implement IDeviceType,
    /// because it is cast to that interface for its type identifier.
    /// </summary>
    private bool TryGetInstanceProxy(bool createProxy, out IHmiObject instanceProxy, IHmiObject device)
    {
      instanceProxy = null;
      // This returns true while instanceProxy stays null, so success here does not promise a
      // proxy.
      if (null == m_Manager)
      {
        // possibly just deserialized
        return true;
      }

      // return this object, if it is used as a static proxy in engineering.
      if (ProxyTypes.Type == m_Manager.ManagerInfo.ProxyType)
      {
        instanceProxy = this;
        return true;
      }

      // A validation proxy set on the object takes priority over any cached or device-specific
      // proxy.
      if (null != m_ValidationProxy)
      {
        instanceProxy = m_ValidationProxy;
        return true;
      }

      // The cached proxy belongs to one device type identifier. For example, a proxy cached for
      // type A is dropped when the call is for type B, and the code goes on to check validity for
      // B.
      if (m_CurrentDeviceTypeIdentifier != ((IDeviceType)device).DeviceTypeIdentifier)
      {
        m_CurrentProxy = null;
      }
      if (null != m_CurrentProxy)
      {
        instanceProxy = m_CurrentProxy;
        return true;
      }

      // When the core object's type is not valid on this device, the method returns false and no
      // proxy is created.
      if (!DeviceProxyService.IsCoreTypeValidOnDevice(device, CoreObject.GetObjectType().FullName))
      {
        return false;
      }

      // In probe mode the method only asks whether a proxy type exists. It creates nothing and
      // leaves the cache and identifier untouched.
      if (!createProxy)
      {
        // exist?
        Type proxyType = ((HmiObjectManager)m_Manager).GetProxyType(this);
        return null != proxyType;
      }

      // The identifier is stored before the proxy is fetched. A later call for the same device
      // type then returns m_CurrentProxy, unless that proxy is null, in which case creation is
      // tried again.
      m_CurrentDeviceTypeIdentifier = ((IDeviceType)device).DeviceTypeIdentifier;
      m_CurrentProxy = ((HmiObjectManager)m_Manager).GetDeviceProxy(this);
      instanceProxy = m_CurrentProxy;
      return null != instanceProxy;
    }

    protected bool SettingCurrentState
    {
      get
      {
        return settingCurrentState;
      }
      set
      {
        settingCurrentState = value;
      }
    }

    /// <summary>
    /// The attribute is written only when the value differs, so setting the same value does not
    /// touch the attribute set.
    /// </summary>
    protected void InternalSetConstant(bool set)
    {
      if (CoreAttributes.IsConstant != set)
      {
        CoreAttributes.IsConstant = set;
      }
    }

    /// <summary>
    /// The setter assigns the field directly. Unlike the CoreObject setter, it does not run
    /// DetachCoreObject or AttachCoreObject and does not reset cached fields.
    /// </summary>
    [Browsable(false)]
    [NotScan]
    public virtual ICoreObject Properties
    {
      get { return m_CoreObject; }
      set{ m_CoreObject=value;}
    }

    /// <summary>
    /// Uses the object's Name, so display and debug output show the object name.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
    
    /// <summary>
    /// Goes through the core object's IServiceProvider to its IPropertyContainer. It returns null
    /// when the core object is not a service provider, offers no container, or has no adapter for
    /// the name.
    /// </summary>
    protected IPropertyAdapter GetPropertyAdapter(string name)
    {
      IPropertyAdapter propertyAdapter = null;
      IServiceProvider coreServiceProvider = CoreObject as IServiceProvider;
      if (null != coreServiceProvider)
      {
        IPropertyContainer propertyContainer = coreServiceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
        if (null != propertyContainer)
        {
          propertyAdapter = propertyContainer[name];
        }
      }
      return propertyAdapter;
    }

    /// <summary>
    /// Cached on first access. If there is no core object yet, it returns null and the lookup is
    /// tried again on the next access. SetCoreObjectInternal and DetachCoreObject reset this cache.
    /// </summary>
    protected Siemens.Automation.ObjectFrame.ICoreAttributes CoreAttributes
    {
      get
      {
        if (null == m_CoreAttributes)
        {
          m_CoreAttributes = m_CoreObject?.GetAttributeSet(typeof(ICoreAttributes)) as Siemens.Automation.ObjectFrame.ICoreAttributes;
        }
        return m_CoreAttributes;
      }
    }

    /// <summary>
    /// Wraps the raw expando attribute set in ExpandoAttributeSetWrapper, passing this object, and
    /// caches the wrapper. It reads m_CoreObject without a null check, so it needs an attached core
    /// object.
    /// </summary>
    protected Siemens.Automation.ObjectFrame.IGenericAttributeSet CoreExpandoAttributes
    {
      get
      {
        if (null == m_CoreExpandoAttributes)
        {
          m_CoreExpandoAttributes = new ExpandoAttributeSetWrapper(m_CoreObject.GetAttributeSet(typeof(ICoreExpandoAttributes)) as Siemens.Automation.ObjectFrame.IGenericAttributeSet, this);
        }
        return m_CoreExpandoAttributes;
      }
    }

    protected Siemens.Automation.ObjectFrame.IGenericAttributeSet AdditionalAttributes
    {
      get
      {
        if (null == m_AdditionalAttributes)
        {
          m_AdditionalAttributes = new ExpandoAttributeSetWrapper(m_CoreObject.GetAttributeSet(typeof(IAdditionalAttributes)) as Siemens.Automation.ObjectFrame.IGenericAttributeSet, this);
        }
        return m_AdditionalAttributes;
      }
    }

    /// <summary>
    /// Without a manager there is no static proxy, so the method returns null. Otherwise the
    /// manager resolves it with a null second argument.
    /// </summary>
    public IHmiObject GetStaticProxy()
    {
      if (null != Manager)
      {
        return (Manager as HmiObjectManager).GetStaticProxy(this, null);
      }

      return null;
    }

    /// <summary>
    /// Returns objects events. Creates them if necessary.
    /// </summary>
    /// <returns>Returns the object events.</returns>
    public IHmiObjectEvents GetObjectEvents()
    {
      if (null == m_Events)
      {
        CreateEvents();
      }
      return m_Events;
    }

    /// <summary>
    /// Asks the manager for the events without creating new ones (flag false). It returns whether
    /// events are now present, so Events can still return null when there is no manager or the
    /// manager has none.
    /// </summary>
    private bool EnsureEventsCreated()
    {
      if (m_Events == null && Manager != null)
      {
        m_Events = ((HmiObjectManager)Manager).GetObjectEvents(this, false) as ObjectEvents;
      }
      return m_Events != null;
    }

    /// <summary>
    /// Creates the events.
    /// </summary>
    private void CreateEvents()
    {
      m_Events = new ObjectEvents(this);
      // Replays the pending suspend count on the new events, so they start at the same suspension
      // depth. For example, a counter of 2 calls SuspendEvents twice.
      for (int counter = 0; counter < m_SuspendEventsCounter; counter++)
      {
        m_Events.SuspendEvents();
      }
      if (null != Manager)
      {
        ((HmiObjectManager)Manager).ObjectEventsChanged(this, m_Events);
      }
    }

    /// <summary>
    /// Make sure the Object events are still valid i.e. have listeners attached 
    /// (in shutdown scenario all listeners might have gone while events still need to be fired)
    /// and remove them if not (object could live).
    /// </summary>
    private void CheckObjectEvents()
    {
      // While the core context is closing, events are kept even without listeners, because they
      // may still need to fire.
      if (!Context.PeCoreContext.IsOpen)
      {
        // we are in shudown, leave events alone and en masse (and hope everything will still work)
        return;
      }

      // Events with no listeners are unregistered from the manager first and then dropped. A later
      // GetObjectEvents call creates a fresh set.
      if (m_Events != null && !m_Events.ListenersAttached)
      {
        if (Manager != null)
        {
          ((HmiObjectManager)Manager).ObjectEventsChanged(this, null);
        }
        m_Events = null;
      }
    }

    /// <summary>
    /// Goes through EnsureEventsCreated, not GetObjectEvents. It may return null instead of
    /// creating a new ObjectEvents locally.
    /// </summary>
    protected ObjectEvents Events
    {
      get
      {
        EnsureEventsCreated();
        return m_Events;
      }
    }

    /// <summary>
    /// Clears the cached attributes, parent, target and handle before switching, so none of them
    /// stay tied to the previous core object. Unlike DetachCoreObject, it does not clear the
    /// attribute sets or run AttachCoreObject.
    /// </summary>
    protected void SetCoreObjectInternal(ICoreObject coreObject)
    {
      m_CoreAttributes = null;
      m_Parent = null;
      m_Target = null;
      m_Handle = null;

      m_CoreObject = coreObject;
    }

    /// <summary>
    /// Order matters. The cached fields and attribute sets are cleared while m_CoreObject is still
    /// set, and the reference is dropped last.
    /// </summary>
    protected virtual void DetachCoreObject()
    {
      m_CoreAttributes = null;
      m_Parent = null;
      m_Target = null;
      m_Handle = null;
      DoClearAllAttributeSets();
      m_CoreObject = null;
    }

    #region IBusinessLogicObject members
    /// <summary>
    /// Changing the core object runs a full detach and attach. For example, replacing A with B
    /// calls DetachCoreObject for A and then AttachCoreObject(B). Assigning null only detaches.
    /// </summary>
    public ICoreObject CoreObject
    {
      get
      {
        return m_CoreObject;
      }
      set
      {
        // Assigning the same instance is a no-op, so caches are not cleared needlessly.
        if (value == m_CoreObject)
        {
          return;
        }

        if (null != m_CoreObject)
        {
          DetachCoreObject();
        }

        if (null != value)
        {
          AttachCoreObject(value);
        }
      }
    }
    #endregion

    #region IBusinessLogicHook member
    /// <summary>
    /// Explicit hook implementations forward to protected virtual Do* methods. By default the base
    /// class allows copy, delete and move.
    /// </summary>
    bool ICanCopyHook.OnCanCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
    {
      return DoCanCopy(action, sourceObject, targetObject, copyContext);
    }

    protected virtual bool DoCanCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
    {
      return true;
    }

    bool ICanDeleteHook.OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext)
    {
      return DoCanDelete(objectToDelete, deleteContext);
    }

    protected virtual bool DoCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext)
    {
      return true;
    }

    bool ICanMoveHook.OnCanMove(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
      return DoCanMove(action, moveObject, copyContext);
    }

    protected virtual bool DoCanMove(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
      return true;
    }

    /// <summary>
    /// The active copy data is published on the context while DoCopy runs. The finally block clears
    /// it again, even if DoCopy throws.
    /// </summary>
    void ICopyHook.OnCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
    {
      ((ContextBase)Context).SetActiveHook(new ActiveCopyHookData(sourceObject, targetObject, copyContext));
      try
      {
        DoCopy(action, sourceObject, targetObject, copyContext);
      }
      finally
      {
        ((ContextBase)Context).SetActiveHook(null);
      }
    }

    protected virtual void DoCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
    {
    }

    /// <summary>
    /// Initialization sequence for a new core object. Name and "$_CopySource" are taken from a
    /// dictionary-typed custom initializer and applied before any Do* hook runs. Persistent objects
    /// then go through create or copy initialization, name validation, script attribute application
    /// and parent notification. Transient objects get prototype initialization instead. Caches are
    /// cleared last on both paths.
    /// </summary>
    void IInitializeHook.OnInitialize(ICoreObject createdObject, IInitializeParams initParams)
    {
      if (null == createdObject)
      {
        throw new ArgumentNullException("createdObject");
      }
      IDictionary<string,object> customInitializer = null;
      IHmiObject copySource = null;
      // A missing initParams, or a custom initializer that is not an IDictionary<string,object>,
      // leaves both the name and the copy source unset.
      if(null != initParams)
      {
        if(null != initParams.CustomInitializer)
        {
          if(initParams.CustomInitializer is IDictionary<string,object>)
          {
            customInitializer = (IDictionary<string,object>)initParams.CustomInitializer;
            if(customInitializer.ContainsKey("Name"))
            {
              Name = customInitializer["Name"] as string;
            }
            if(customInitializer.ContainsKey("$_CopySource"))
            {
              copySource = customInitializer["$_CopySource"] as IHmiObject;
            }
          }
        }
      }
      // Transient is tested on this object's CoreObject, not on the createdObject argument.
      if (!CoreObject.IsTransient)
      {
        // Create-only initialization is skipped for copies, so it runs only for objects made from
        // scratch.
        if (copySource == null) DoInitializeForCreateOnly(initParams);


        // DoInitialize runs on every persistent path. It receives a null source for new objects
        // and the copy origin for copies.
        DoInitialize(copySource, customInitializer);
        
        // The name is validated for script and import creation, but not while a migration is
        // active.
        if ((true == Context.IsScriptActive) || Context.IsImportActive)
        {
          // we are new
          // When scripting is active we look for the name attribute in flatinitializer of initparams
          // this is set when unmarshalling the script

          if(!Context.IsMigrationActive)
          {
            ValidateNameInInitializer(initParams);
          }
        }

        // Script, import and migration creation all push the unprocessed flat initializer values
        // onto the object's properties.
        if ((true == Context.IsScriptActive) || Context.IsImportActive || Context.IsMigrationActive)
        {
          // we are new
          // When scripting is active we look for the attributes in flatinitializer of initparams
          // this is set when unmarshalling the script
          DoInitializeInScriptMode(createdObject, initParams);
        }

        // The parent is notified only after all initialization steps, so handlers see a fully
        // initialized child.
        HmiObjectEventArgsCreator creator = new HmiObjectEventArgsCreator(this);
        IHmiObjectParentNotification notifyObject = GetNotifyParent("ObjectCreatedEvent", creator);
        if (null != notifyObject)
        {
          notifyObject.OnChildObjectCreated(this);
        }
      }
      else
      {
        // Prototype initialization gets only the custom initializer dictionary. It is null when
        // initParams did not carry a dictionary.
        DoInitializePrototype(customInitializer);
      }

      // resetting the cache
      ClearCaches();
    }

    protected virtual void ValidateNameInInitializer(IInitializeParams initParams)
    {
      // we are new
      // When scripting is active we look for the name attribute in flatinitializer of initparams
      // this is set when unmarshalling the script
      // Otherwise the name is looked up in the customInitializer
      if(null == initParams)
      {
        return;
      }

      // Lookup order: flat initializer with the qualified key, then its plain "Name" key, then the
      // custom initializer in the same order. The first match wins.
      bool nameFound = false;
      object name = null;
      if((IDictionary<string,object>)initParams.FlatInitializer != null)
      {
        if(((IDictionary<string,object>)initParams.FlatInitializer).ContainsKey("Siemens.Automation.ObjectFrame.ICoreAttributes.Name"))
        {
          name = ((IDictionary<string,object>)initParams.FlatInitializer)["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
          nameFound = true;
        }
        else if(((IDictionary<string,object>)initParams.FlatInitializer).ContainsKey("Name"))
        {
          name = ((IDictionary<string,object>)initParams.FlatInitializer)["Name"];
          nameFound = true;
        }
      }

      // The custom initializer is consulted only when the flat initializer gave no name.
      if (!nameFound && null != initParams.CustomInitializer)
      {
        IDictionary<string, object> customInitializer = initParams.CustomInitializer as IDictionary<string, object>;
        if(null != customInitializer)
        {
          if(customInitializer.ContainsKey("Siemens.Automation.ObjectFrame.ICoreAttributes.Name"))
          {
            name = customInitializer["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
            nameFound = true;
          }
          else if(customInitializer.ContainsKey("Name"))
          {
            name = customInitializer["Name"];
            nameFound = true;
          }
        }
      }
      HmiMultiLanguageString invalidReason;
      // Validation runs only when a name was found. A rejected name ends creation with a
      // non-recoverable exception carrying the invalid reason, while an absent name passes.
      if (nameFound && !((IPropertyValid)this).CanWrite("Name",name, true, out invalidReason, ValidationScenario.InvalidReasonRequired))
      {
        Context.HmiHelperService.ThrowNonRecoverableException(invalidReason);
      }
    }

    /// <summary>
    /// Applies each flat initializer entry that no earlier step has marked processed, provided the
    /// external property container has an adapter for its key. Entries without an adapter remain
    /// unprocessed.
    /// </summary>
    protected virtual void DoInitializeInScriptMode(ICoreObject createdObject, IInitializeParams initParams)
    {
      // we are new
      // When scripting is active we look for the attributes in flatinitializer of initparams
      // this is set when unmarshalling the script
      if(null != initParams)
      {
        IDictionary<string, object> flatInitializer = (IDictionary<string, object>)initParams.FlatInitializer;
        if(null != flatInitializer)
        {
          IExternalPropertyContainer extPropertyContainer = GetService(typeof(Siemens.Automation.Basics.DataBinding.IExternalPropertyContainer)) as Siemens.Automation.Basics.DataBinding.IExternalPropertyContainer;
          if (null != extPropertyContainer)
          {
            foreach (KeyValuePair<string, object> flatProperty in flatInitializer)
            {
              // The processed check and mark keep entries already handled, for example by another
              // hook, from being applied twice.
              if (!initParams.IsAttributeProcessed(flatProperty.Key))
              {
                IPropertyAdapter propertyAdapter = extPropertyContainer[flatProperty.Key];

                if (null != propertyAdapter)
                {
                  // The value is set without a command, then the key is marked so later processing
                  // of the same parameters skips it.
                  propertyAdapter.SetValueWithoutCommand(flatProperty.Value);
                  initParams.MarkAttributeProcessed(flatProperty.Key);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets properties by reflection from the manager's list of initial PropertyInfos. A property
    /// is set only when it belongs to this type, has a key in initData, and the value is null or
    /// type-compatible.
    /// </summary>
    protected virtual void DoInitializePrototype(IDictionary<string, object> initData)
    {
      // Initialization for Prototype objects from predefined attributes.
      // this mechanism is "flat". No deep initialization for attributes that are value types is supported since we do not deep clone at this point.
      if(null != initData && 0 < initData.Count)
      {
        // An empty or null initData skips the manager lookup entirely.
        IList allProperties = ((HmiObjectManager)Manager).GetInitialPropertyInfos(this);
        if (null != allProperties)
        {
          for(int pi=0;pi<allProperties.Count;pi++)
          {
            PropertyInfo flatProp = allProperties[pi] as PropertyInfo;
            // ReflectedType must be assignable from the runtime type, which filters out properties
            // listed for other object types.
            if((flatProp.ReflectedType.IsAssignableFrom(GetType())) && initData.ContainsKey(flatProp.Name))
            {
              object propVal = initData[flatProp.Name];
              // Incompatible values are skipped silently. For example, an int property receives
              // the boxed 100 but not the string "100", because no conversion is tried.
              if(null == propVal || flatProp.PropertyType.IsAssignableFrom(propVal.GetType()))
              {
                flatProp.SetValue(this,propVal,null);
              }
            }
          }
        }
      }
    }

    protected virtual void DoInitializeForCreateOnly(IInitializeParams initParams)
    {
    }

    protected internal virtual void DoInitialize(IHmiObject source, IDictionary<string, object> customInitializer)
    {
    }

    void IDeleteHook.OnDelete(ICoreObject deletedObject, IDeleteContext deleteContext)
    {
      DoDelete(deletedObject, deleteContext);
    }

    protected virtual void DoDelete(ICoreObject deletedObject, IDeleteContext deleteContext)
    {
    }

    /// <summary>
    /// The parent is told about the pending delete before DoDeleting runs, so UI listeners react
    /// while the object is still intact.
    /// </summary>
    void IDeletingHook.OnDeleting(ICoreObject deletedObject, IDeleteContext deleteContext)
    {
      // Notify UI about pending delete
      HmiObjectEventArgsCreator creator = new HmiObjectEventArgsCreator(this);
      IHmiObjectParentNotification notifyObject = GetNotifyParent("ObjectDeletedEvent", creator);
      if (null != notifyObject)
      {
        notifyObject.OnChildObjectDeleting(this);
      }

      DoDeleting(deletedObject, deleteContext);
    }

    protected virtual void DoDeleting(ICoreObject deletedObject, IDeleteContext deleteContext)
    {
    }

    #endregion
    
    #region IBusinessLogicFlushHook members


    /// <summary>
    /// Forwards to DoFlush, which subclasses override to report flush actions.
    /// </summary>
    Siemens.Automation.ObjectFrame.BusinessLogic.FlushAction IFlushHook.Flush(ICoreObject target, bool flushAll)
    {
      return DoFlush(target, flushAll);
    }

    protected virtual Siemens.Automation.ObjectFrame.BusinessLogic.FlushAction DoFlush(ICoreObject target, bool flushAll)
    {
      // Zero is the FlushAction value with no members set, so the base class asks the framework
      // for nothing on flush.
      return 0;
    }
    #endregion
    #region IBusinessLogicLinkChangingHook members
    /// <summary>
    /// A single event is wrapped in a one-element array, so overrides handle one signature for both
    /// hook overloads.
    /// </summary>
    void ILinkChangingHook.OnLinkChanging(ICoreObject changingObject, LinkChangingEventArgs eventArg)
    {
      DoLinkChanging(changingObject, new LinkChangingEventArgs[] { eventArg });
    }

    void ILinkChangingHook.OnLinkChanging(ICoreObject changingObject, LinkChangingEventArgs[] eventArgs)
    {
      DoLinkChanging(changingObject, eventArgs);
    }

    protected virtual void DoLinkChanging(ICoreObject changingObject, LinkChangingEventArgs[] eventArgs)
    {
    }
    #endregion
  }
}
