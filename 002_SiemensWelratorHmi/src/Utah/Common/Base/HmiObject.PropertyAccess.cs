using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Xml.Serialization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DataExchange;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
  /// <summary>
  /// Internal implementation class to realize the common behavior of all
  /// business logic objects in the system. Internal classes derived from this
  /// class will be instanciated by ObjectFrame to deal with the business logic
  /// of the associated core object. All HMI objects have to be derived
  /// from class HmiObject respektively HmiTextObject. They provide access to
  /// their properties reflecting the current state of the device.
  /// </summary>
  public abstract partial class HmiObject : IDeviceProvider, IHmiObject, IHmiBusinessLogicObject, IHmiObjectNavigation, IHmiObjectContainer, IHmiObjectCopySupport, 
  IHmiObjectState, IHmiObjectEvents, IHmiObjectEventsHook, IAdditionalFilter, IPropertyAccess, IPropertyValid,  IInitData, IPropertyAccessRaw, IHmiObjectResources, IHmiObjectManagerResources , IHmiBaseInfo, IHmiObjectInfo, IHmiObjectGeneratorSettings, IHmiObjectParentNotification, Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject, IExtendedServiceProvider, IHmiOpenLinkSupport, ICommonReset,
  Siemens.Automation.ObjectFrame.BusinessLogic.IInitializeHook, Siemens.Automation.ObjectFrame.BusinessLogic.ICoreHook, Siemens.Automation.ObjectFrame.BusinessLogic.ICanCopyHook, Siemens.Automation.ObjectFrame.BusinessLogic.ICopyHook,
  Siemens.Automation.ObjectFrame.BusinessLogic.ICanDeleteHook, Siemens.Automation.ObjectFrame.BusinessLogic.IDeletingHook, Siemens.Automation.ObjectFrame.BusinessLogic.IDeleteHook,
  Siemens.Automation.ObjectFrame.BusinessLogic.ICanMoveHook, Siemens.Automation.ObjectFrame.BusinessLogic.IMovingHook, Siemens.Automation.ObjectFrame.BusinessLogic.IMoveHook,
  Siemens.Automation.ObjectFrame.BusinessLogic.IFlushHook, Siemens.Automation.ObjectFrame.BusinessLogic.ILinkChangingHook, Siemens.Automation.ObjectFrame.BusinessLogic.IObjectChangingHook,
  Siemens.Automation.ObjectFrame.BusinessLogic.IObjectChangedHook, Siemens.Automation.ObjectFrame.BusinessLogic.ICanInsertHook, Siemens.Automation.ObjectFrame.BusinessLogic.IInsertHook,
  Siemens.Automation.ObjectFrame.BusinessLogic.IRelinkTextualReferenceHook, ICoreDynamic, Siemens.Automation.Basics.DataBinding.IPropertyContainerForwarder,
  Siemens.Automation.Basics.DataBinding.IPropertyContainerExtender, Siemens.Automation.Basics.Browsing.IBrowsableExtender, Siemens.Automation.DataExchange.IOpenLinkSupport,
  System.IServiceProvider, Siemens.Automation.ObjectFrame.BusinessLogic.IEventNotification, Siemens.Automation.ObjectFrame.Notification.IBusinessLogicNotification, IRebuildCache,
  IExpandoKeyCachingController
  {
    #region Properties
    // Picks the proxy whose property data applies. The storage-defaults device type maps to
    // StorageDefaultsInstanceProxy, other device types to the instance proxy, and with no
    // IDeviceType the object itself is used.
    private IHmiObject PrivateGetInstanceProxy()
    {
      IDeviceType deviceType = this.Device as IDeviceType;
      IHmiObject iHmiObject = this;

      if (deviceType != null)
      {
        if (DeviceProxyService.GetStorageDefaultsDeviceType() == deviceType.DeviceType)
        {
          iHmiObject = this.StorageDefaultsInstanceProxy;
        }
        else
        {
          // The boolean result is ignored. iHmiObject takes whatever the out parameter holds,
          // which replaces the earlier default of this.
          TryGetInstanceProxy(true, out iHmiObject, (IHmiObject)deviceType);
        }
      }

      return iHmiObject;
    }
    #endregion

    #region Methods
    public virtual IHmiObjectHandleList GetAdditionalObjects(string operationContext)
    {
      //By default -> null
      return null;
    }
    #endregion

    #region IExpandoKeyCachingController Members
    bool IExpandoKeyCachingController.IsActivated
    {
      get
      {
        // When the core context is read-only, caching is always reported as active, whatever
        // m_cachingIsActivated holds.
        if (KeyCachingIsAlwaysActive())
        {
          return true;
        }

        return m_cachingIsActivated;
      }
    }

    void IExpandoKeyCachingController.Activate()
    {
      // Activate and Deactivate do nothing in read-only mode, so the flag keeps its value across
      // that period.
      if (KeyCachingIsAlwaysActive())
      {
        return;
      }

      // CachingActivated is raised only on a switch from inactive to active. Calling Activate
      // twice raises the event once.
      if (!m_cachingIsActivated)
      {
        m_cachingIsActivated = true;

        if (PrivateCachingActivated != null)
        {
          PrivateCachingActivated(this, EventArgs.Empty);
        }
      }
    }

    void IExpandoKeyCachingController.Deactivate()
    {
      if (KeyCachingIsAlwaysActive())
      {
        return;
      }

      // Deactivate raises no event. Subscribers only learn about activation.
      if (m_cachingIsActivated)
      {
        m_cachingIsActivated = false;
      }
    }

    /// <summary>
    /// Shall the KeyCaching always active?
    /// </summary>
    private bool KeyCachingIsAlwaysActive()
    {
      return Context.PeCoreContext.IsReadOnly;
    }

    event EventHandler IExpandoKeyCachingController.CachingActivated
    {
      add
      {
        PrivateCachingActivated += value;
      }
      remove
      {
        PrivateCachingActivated -= value;
      }
    }

    private event EventHandler PrivateCachingActivated;
    #endregion

    #region ICoreHook extensions

    public virtual void ObjectCreated()
    {
      m_IsCreating = false;
    }

    public virtual void ObjectLoaded(bool firstTime)
    {
      m_IsCreating = false;
    }


    #endregion


    #region IHmiObjectGeneratorSettings members
    Hashtable IHmiObjectGeneratorSettings.GeneratorEvent
    {
      get
      {
        IHmiObjectGeneratorSettings hmiObjectGeneratorSettings = Proxy as IHmiObjectGeneratorSettings;
        // Only forwards to a proxy that is a different object, so a proxy that is this object does
        // not recurse. Otherwise the result is null.
        if (hmiObjectGeneratorSettings != null && hmiObjectGeneratorSettings != this)
          return hmiObjectGeneratorSettings.GeneratorEvent;

        return null;
      }
    }
    #endregion

    /// <summary>
    /// Is a valid instance Proxy available for the current device?
    /// </summary>
    /// <returns></returns>
    public virtual bool DoIsValidOnCurrentDevice()
    {
      IHmiObject dummy;
      return TryGetInstanceProxy(false, out dummy, this.Device);
    }

    #region IProvider Members
    /// <summary>
    /// Returns all the attributes for this instance.
    /// </summary>
    /// <returns>
    /// An countainer that contains all the attributes
    /// </returns>
    public virtual AttributeCollection GetAttributes()
    {
      return TypeDescriptor.GetAttributes(this, true);
    }

    /// <summary>
    /// The class's name. Null if there is no name.
    /// </summary>
    public virtual string GetClassName()
    {
      return TypeDescriptor.GetClassName(this, true);
    }

    /// <summary>
    /// Return the component name. Null if there is no component name
    /// </summary>
    public virtual string GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    /// <summary>
    /// Get a type converter for this instance.
    /// </summary>
    /// <remarks>
    /// Returns a Type converter for this object. Null is not a valid return value.
    /// </remarks>
    public virtual TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true);
    }

    /// <summary>
    /// Get the default event.
    /// </summary>
    /// <remarks>
    /// Returns the default event for this object. May return null if there are no events.
    /// </remarks>
    public virtual EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true);
    }

    /// <summary>
    /// Get the default property for this instance.
    /// </summary>
    /// <remarks>
    /// Returns the defualt propety for this object.May return null if there are no properties.
    /// </remarks>
    public virtual PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty(this, true);
    }

    /// <summary>
    /// Get a editor for this instance
    /// </summary>
    /// <param name="editorBaseType">The base type of editor being reqested</param>
    /// <remarks>
    /// Gets a editor for this object of the given type. Null is a valid return value.
    /// </remarks>
    /// <returns>
    /// null or the appropriate editor
    /// </returns>
    public virtual object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    /// <summary>
    /// Return all available events
    /// </summary>
    public virtual EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <summary>
    /// Return the filtered collection of attributes
    /// </summary>
    /// <param name="attributes">The types of events that should be returned</param>
    public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true);
    }

    /// <summary>
    /// Check if the last attribute in the list is found in the propertydescriptor attributes
    /// the reason for iterating backwards is that the more specific attribute is at the
    /// end of the list, don't know if this is always true, seems to be...
    /// </summary>
    /// <param name="propdesc">PropertyDescriptor of the property</param>
    /// <param name="attribute">Attribute to check for</param>
    /// <returns></returns>
    protected bool ShouldHideProperty(MemberDescriptor propdesc, Attribute attribute)
    {
      // A null descriptor or a null attribute counts as hidden.
      if (propdesc == null || attribute == null)
        return true;

      // The descriptor is looked up by the attribute's exact type, not by a base type.
      Attribute attr = propdesc.Attributes[attribute.GetType()];
      // If the property does not carry the attribute, it is hidden unless the requested attribute
      // is that type's default. For example, asking for Browsable(true) on a property without
      // BrowsableAttribute keeps it visible.
      if (attr == null)
        return !attribute.IsDefaultAttribute();

      return !attribute.Match(attr);
    }


    #region IPropertyAccess Members

    /// <summary>
    /// Return all available properties
    /// </summary>
    /// <returns></returns>
    public virtual PropertyDescriptorCollection GetProperties()
    {
      return TypeDescriptor.GetProperties(this, true);
    }

    /// <summary>
    /// Return all available properties based on the given filter
    /// </summary>
    /// <param name="attributes">The types of filters that should be used</param>
    public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      return TypeDescriptor.GetProperties(this, attributes, true);
    }

    /// <summary>
    /// Return an object that contains the property described by the specified
    /// property descriptor.
    /// </summary>
    /// <param name="pd">
    /// A PropertyDescriptor that represents the property whose owner is to
    /// be found.
    /// </param>
    public virtual object GetPropertyOwner(PropertyDescriptor pd)
    {
      return this;
    }

    PropertyResults IPropertyAccess.SetProperty(string propertyName, object propertyValue)
    {
      return DoSetProperty(propertyName, propertyValue, false);
    }

    PropertyResults IPropertyAccess.SetProperty(string propertyName, object propertyValue, bool cloneReference)
    {
      return DoSetProperty(propertyName, propertyValue, cloneReference);
    }

    // Checked in a fixed order: dynamic properties, then the read-only check, then reference
    // cloning, then the descriptor setter, then reflection, then IPropertyTable. Each later step
    // runs only while the result is still not Successfull, so the first writer that succeeds ends
    // the chain.
    protected virtual PropertyResults DoSetProperty(string propertyName, object propertyValue, bool cloneReference)
    {
       // Dynamic properties go straight to DynamicService, so the read-only check and the cloning
       // below never apply to them.
       if ( SupportsDynamics && DynamicService.IsDynamicProperty( this, propertyName ) )
      {
        return DynamicService.DoSetProperty(this, propertyName, propertyValue, cloneReference);
      }

      PropertyResults result = PropertyResults.PropertyNotExist;

      // The read-only check runs before any clone is made. A rejected write therefore never copies
      // the value.
      if (((IPropertyAccess)this).IsReadonly(propertyName))
      {
        return PropertyResults.ReadOnly;
      }
      // If cloning yields null, the call returns ReferenceCloningError and does not write the
      // original reference instead. So a null value combined with cloneReference=true fails here
      // whenever CloneReferenceType returns null for null.
      if (cloneReference)
      {
        object clone = CloneReferenceType(propertyValue);
        if (clone == null)
        {
          return PropertyResults.ReferenceCloningError;
        }
        propertyValue = clone;
      }


      PropertyDescriptor pd = TypeDescriptor.GetProperties(this)[propertyName];

      // pd kann null sein (wenn beispielsweise leerer String als Wert kommt).
      if (pd != null)
      {
        if (!pd.IsReadOnly)
        {
          try
          {
            pd.SetValue(this, propertyValue);
            result = PropertyResults.Successfull;
          }
          catch (MissingMethodException mex)
          {
            // A descriptor without a setter throws MissingMethodException. It is logged and turned
            // into ReadOnly so the reflection fallback below still gets a chance.
            ErrorLogFile.AddMessageToLogFile(this, mex, "DoSetProperty");
            result = PropertyResults.ReadOnly;
          }
        }
        else
        {
          result = PropertyResults.ReadOnly;
        }
      }

      // This also runs when the descriptor reported ReadOnly. A public property found by
      // reflection can still be written here even though its descriptor refused the value.
      if (PropertyResults.Successfull != result)
      {
        PropertyInfo propertyInfo
          = this.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);

        if (null != propertyInfo)
        {
          // Exceptions from this setter are not caught, so they reach the caller. A property with
          // a getter only also throws here instead of returning a result.
          propertyInfo.SetValue(this, propertyValue, null);
          result = PropertyResults.Successfull;
        }
      }

      // HMIRT-1563: nur wenn die obenstehenden Wege scheitern, wird ueber IPropertyTable gearbeitet.
      if (PropertyResults.Successfull != result)
      {
        IPropertyTable proper = this as IPropertyTable;
        if (null != proper)
        {
          // Any object that implements IPropertyTable accepts every name here. For such objects
          // the result is never PropertyNotExist.
          proper[propertyName] = propertyValue;
          result = PropertyResults.Successfull;
        }
      }

      return result;
    }

    PropertyResults IPropertyAccess.SetProperties(IDictionary properties, out IDictionary results)
    {
      return DoSetProperties(properties, out results, false);
    }

    PropertyResults IPropertyAccess.SetProperties(IDictionary propertNameValue, out IDictionary propertyNameResult, bool cloneReferences)
    {
      return DoSetProperties(propertNameValue, out propertyNameResult, cloneReferences);
    }

    // Writes the entries one at a time in dictionary key order. A failure does not stop the loop,
    // so earlier writes stay in place. The results dictionary stays null when every entry is
    // written and valid.
    protected virtual PropertyResults DoSetProperties(IDictionary properties, out IDictionary results, bool cloneReferences)
    {
      results = null;
      PropertyResults overallResult = PropertyResults.Successfull;

      if (properties != null)
      {
        // The keys are cast to string, so a non-string key throws InvalidCastException partway
        // through the loop.
        foreach (string propertyName in properties.Keys)
        {
          PropertyResults result = DoSetProperty(propertyName, properties[propertyName], cloneReferences);

          // HMIRT-127
          bool isValid = true;
          HmiMultiLanguageString invalidReason = null;
          if (PropertyResults.Successfull == result)
          {
            // Validation runs only after a successful write, on the value that was passed in. An
            // invalid value is therefore already stored when it is reported.
            isValid = DoIsValid(propertyName, properties[propertyName], true, out invalidReason);
          }

          if (PropertyResults.Successfull != result || !isValid)
          {
            if (results == null)
            {
              results = new Hashtable();
            }

            // For each failed entry, results holds either the invalid reason (an
            // HmiMultiLanguageString) or the PropertyResults code, so callers must check the type.
            results[propertyName] = !isValid ? (object)invalidReason : (object)result;
            // The overall result reflects only the last failing entry. For example, a ReadOnly
            // entry followed by an invalid one gives SummeryError, and the reverse order gives
            // ReadOnly.
            overallResult = !isValid ? PropertyResults.SummeryError : result;
          }
        }
      }

      return overallResult;
    }


    object IPropertyAccess.GetProperty(string propertyName, out PropertyResults propertyResult)
    {
      return PrivateGetProperty(propertyName, out propertyResult, false /* cloneReference */, false /* usePropertyInfoOnProxy */);
    }

    object IPropertyAccess.GetProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
    {
      return PrivateGetProperty(propertyName, out propertyResult, cloneReference, false /* usePropertyInfoOnProxy */);
    }

    public PropertyResults GetLastPropertyAccessResult(string propertyName)
    {
      return DoGetLastPropertyAccessResult(propertyName);
    }

    /// <summary>
    /// used during editing of the property to validate
    /// e.g. during editing of the radius in an arc
    /// </summary>
    public IHmiObject ValidationProxy
    {
      get
      {
        return m_ValidationProxy;
      }
      set
      {
        // A new proxy is accepted only while there is no current proxy, but clearing it to null is
        // always allowed. Otherwise the assignment is silently ignored.
        if (value == null ||
            m_CurrentProxy == null)
        {
          m_ValidationProxy = value;
        }
      }
    }
    #endregion

    #region IPropertyAccess Members

    protected bool IsPropertyAvailableOnCurrentDevice(string propertyName)
    {
      bool isAvailable = false;

      var proxySvc = this.DeviceProxyService;
      if (proxySvc != null)
      {
        // False whenever there is no proxy service. Availability is judged on the static proxy,
        // not on the instance.
        isAvailable = proxySvc.IsPropertyAvailableOnProxy(GetStaticProxy(), propertyName);
      }

      return isAvailable;
    }

    /// <summary>
    /// Get the min und max values of the given property on the current device
    /// </summary>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public Limits GetLimitsFromCurrentDevice(string propertyName)
    {
      Limits limits = Limits.Empty;
      Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy device = GetStaticProxy() as Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy;

      if (propertyName != null && device is Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy)
      {
        Siemens.Welrator.Hmi.Utah.Device.IRangeAttribute rangeAttribute =
          ((Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy)device).GetRangeValues(propertyName);

        // RangeAttribute.Empty means no range is defined, so the method returns Limits.Empty in
        // that case.
        if (rangeAttribute != null && rangeAttribute != Siemens.Welrator.Hmi.Utah.Device.RangeAttribute.Empty)
        {
          // MinValue and MaxValue are cast to int, so a fractional or wider range is truncated or
          // overflows.
          limits = new Limits((int)rangeAttribute.MinValue, (int)rangeAttribute.MaxValue);
        }
      }

      return limits;
    }

    /// <summary>
    /// Get a property from the proxy associated with this object
    /// </summary>
    /// <param name="propertyName"></param>
    /// <param name="propertyResult"></param>
    /// <returns></returns>
    public object GetPropertyFromStaticProxy(string propertyName, out PropertyResults propertyResult)
    {
      object retVal = null;
      propertyResult = PropertyResults.PropertyNotExist;
      Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy proxy
        = GetStaticProxy() as Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy;

      if (proxy != null)
      {
        // The proxy is told which object it is serving only for the duration of the read. If
        // GetProperty throws, BaseHmiObject stays set, because there is no finally block.
        proxy.BaseHmiObject = this;

        retVal = ((IPropertyAccess)proxy).GetProperty(propertyName, out propertyResult);

        proxy.BaseHmiObject = null;
      }

      return retVal;
    }

    IDictionary IPropertyAccess.GetProperties(ICollection names, out IDictionary errors)
    {
      IDictionary properties = null;
      errors = null;

      this.PrivateGetProperties(names, ref properties, ref errors, false, false);

      return properties;
    }

    IDictionary IPropertyAccess.GetProperties(System.Collections.ICollection propertyNames, out IDictionary propertyNameResult, bool cloneReferences)
    {
      IDictionary resultProperties = null;
      propertyNameResult = null;

      this.PrivateGetProperties(propertyNames, ref resultProperties, ref propertyNameResult, cloneReferences, false);

      return resultProperties;
    }

    object IPropertyAccess.GetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
    {
      return DoGetDefaultProperty(propertyName, out propertyResult, cloneReference, false /* usePropertyInfoOnProxy */);
    }

    // Default is false. Derived classes can return true so that a disabled property yields its
    // default value.
    public virtual bool MustReturnDefaultIfDisabled(string propertyName)
    {
      return false;
    }

    string IPropertyAccess.GetDefaultText(string propertyName, out PropertyResults propertyResult, CultureInfo culture)
    {
      return DoGetDefaultText(propertyName, out propertyResult, culture);
    }

    bool IPropertyAccess.IsDefaultProperty(string propertyName, object value, out PropertyResults propertyResult)
    {
      return DoIsDefaultProperty(propertyName, value, out propertyResult);
    }

    bool IPropertyAccess.IsDefaultText(string propertyName, string value, out PropertyResults propertyResult, CultureInfo culture)
    {
      return DoIsDefaultText(propertyName, value, out propertyResult, culture);
    }

    ICollection IPropertyAccess.PropertyNames
    {
      get
      {
        return DoGetPropertyNames() as ICollection;
      }
    }

    object IPropertyAccess.this[string propertyName]
    {
      get
      {
        return DoGetIndexedProperty(propertyName, false /* usePropertyInfoOnProxy */);
      }
      set
      {
        DoSetIndexedProperty(propertyName, value);
      }
    }

    bool IPropertyAccess.IsReadonly(string propertyName)
    {
      return ((IPropertyAccess)this).IsReadonly(propertyName, false);
    }

    bool IPropertyAccess.IsReadonly(string propertyName, bool checkAnyDevice)
    {
      return PrivateIsReadonly(propertyName, checkAnyDevice);
    }

    bool IPropertyAccess.IsBrowsable(string propertyName)
    {
      return DoIsBrowsable(propertyName);
    }

    string IPropertyAccess.GetDisplayName(string propertyName)
    {
      return DoGetDisplayName(propertyName);
    }

    HmiMultiLanguageString IPropertyAccess.GetMultilingualDisplayName(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        // An empty name raises ArgumentNullException as well, not only null.
        throw new ArgumentNullException("propertyName");
      }

      return DoGetMultilingualDisplayName(propertyName);
    }

    #region IPropertyAccessRaw Members
    object IPropertyAccessRaw.GetProperty(string propertyName, out PropertyResults propertyResult)
    {
      // The raw interface reads through the proxy's PropertyInfo only where
      // IsPropertyAccessRawAllowed says so. By default that means an instance-proxy manager.
      return PrivateGetProperty(propertyName, out propertyResult, false /* cloneReference */, IsPropertyAccessRawAllowed(propertyName) /* usePropertyInfoOnProxy */);
    }


    object IPropertyAccessRaw.GetProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
    {
      return PrivateGetProperty(propertyName, out propertyResult, cloneReference, IsPropertyAccessRawAllowed(propertyName) /* usePropertyInfoOnProxy */);
    }

    // The value is always read without cloning first. Cloning only happens afterwards, when the
    // flag is set, the value is a reference type, it is not a shared default, and the descriptor
    // exists and allows cloning.
    public object GetPropertyEx(string propertyName, out PropertyResults propertyResult, GetPropertyExFlags flags)
    {
      object value = ((IPropertyAccessRaw)this).GetProperty(propertyName, out propertyResult, false);
      if (propertyResult == PropertyResults.Successfull)
      {
        bool createClone = (flags & GetPropertyExFlags.AlwaysCloneReferenceTypes) != 0;
        if (createClone)
          createClone = value != null && !value.GetType().IsValueType;

        PropertyResults lastPropertyResult = GetLastPropertyAccessResult(propertyName);

        // A default value is not cloned, even when AlwaysCloneReferenceTypes is requested.
        if (createClone)
          createClone = lastPropertyResult != PropertyResults.Successful_DefaultValue;

        if (createClone)
        {
          PropertyDescriptor pd = TypeDescriptor.GetProperties(this)[propertyName];
          // A missing descriptor also prevents cloning, so the caller receives the original
          // reference.
          createClone = pd != null && !CheckNotClonedAttribute(pd, null);
        }

        if (createClone)
        {
          // When a clone is made, propertyResult keeps Successfull and does not take the last
          // access result.
          value = CloneReferenceType(value);
        }
        else if (lastPropertyResult != PropertyResults.NotSupported)
          propertyResult = lastPropertyResult;
      }

      return value;
    }

    IDictionary IPropertyAccessRaw.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult)
    {
      IDictionary resultProperties = null;
      propertyNameResult = null;

      this.PrivateGetProperties(propertyNames, ref resultProperties, ref propertyNameResult, false, true);

      return resultProperties;
    }

    IDictionary IPropertyAccessRaw.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult, bool cloneReferences)
    {
      IDictionary resultProperties = null;
      propertyNameResult = null;

      this.PrivateGetProperties(propertyNames, ref resultProperties, ref propertyNameResult, cloneReferences, true);

      return resultProperties;
    }

    void IPropertyAccessRaw.GetProperties(ICollection propertyNames, ref IDictionary propertyValues, ref IDictionary propertyNameResult, bool cloneReferences)
    {
      this.PrivateGetProperties(propertyNames, ref propertyValues, ref propertyNameResult, cloneReferences, true);
    }

    object IPropertyAccessRaw.GetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
    {
      return DoGetDefaultProperty(propertyName, out propertyResult, cloneReference, IsPropertyAccessRawAllowed(propertyName));
    }

    ICollection IPropertyAccessRaw.PropertyNames
    {
      get
      {
        return DoGetPropertyNames() as ICollection;
      }
    }

    object IPropertyAccessRaw.this[string propertyName]
    {
      get
      {
        return DoGetIndexedProperty(propertyName, IsPropertyAccessRawAllowed(propertyName));
      }
    }

    HmiMultiLanguageString IPropertyAccessRaw.GetMultilingualDisplayName(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentNullException("propertyName");
      }

      return DoGetMultilingualDisplayName(propertyName);
    }

    bool IPropertyAccessRaw.IsValid(string propertyName)
    {
      HmiMultiLanguageString invalidReason = null;
      // The two raw IsValid overloads without a value pass true as the second argument, while the
      // IPropertyValid overloads pass false. The raw and normal validation paths therefore differ
      // only in that flag.
      return DoIsValid(propertyName, true, false, out invalidReason);
    }

    bool IPropertyAccessRaw.IsValid(string propertyName, out HmiMultiLanguageString invalidReason)
    {
      invalidReason = null;
      return DoIsValid(propertyName, true, true, out invalidReason);
    }

    bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate)
    {
      HmiMultiLanguageString invalidReason = null;
      return DoIsValid(propertyName, valueToValidate, false, out invalidReason);
    }

    bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason)
    {
      invalidReason = null;
      return DoIsValid(propertyName, valueToValidate, true, out invalidReason);
    }

    bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
    {
      return PrivateDoIsValid(propertyName, valueToValidate, out invalidReason, reason);
    }
    #endregion


    #endregion

    #region IPropertyValid Members

    #region IPropertyValid Members
    bool IPropertyValid.IsValid(string propertyName)
    {
      HmiMultiLanguageString invalidReason = null;
      return DoIsValid(propertyName, false, false, out invalidReason);
    }

    bool IPropertyValid.IsValid(string propertyName, out HmiMultiLanguageString invalidReason)
    {
      return DoIsValid(propertyName, false, true, out invalidReason);
    }

    bool IPropertyValid.IsValid(string propertyName, object valueToValidate)
    {
      HmiMultiLanguageString invalidReason = null;
      return DoIsValid(propertyName, valueToValidate, false, out invalidReason);
    }

    bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason)
    {
      return DoIsValid(propertyName, valueToValidate, true, out invalidReason);
    }

    bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
    {
      return PrivateDoIsValid(propertyName, valueToValidate, out invalidReason, reason);
    }

    bool IPropertyValid.ValidateReadOnlyProperty(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentNullException("propertyName");
      }

      return DoValidateReadOnlyProperty(propertyName);
    }

    bool IPropertyValid.CanWriteInvalidValue(string propertyName)
    {
      return DoCanWriteInvalidValue(propertyName);
    }

    private bool IsMergableProperty(string propertyName)
    {
      bool isMergable = false;
      PropertyDescriptor propDescr = null;

      // Mergability is read from the instance proxy's descriptor, not from this object's own
      // descriptor. Without an instance proxy it is false.
      if (this.InstanceProxy != null)
        propDescr = ((IPropertyAccess)this.InstanceProxy).GetPropertyDescriptor(propertyName);

      if (propDescr != null)
      {
        var attribute = propDescr.Attributes[typeof(MergablePropertyAttribute)] as MergablePropertyAttribute;
        if (attribute != null)
          isMergable = attribute.AllowMerge;
      }

      return isMergable;
    }

    bool IPropertyValid.CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario)
    {
      return DoCanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
    }
    #endregion

    /// <summary>
    /// Indicates whether a given value can be written to this instance even
    /// when the value is invalid, e.g. for an external tag object with 
    /// invalid properties other than the external name. The property is
    /// of a simple type (string, int, bool).
    /// </summary>
    /// <param name="propertyName">The name of the property to write</param>
    /// <returns>If true, this property can be set even to invalid values.</returns>
    protected virtual bool DoCanWriteInvalidValue(string propertyName)
    {
      return IsMergableProperty(propertyName);
    }

    /// <summary>
    /// Indicates whether a given property value may be written back to the
    /// property of this instance. Referenced business logic objects checks for
    /// reference.
    /// </summary>
    /// <param name="propertyName">The name of the property to write</param>
    /// <param name="valueToValidate">The object to check whether it can be written</param>
    /// <param name="noUserInteraction">Used in case of temporary changes in the inspector to suppress user interaction</param>
    /// <param name="invalidReason">In case the property cannot be set to this value, a short description is returned.</param>
    /// <param name="validationScenario">Which scenario is this validation used to check and how should it be used</param>
    /// <returns>Returns true, if the value can be written back to the property.</returns>
    protected virtual bool DoCanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario)
    {
      invalidReason = null;

      // s_SkipDoCanWrite is static. It is set while the type proxy's CanWrite runs, so a nested
      // DoCanWrite on any object returns true at once and the proxy does not loop back into this
      // check. Because it is process-wide, it is reset in a finally block, so an exception from
      // the proxy does not leave later checks skipped.
      if (s_SkipDoCanWrite)
      {
        return true;
      }

      // An empty Name is rejected before anything else runs, and invalidReason is left null.
      if ("Name".Equals(propertyName) && (valueToValidate is string) && ((string)valueToValidate).Length == 0)
      {
        return false;
      }

      // Mergable properties accept invalid values, so in that case the instance proxy's validation
      // is skipped. Meta constraints, length and references are still checked.
      bool isValid = DoCanWriteInvalidValue(propertyName);

      if (!isValid)
      {
        // this is necessary to validate instance data like scripts and configurations!
        IPropertyAccess ipa = InstanceProxy as IPropertyAccess;
        if (ipa != null)
          isValid = ((IPropertyValid)ipa).IsValid(propertyName, valueToValidate, out invalidReason, validationScenario);
      }

      if (isValid)
      {
        // Runs only when the value is valid so far. It overwrites invalidReason, which clears any
        // reason set by the instance proxy.
        isValid = DoCheckMetaConstraints(propertyName, valueToValidate, out invalidReason, validationScenario);
      }

      if (isValid && (valueToValidate is string))
      {
        // The limit is 32767 characters unless the proxy's WriteRestrictionAttribute gives another
        // maximum. A string that is too long fails without an invalid reason being set.
        int maxLength = 32767;
        this.HasWriteRestrictions(propertyName, ref maxLength);
        if (((string)valueToValidate).Length > maxLength)
          isValid = false;
      }

      // Only managers of the Type proxy kind consult the device proxy. The cast throws if Proxy
      // does not implement IHmiDeviceProxy.
      if (isValid && m_Manager != null && ProxyTypes.Type == m_Manager.ManagerInfo.ProxyType && this.Proxy != null)
      {
        s_SkipDoCanWrite = true;
        try
        {
          ((Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy)this.Proxy).BaseHmiObject = this;
          isValid = ((IPropertyValid)this.Proxy).CanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
          ((Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceProxy)this.Proxy).BaseHmiObject = null;
        }
        finally
        {
          s_SkipDoCanWrite = false;
        }
      }

      // The reason is saved here because the reference check below overwrites invalidReason even
      // when it passes.
      HmiMultiLanguageString theOtherInvalidReason = null;
      if (invalidReason != null)
        theOtherInvalidReason = invalidReason;

      HmiObjectHandle theHandle;
      IHmiObjects theManager;
      // The reference check runs even when isValid is already false. It can only turn the result
      // false, never true.
      if (DoGetRawValueAndManager(propertyName, valueToValidate, out theHandle, out theManager))
      {
        IValidateReference validate = theManager as IValidateReference;
        if ((validate != null) && (!validate.CanWrite(this, valueToValidate, theHandle, out invalidReason, validationScenario)))
          isValid = false;
      }

      // This restores the earlier reason when the reference check set none, so an earlier failure
      // keeps its message.
      if (invalidReason == null) // important
        invalidReason = theOtherInvalidReason;

      return isValid;
    }


    protected virtual bool DoCheckMetaConstraints(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario)
    {
      invalidReason = null;
      HmiAttributeInfo info;
      Siemens.Automation.ObjectFrame.Meta.IAttributeInfo attribInfo = null;
      // If the name does not map to a core attribute, a null attribute info is passed and the
      // constraint helper decides the outcome.
      if (this.Manager.MapToCoreAttribute(propertyName, out info))
        attribInfo = info.AttributeInfo;
      return PEMetaHelper.IsValidTowardConstraints(valueToValidate, attribInfo, out invalidReason);
    }

    // Always returns false. Its only effect is to lower or raise maxLength to the proxy's cached
    // WriteRestrictionAttribute value.
    private bool HasWriteRestrictions(string propertyName, ref int maxLength)
    {
      if (!string.IsNullOrEmpty(propertyName) &&
          this.Proxy != null)
      {
        ICharacterRestrictions charRes = this.Proxy as ICharacterRestrictions;
        if (charRes != null)
        {
          Siemens.Welrator.Hmi.Utah.Device.WriteRestrictionAttribute attr
            = charRes.GetCachedAttribute<Siemens.Welrator.Hmi.Utah.Device.WriteRestrictionAttribute>(propertyName);

          if (attr != null)
            maxLength = attr.MaxLength;
        }
      }

      return false;
    }

    /// <summary>
    /// For the use in HmiObject Inspector. The Inspector has to use a way to know
    /// whether the enum values of an enumerator shall be sorted.
    /// </summary>
    /// <returns>true, if the enum values shall be sorted.</returns>
    public virtual bool DisplayEnumSorted(string propertyName)
    {
      return HmiObjectHelper.DisplayEnumSorted(propertyName, this.InstanceProxy);
    }

    public virtual bool DisplayIntellisenseForEnums(string propertyName)
    {
      return HmiObjectHelper.DisplayIntellisenseForEnums(propertyName, this.InstanceProxy);
    }

    public Array GetEnumValues(string propertyName)
    {
      return DoGetEnumValues(propertyName);
    }

    public IBrowsable GetBrowsableForObjectPicker()
    {
      var browsable = DoGetBrowsableForObjectPicker();
      if (browsable != null)
        return browsable;

      // Falls back to the core object. The result is null if the core object is not IBrowsable.
      return this.CoreObject as IBrowsable;
    }

    protected virtual Array DoGetEnumValues(string propertyName)
    {
      var showInvalidEnums = ShowInvalidEnumValues(propertyName);
      return HmiObjectHelper.GetEnumValues(propertyName, this.InstanceProxy, showInvalidEnums);
    }

    protected virtual bool ShowInvalidEnumValues(string propertyName)
    {
      return false;
    }

    protected virtual IBrowsable DoGetBrowsableForObjectPicker()
    {
      return null;
    }

    IUserInputConstraints IPropertyValid.GetUserInputConstraints(string propertyName)
    {
      return DoGetUserInputConstraints(propertyName);
    }

    #endregion


    /// <summary>
    /// See inteface for comments
    /// </summary>
    /// <param name="propertyName"></param>
    /// <param name="propertyState"></param>
    /// <param name="parameter"></param>
    /// <returns></returns>
    public bool GetPropertyState(string propertyName, PropertyState propertyState, out object parameter)
    {
      parameter = null;
      // On a deleted object every state reads as false with a null parameter, except for
      // properties marked as accessible after deletion.
      if (this.IsDeleted && !IsPropertyAccessibleForDeletedObject(propertyName))
        return false;

      return DoGetPropertyState(propertyName, propertyState, out parameter);
    }

    #region IAdditionalFilter Members

    /// <summary>
    /// Returns a filter that can be used to find all target nodes in the target document.
    /// The filter built from a filter scope. The object referenced by this property determines 
    /// the limitation of the search and the direction of the search along the container 
    /// hierarchy. By default, the search is limited to the content of the document.
    /// </summary>
    /// <param name="applicableType"></param>
    /// <param name="filterScope"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public IHmiObjectMemberSelector AdditionalFilter(string propertyName, Type applicableType, IBrowsable filterScope = null)
    {
      return DoAdditionalFilterEx(propertyName, applicableType, filterScope);
    }

    #endregion

    #region IInitData Members

    /// <summary>
    /// Returns properties that should init a freshly created object
    /// </summary>
    public IDictionary<string, object> InitData(Type typeToCreate, string propertyName, string filter)
    {
      return DoInitData(typeToCreate, propertyName, filter);
    }
    #endregion

    #region IExtendedDeviceProvider Members

    /// <summary>
    /// Returns the proper PropertyDescriptor for this property name.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public PropertyDescriptor GetPropertyDescriptor(string name)
    {
      return TypeDescriptor.GetProperties(this)[name];
    }

    #endregion

    #region IPropertyAccessRaw Members

    protected virtual bool IsPropertyAccessRawAllowed(string propertyName)
    {
      // Raw access requires a manager whose ProxyType is Instance. Without a manager it is always
      // false.
      return m_Manager != null && ProxyTypes.Instance == Manager.ManagerInfo.ProxyType;
    }

    #endregion
    #endregion

    #region IServiceProvider Members

    /// <summary>
    /// Returns an object that implements the service requested by service type.
    /// </summary>
    /// <param name="serviceType"></param>
    /// <returns>
    /// The services requested.
    /// </returns>
    public virtual object GetService(Type serviceType)
    {
      // The override hook is asked first. A non-null answer from DoGetService takes precedence
      // over every built-in mapping below.
      object result = DoGetService(serviceType);

      if (result == null)
      {
        if (typeof(Siemens.Automation.Basics.DataBinding.IExternalPropertyContainer) == serviceType)
        {
          IServiceProvider spc = this.StorageDefaultsInstanceProxy as IServiceProvider;
          // The comparison with this stops the request from coming back to this object. The result
          // is null if the defaults proxy does not return an IExternalPropertyContainer.
          if (spc != null && spc != (IServiceProvider)this)
            result = spc.GetService(serviceType) as IExternalPropertyContainer;
        }
        else if (typeof(Siemens.Automation.Basics.DataBinding.IPropertyContainerForwarder) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.Basics.DataBinding.IPropertyContainerExtender) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.ObjectFrame.BusinessLogic.IEventNotification) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.ObjectFrame.Notification.IBusinessLogicNotification) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.Basics.Browsing.IBrowsableExtender) == serviceType)
        {
          result = this;
        }
        else if (typeof(IHmiObjectInfo) == serviceType)
        {
          result = this;
        }
        else if (typeof(IHmiOpenLinkSupport) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Automation.DataExchange.IOpenLinkSupport) == serviceType)
        {
          result = this;
        }
        else if (typeof(ICommonReset) == serviceType)
        {
          result = this;
        }
        else if (typeof(IHmiObject) == serviceType)
        {
          result = this;
        }
        else if (typeof(Siemens.Welrator.Hmi.Utah.Common.GlobalSearch.IAggregatedDocumentProvider) == serviceType)
        {
          result = m_aggregatedDocumentProvider;
        }
        else if (typeof(IHmiObjectHandleService) == serviceType)
        {
          // A new handle service is created on every request, so callers do not share an instance.
          result = new HmiObjectHandleService(this);
        }
        else
        {
          // Any type not listed here is passed on to the core object. The result is null if the
          // core object is not an IServiceProvider.
          IServiceProvider sp = this.CoreObject as IServiceProvider;
          if (sp != null)
            result = sp.GetService(serviceType);
        }
      }

      return result;
    }

    protected virtual object DoGetService(Type serviceType)
    {
      return null;
    }
    #endregion


  }

}
