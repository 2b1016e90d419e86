/*
 * Presents a softlink as a read-only HMI object, so that it can be handled through the same
 * object, state, property-access and validation interfaces as ordinary HMI objects.
 * SetupBusinessLogic must run first: it lets a subclass plug in optional property-access and
 * validation components, then stores the manager and resolves the handle that nearly every member
 * reads. Each property or validation call goes to its component when one was plugged in. Otherwise
 * it falls back to the property adapters of the softlink's browsable, found through its
 * IPropertyContainer service: reads come from those adapters, every value counts as valid, and
 * writes throw NotSupportedException. Most identity and state members return fixed values, the
 * softlink's name, or handles built through the manager's context, and the rest throw.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   /// <summary>
   /// An abstract base class for <see cref="IHmiObject">HmiObjects</see> that represent softlinks.
   /// </summary>
   public abstract class SoftlinkBasedHmiObjectBase : IHmiObject, IHmiBusinessLogicObject, IHmiObjectState, IHmiSoftlinkBusinessLogicObject, IBusinessLogicObject, IPropertyAccessRaw, IPropertyAccess, IPropertyValid, IInitData
   {
      /// <summary>
      /// Outcome of the most recent fallback read of any property, written by
      /// PrivateGetPropertyValue. GetLastPropertyAccessResult returns it when no raw component
      /// exists, whatever property name is passed.
      /// </summary>
      private PropertyResults m_lastPropertyAccessResult = PropertyResults.Successfull;
      /// <summary>
      /// Set once in SetupBusinessLogic. Name, Softlink, Device and the attribute readers all
      /// dereference it, so they can only be used after setup.
      /// </summary>
      private HmiSoftlinkHandle m_handle;

      /// <summary>
      /// True only while DoInitializeInstance runs. The setters of the three component properties
      /// below check it, so components can be assigned only from that override.
      /// </summary>
      private bool m_initializing;
      /// <summary>
      /// Source of Context, HmiType and ManagerHost. It must be set before m_handle, because the
      /// handle is created through Context.
      /// </summary>
      private IHmiObjects m_manager;
      /// <summary>
      /// Optional delegate for the IPropertyAccess members. When it is null, reads fall back to the
      /// softlink's adapters and writes throw.
      /// </summary>
      private IPropertyAccess m_propertyAccess;
      /// <summary>
      /// Optional delegate for the IPropertyAccessRaw members, with the same fallback as
      /// m_propertyAccess, but the reads pass raw as true.
      /// </summary>
      private IPropertyAccessRaw m_propertyAccessRaw;
      /// <summary>
      /// Optional delegate for the IPropertyValid members. When it is null, every property counts
      /// as valid through PrivateIsValid.
      /// </summary>
      private IPropertyValid m_propertyValid;

      #region IHmiObject implementation

      /// <summary>
      /// A softlink has no core object of its own, so the getter reports null and any attempt to
      /// attach one throws.
      /// </summary>
      public ICoreObject CoreObject
      {
         get { return null; }
         set { throw new InvalidOperationException("SoftlinkBasedHmiobject does not support CoreObjects."); }
      }

      /// <summary>
      /// Virtual so that subclasses can change the name. FullName, InternalName, TechnologicalName,
      /// UserFriendlyName and DisplayNameLocalized all return this value as well.
      /// </summary>
      public virtual string Name
      {
         get { return m_handle.ObjName; }
      }

      string IHmiObject.Name
      {
         get { return Name; }
         set { throw new InvalidOperationException("Calling setter for read-only object (Name)."); }
      }

      HmiObjectHandle IHmiObject.AssociatedInstance
      {
         get { return null; }
      }

      HmiObjectHandle IHmiObject.AssociatedTypeObject
      {
         get { return null; }
      }

      /// <summary>
      /// Reference navigation is not offered for softlink objects, so both reference lists and
      /// BackRefs throw.
      /// </summary>
      IHmiObjectReferences IHmiObject.BackReferences
      {
         get { throw new NotSupportedException(); }
      }

      IHmiObjectHandleEnumerable IHmiObject.BackRefs
      {
         get { throw new NotSupportedException(); }
      }

      IHmiObject IHmiObject.BaseHmiObject
      {
         get { return BaseHmiObject; }
      }

      string IHmiObject.Comment
      {
         get { return Comment; }
         set { throw new InvalidOperationException("Trying to write to read-only object (Comment)."); }
      }

      HmiObjectHandle IHmiObject.Container
      {
         get { return Container; }
      }

      IContext IHmiObject.Context
      {
         get { return Context; }
      }

      /// <summary>
      /// The creation and modified timestamps and CreatorId are read from the core attributes of
      /// the softlink's base object, not of the softlink itself. They throw when that object has no
      /// ICoreAttributes set.
      /// </summary>
      DateTime IHmiObject.CreationTime
      {
         get { return GetCoreAttributeValue<ICoreAttributes, DateTime>(m_handle.Softlink.BaseObject, "CreationTime"); }
      }

      int IHmiObject.CreatorId
      {
         get { return GetCoreAttributeValue<ICoreAttributes, int>(m_handle.Softlink.BaseObject, "CreatorId"); }
         set { throw new InvalidOperationException("Trying to write to read-only object (CreatorId)."); }
      }

      IHmiObject IHmiObject.Device
      {
         get { return Device; }
      }

      HmiObjectHandle IHmiObject.DeviceHandle
      {
         get { return DeviceHandle; }
      }

      string IHmiObject.DisplayNameLocalized
      {
         get { return Name; }
         set { throw new InvalidOperationException("Calling setter on read-only object (DisplayNameLocalized)."); }
      }

      /// <summary>
      /// Wraps the handle's environment root object in a handle scoped to the same device as this
      /// object.
      /// </summary>
      HmiObjectHandle IHmiObject.Environment
      {
         get { return Context.GetHandle(m_handle.EnvironmentRootObject, Device); }
      }

      IHmiObjectReferences IHmiObject.ForwardReferences
      {
         get { throw new NotSupportedException(); }
      }

      string IHmiObject.FullName
      {
         get { return Name; }
      }

      HmiObjectHandle IHmiBusinessLogicObject.Handle
      {
         get { return m_handle; }
      }

      Type IHmiObject.HmiType
      {
         get { return HmiType; }
      }

      IHmiObject IHmiObject.InstanceProxy
      {
         get { return InstanceProxy; }
      }

      string IHmiObject.InternalName
      {
         get { return Name; }
      }

      /// <summary>
      /// The flag getters below report fixed answers for every softlink object, and their setters
      /// always throw because none of these flags can be changed.
      /// </summary>
      bool IHmiObject.IsConstant
      {
         get { return true; }
         set { throw new InvalidOperationException("Trying to write to read-only object (IsUndeletable)."); }
      }

      bool IHmiObject.IsHmiConstant
      {
         get { return true; }
         set { throw new InvalidOperationException("Trying to write to read-only object."); }
      }

      bool IHmiObject.IsHmiUndeletable
      {
         get { return false; }
         set { throw new InvalidOperationException("Trying to delete an undeletable object."); }
      }

      /// <summary>
      /// Unlike the other flags, container status is not reported at all: reading it throws.
      /// </summary>
      bool IHmiObject.IsContainer
      {
         get { throw new NotSupportedException(); }
      }

      bool IHmiObject.IsInternal
      {
         get { return false; }
         set { throw new InvalidOperationException("Trying to write to read-only object (IsInternal)."); }
      }

      bool IHmiObject.IsTypeMember
      {
         get { return false; }
      }

      bool IHmiObject.IsUndeletable
      {
         get { return true; }
         set { throw new InvalidOperationException("Trying to write to read-only object (IsUndeletable)."); }
      }

      bool IHmiObject.IsValidOnCurrentDevice
      {
         get { return IsValidOnCurrentDevice; }
      }

      IHmiObjects IHmiObject.Manager
      {
         get { return Manager; }
      }

      IManagerHost IHmiObject.ManagerHost
      {
         get { return ManagerHost; }
      }

      DateTime IHmiObject.ModifiedTime
      {
         get { return GetCoreAttributeValue<ICoreAttributes, DateTime>(m_handle.Softlink.BaseObject, "ModifiedTime"); }
      }

      HmiObjectOptions IHmiObject.Options
      {
         get { return Options; }
      }

      HmiObjectHandle IHmiObject.Parent
      {
         get { return Parent; }
      }

      string IHmiObject.PeSubType
      {
         get { return PeSubType; }
      }

      IHmiObject IHmiObject.Proxy
      {
         get { return Proxy; }
      }

      Type IHmiObject.ProxyType
      {
         get { return ProxyType; }
      }

      IHmiObject IHmiObject.StorageDefaultsInstanceProxy
      {
         get { return StorageDefaultsInstanceProxy; }
      }

      Type IHmiObject.StorageDefaultsProxyType
      {
         get { return StorageDefaultsProxyType; }
      }

      Type IHmiObject.SubType
      {
         get { return SubType; }
      }

      ICoreObject IHmiObject.Target
      {
         get { return Target; }
      }

      string IHmiObject.TechnologicalName
      {
         get { return Name; }
      }

      string IHmiObject.UserFriendlyName
      {
         get { return Name; }
      }
      #endregion

      #region IHmiObjectState Member

      bool IHmiObjectState.IsCreating
      {
         get { return IsCreating; }
      }

      bool IHmiObjectState.IsDeleted
      {
         get { return IsDeleted; }
      }

      bool IHmiObjectState.IsLocked
      {
         get { return IsLocked; }
      }

      bool IHmiObjectState.IsModified
      {
         get { return IsModified; }
      }

      bool IHmiObjectState.IsPrototype
      {
         get { return IsPrototype; }
      }

      bool IHmiObjectState.IsReadOnly
      {
         get { return IsReadOnly; }
      }
      #endregion

      #region IHmiSoftlinkBusinessLogicObject Member

      /// <summary>
      /// Hands out the softlink that was wrapped into m_handle during setup.
      /// </summary>
      HmiSoftlink IHmiSoftlinkBusinessLogicObject.Softlink
      {
         get { return m_handle.Softlink; }
      }
      #endregion

      #region IPropertyAccess Member

      /// <summary>
      /// Reading without a component throws PropertyNotExistException for an unknown name, instead
      /// of returning null. Writing is possible only through a component.
      /// </summary>
      object IPropertyAccess.this[string propertyName]
      {
         get
         {
            if (PropertyAccess != null)
            {
               return PropertyAccess[propertyName];
            }
            return PrivateGetIndexedPropertyValue(propertyName, false);
         }
         set
         {
            if (PropertyAccess != null)
            {
               PropertyAccess[propertyName] = value;
               return;
            }
            throw new NotSupportedException("Softlink based objects are read-only.");
         }
      }

      /// <summary>
      /// The fallback returns a new list copied from the property container's names, so callers may
      /// change it freely.
      /// </summary>
      ICollection IPropertyAccess.PropertyNames
      {
         get
         {
            if (PropertyAccess != null)
            {
               return PropertyAccess.PropertyNames;
            }
            return PrivateGetPropertyNames();
         }
      }

      /// <summary>
      /// Writes the comment straight to the softlink's Comment adapter, even though the object
      /// otherwise reports itself read-only. A plain-string or null value is replaced by a new
      /// CoreTextAttribute, so only the given culture's text survives in that case. Existing
      /// multilingual texts keep their other cultures.
      /// </summary>
      void IHmiObject.SetComment(CultureInfo culture, string comment)
      {
         IPropertyAdapter propertyAdapter = GetPropertyAdapter(m_handle.Softlink.Browsable, "Comment");

         CoreTextAttribute coreTextAttribute = propertyAdapter.PropertyValue as CoreTextAttribute;
         if (coreTextAttribute == null)
         {
            coreTextAttribute = new CoreTextAttribute();
         }

         coreTextAttribute[culture] = comment;

         propertyAdapter.PropertyValue = coreTextAttribute;
      }

      /// <summary>
      /// Resolves the culture by name, for example "de-DE", and reuses the CultureInfo overload. An
      /// unknown name makes CultureInfo.GetCultureInfo throw before anything is written.
      /// </summary>
      void IHmiObject.SetComment(string culture, string comment)
      {
         ((IHmiObject)this).SetComment(CultureInfo.GetCultureInfo(culture), comment);
      }

      /// <summary>
      /// Deleting, moving and touching change stored objects, so a softlink-based object rejects
      /// all of them.
      /// </summary>
      void IHmiObject.Delete()
      {
         throw new NotSupportedException();
      }

      Type IHmiObject.GetDeviceType()
      {
         return GetDeviceType();
      }

      /// <summary>
      /// Goes to the protected helper, which returns this object unchanged whatever scope is given.
      /// </summary>
      IPropertyAccessRaw IHmiObject.GetHmiObjectWithStaticProxy(HmiObjectHandle instanceScope)
      {
         return GetHmiObjectWithStaticProxy(instanceScope);
      }

      HmiApplicationRtId IHmiObject.GetRuntime()
      {
         return GetRuntime();
      }

      void IHmiObject.Move(HmiObjectHandle newParent)
      {
         throw new NotSupportedException();
      }

      void IHmiObject.Move(string path)
      {
         throw new NotSupportedException();
      }

      void IHmiObject.Touch()
      {
         throw new NotSupportedException();
      }

      #endregion

      #region IHmiObjectState Member

      /// <summary>
      /// Whole-object validation has no failure case here, so the reasons dictionary is left
      /// untouched.
      /// </summary>
      bool IHmiObjectState.IsObjectValid(IDictionary invalidReasons, bool checkAll)
      {
         return IsObjectValid(invalidReasons, checkAll);
      }
      #endregion


      #region IInitData Member

      /// <summary>A softlink object creates no objects for its properties, so it has no initial values for them.</summary>
      IDictionary<string, object> IInitData.InitData(Type typeToCreate, string propertyName, string filter)
      {
         return null;
      }
      #endregion

      #region IPropertyValid Member

      /// <summary>
      /// With no validation component, every write is refused (false) and no reason is reported,
      /// which fits the read-only fallback.
      /// </summary>
      bool IPropertyValid.CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.CanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
         }
         invalidReason = null;
         return false;
      }

      /// <summary>
      /// Unlike CanWrite, this query throws instead of answering false when no component exists.
      /// </summary>
      bool IPropertyValid.CanWriteInvalidValue(string propertyName)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.CanWriteInvalidValue(propertyName);
         }
         throw new NotSupportedException("Softlink based objects are read-only.");
      }

      /// <summary>
      /// Defaults, display names and descriptors exist only through a component. Each of these
      /// members throws NotSupportedException without one.
      /// </summary>
      object IPropertyAccess.GetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetDefaultProperty(propertyName, out propertyResult, cloneReference);
         }
         throw new NotSupportedException("GetDefaultProperty is not supported.");
      }

      string IPropertyAccess.GetDefaultText(string propertyName, out PropertyResults propertyResult, CultureInfo culture)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetDefaultText(propertyName, out propertyResult, culture);
         }
         throw new NotSupportedException("GetDefaultText is not supported.");
      }

      string IPropertyAccess.GetDisplayName(string propertyName)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetDisplayName(propertyName);
         }
         throw new NotSupportedException("GetDisplayName is not supproted.");
      }

      HmiMultiLanguageString IPropertyAccess.GetMultilingualDisplayName(string propertyName)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetMultilingualDisplayName(propertyName);
         }
         throw new NotSupportedException("GetMultilingualDisplayName is not supported.");
      }

      /// <summary>
      /// The fallback creates the result dictionary itself and leaves propertyNameResult null,
      /// unless some property fails. A null name collection means all properties.
      /// </summary>
      IDictionary IPropertyAccess.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetProperties(propertyNames, out propertyNameResult);
         }
         propertyNameResult = null;
         IDictionary dictionary = new Dictionary<string, object>();
         PrivateGetProperties(propertyNames, ref dictionary, ref propertyNameResult, false);
         return dictionary;
      }

      /// <summary>
      /// cloneReferences takes effect only when a component exists; the fallback reads the same
      /// values as the overload without it.
      /// </summary>
      IDictionary IPropertyAccess.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult, bool cloneReferences)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetProperties(propertyNames, out propertyNameResult, cloneReferences);
         }
         propertyNameResult = null;
         IDictionary dictionary = new Dictionary<string, object>();
         PrivateGetProperties(propertyNames, ref dictionary, ref propertyNameResult, false);
         return dictionary;
      }

      object IPropertyAccess.GetProperty(string propertyName, out PropertyResults propertyResult)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetProperty(propertyName, out propertyResult);
         }
         return PrivateGetPropertyValue(propertyName, out propertyResult, false);
      }

      /// <summary>
      /// Like the overload above, the fallback ignores cloneReference and returns the adapter's
      /// value itself.
      /// </summary>
      object IPropertyAccess.GetProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetProperty(propertyName, out propertyResult, cloneReference);
         }
         return PrivateGetPropertyValue(propertyName, out propertyResult, false);
      }

      PropertyDescriptor IPropertyAccess.GetPropertyDescriptor(string name)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.GetPropertyDescriptor(name);
         }
         throw new NotSupportedException("Softlink based objects do not support GetPropertyDescriptor.");
      }

      /// <summary>
      /// Without a component, only PropertyState.ReadOnly is answered with true; see the protected
      /// GetPropertyState.
      /// </summary>
      bool IPropertyValid.GetPropertyState(string propertyName, PropertyState propertyState, out object parameter)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.GetPropertyState(propertyName, propertyState, out parameter);
         }
         return GetPropertyState(propertyName, propertyState, out parameter);
      }

      IUserInputConstraints IPropertyValid.GetUserInputConstraints(string propertyName)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.GetUserInputConstraints(propertyName);
         }
         throw new NotSupportedException("GetUserInputConstraints not supported.");
      }

      /// <summary>
      /// With no component, every property counts as browsable. IsReadonly and
      /// MustReturnDefaultIfDisabled below answer true in the same way.
      /// </summary>
      bool IPropertyAccess.IsBrowsable(string propertyName)
      {
         return (PropertyAccess == null || PropertyAccess.IsBrowsable(propertyName));
      }

      bool IPropertyAccess.IsDefaultProperty(string propertyName, object value, out PropertyResults propertyResult)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.IsDefaultProperty(propertyName, value, out propertyResult);
         }
         throw new NotSupportedException("IsDefaultProperty is not supported.");
      }

      bool IPropertyAccess.IsDefaultText(string propertyName, string value, out PropertyResults propertyResult, CultureInfo culture)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.IsDefaultText(propertyName, value, out propertyResult, culture);
         }
         throw new NotSupportedException("IsDefaultText is not supported.");
      }

      bool IPropertyAccess.IsReadonly(string propertyName)
      {
         return (PropertyAccess == null || PropertyAccess.IsReadonly(propertyName));
      }

      bool IPropertyAccess.IsReadonly(string propertyName, bool checkAnyDevice)
      {
         return (PropertyAccess == null || PropertyAccess.IsReadonly(propertyName, checkAnyDevice));
      }

      /// <summary>
      /// The IsValid overloads each pick a fixed ValidationScenario. Name plus reason uses
      /// InvalidReasonRequiredAndObjectInternalValue, name plus value uses None, name, value and
      /// reason use InvalidReasonRequired, and name alone uses ObjectInternalValue. The fallback
      /// reports valid in every case.
      /// </summary>
      bool IPropertyValid.IsValid(string propertyName, out HmiMultiLanguageString invalidReason)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.IsValid(propertyName, out invalidReason);
         }
         return IsValid(propertyName, null, out invalidReason, ValidationScenario.InvalidReasonRequiredAndObjectInternalValue);
      }

      bool IPropertyValid.IsValid(string propertyName, object valueToValidate)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.IsValid(propertyName, valueToValidate);
         }
         HmiMultiLanguageString hmiMultiLanguageString;
         return IsValid(propertyName, valueToValidate, out hmiMultiLanguageString, ValidationScenario.None);
      }

      bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.IsValid(propertyName, valueToValidate, out invalidReason);
         }
         return IsValid(propertyName, valueToValidate, out invalidReason, ValidationScenario.InvalidReasonRequired);
      }

      bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.IsValid(propertyName, valueToValidate, out invalidReason, reason);
         }
         return IsValid(propertyName, valueToValidate, out invalidReason, reason);
      }

      bool IPropertyValid.IsValid(string propertyName)
      {
         if (PropertyValid != null)
         {
            return PropertyValid.IsValid(propertyName);
         }
         HmiMultiLanguageString invalidReason;
         return IsValid(propertyName, null, out invalidReason, ValidationScenario.ObjectInternalValue);
      }

      bool IPropertyAccess.MustReturnDefaultIfDisabled(string propertyName)
      {
         return (PropertyAccess == null || PropertyAccess.MustReturnDefaultIfDisabled(propertyName));
      }

      /// <summary>
      /// All four write methods go only through the component and otherwise throw, which is what
      /// keeps the fallback object read-only.
      /// </summary>
      PropertyResults IPropertyAccess.SetProperties(IDictionary propertyNameValue, out IDictionary propertyNameResult)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.SetProperties(propertyNameValue, out propertyNameResult);
         }
         throw new NotSupportedException("Softlink based objects are read-only.");
      }

      PropertyResults IPropertyAccess.SetProperties(IDictionary propertyNameValue, out IDictionary propertyNameResult, bool cloneReferences)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.SetProperties(propertyNameValue, out propertyNameResult, cloneReferences);
         }
         throw new NotSupportedException("Softlink based objects are read-only.");
      }

      PropertyResults IPropertyAccess.SetProperty(string propertyName, object propertyValue)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.SetProperty(propertyName, propertyValue);
         }
         throw new NotSupportedException("Softlink based objects are read-only.");
      }

      PropertyResults IPropertyAccess.SetProperty(string propertyName, object propertyValue, bool cloneReference)
      {
         if (PropertyAccess != null)
         {
            return PropertyAccess.SetProperty(propertyName, propertyValue, cloneReference);
         }
         throw new NotSupportedException("Softlink based objects are read-only.");
      }

      /// <summary>
      /// Without a validation component this check simply passes.
      /// </summary>
      bool IPropertyValid.ValidateReadOnlyProperty(string propertyName)
      {
         return (PropertyValid == null || PropertyValid.ValidateReadOnlyProperty(propertyName));
      }
      #endregion

      #region IPropertyAccessRaw Member

      /// <summary>
      /// The guard makes the component assignment a one-phase setup: outside DoInitializeInstance
      /// any assignment throws InvalidOperationException, even one that sets null.
      /// </summary>
      protected IPropertyAccess PropertyAccess
      {
         get { return m_propertyAccess; }
         set
         {
            if (!m_initializing)
            {
               throw new InvalidOperationException("Set propertyAccess component is only allowed during object initialization.");
            }
            m_propertyAccess = value;

         }
      }

      protected IPropertyAccessRaw PropertyAccessRaw
      {
         get { return m_propertyAccessRaw; }
         set
         {
            if (!m_initializing)
            {
               throw new InvalidOperationException("Set propertyAccessRaw component is only allowed during object initialization.");
            }
            m_propertyAccessRaw = value;
         }
      }

      protected IPropertyValid PropertyValid
      {
         get { return m_propertyValid; }
         set
         {
            if (!m_initializing)
            {
               throw new InvalidOperationException("Set propertyValid component is only allowed during object initialization.");
            }
            m_propertyValid = value;
         }
      }

      object IPropertyAccessRaw.GetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetDefaultProperty(propertyName, out propertyResult, cloneReference);
         }
         throw new NotSupportedException("GetDefaultProperty is not supported.");
      }

      /// <summary>
      /// Without a raw component, this returns the shared m_lastPropertyAccessResult, so the answer
      /// describes the last fallback read, not necessarily propertyName.
      /// </summary>
      PropertyResults IPropertyAccessRaw.GetLastPropertyAccessResult(string propertyName)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetLastPropertyAccessResult(propertyName);
         }
         return m_lastPropertyAccessResult;
      }

      HmiMultiLanguageString IPropertyAccessRaw.GetMultilingualDisplayName(string propertyName)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetMultilingualDisplayName(propertyName);
         }
         throw new NotSupportedException("GetMultilingualDisplayName is not supported.");
      }

      /// <summary>
      /// The raw fallback passes a null dictionary and lets PrivateGetProperties create it, and it
      /// reads with raw set to true.
      /// </summary>
      IDictionary IPropertyAccessRaw.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetProperties(propertyNames, out propertyNameResult);
         }
         IDictionary dictionary = null;
         propertyNameResult = null;
         PrivateGetProperties(propertyNames, ref dictionary, ref propertyNameResult, true);
         return dictionary;
      }

      IDictionary IPropertyAccessRaw.GetProperties(ICollection propertyNames, out IDictionary propertyNameResult, bool cloneReferences)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetProperties(propertyNames, out propertyNameResult, cloneReferences);
         }
         IDictionary dictionary = null;
         propertyNameResult = null;
         PrivateGetProperties(propertyNames, ref dictionary, ref propertyNameResult, true);
         return dictionary;
      }

      /// <summary>
      /// This overload fills the caller's own dictionaries. Existing entries stay, entries with the
      /// same key are overwritten, and either dictionary is created if it is null.
      /// </summary>
      void IPropertyAccessRaw.GetProperties(ICollection propertyNames, ref IDictionary propertyValues, ref IDictionary propertyNameResult, bool cloneReferences)
      {
         if (PropertyAccessRaw != null)
         {
            PropertyAccessRaw.GetProperties(propertyNames, ref propertyValues, ref propertyNameResult, cloneReferences);
            return;
         }
         PrivateGetProperties(propertyNames, ref propertyValues, ref propertyNameResult, true);
      }

      object IPropertyAccessRaw.GetProperty(string propertyName, out PropertyResults propertyResult)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetProperty(propertyName, out propertyResult);
         }
         return PrivateGetPropertyValue(propertyName, out propertyResult, true);
      }

      object IPropertyAccessRaw.GetProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetProperty(propertyName, out propertyResult, cloneReference);
         }
         return PrivateGetPropertyValue(propertyName, out propertyResult, true);
      }

      /// <summary>
      /// In the fallback the flags are not used; the result is the same as a plain raw GetProperty.
      /// </summary>
      object IPropertyAccessRaw.GetPropertyEx(string propertyName, out PropertyResults propertyResult, GetPropertyExFlags flags)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetPropertyEx(propertyName, out propertyResult, flags);
         }
         return PrivateGetPropertyValue(propertyName, out propertyResult, true);
      }

      bool IPropertyAccessRaw.GetPropertyState(string propertyName, PropertyState propertyState, out object parameter)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.GetPropertyState(propertyName, propertyState, out parameter);
         }
         return GetPropertyState(propertyName, propertyState, out parameter);
      }

      bool IPropertyAccessRaw.IsValid(string propertyName)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.IsValid(propertyName);
         }
         HmiMultiLanguageString invalidReason;
         return IsValid(propertyName, null, out invalidReason, ValidationScenario.ObjectInternalValue);
      }

      bool IPropertyAccessRaw.IsValid(string propertyName, out HmiMultiLanguageString invalidReason)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.IsValid(propertyName, out invalidReason);
         }
         return IsValid(propertyName, null, out invalidReason, ValidationScenario.InvalidReasonRequiredAndObjectInternalValue);
      }

      bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.IsValid(propertyName, valueToValidate);
         }
         HmiMultiLanguageString hmiMultiLanguageString;
         return IsValid(propertyName, valueToValidate, out hmiMultiLanguageString, ValidationScenario.None);
      }

      bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.IsValid(propertyName, valueToValidate, out invalidReason);
         }
         return IsValid(propertyName, valueToValidate, out invalidReason, ValidationScenario.InvalidReasonRequired);
      }

      bool IPropertyAccessRaw.IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
      {
         if (PropertyAccessRaw != null)
         {
            return PropertyAccessRaw.IsValid(propertyName, valueToValidate, out invalidReason, reason);
         }
         return IsValid(propertyName, valueToValidate, out invalidReason, reason);
      }

      /// <summary>
      /// IPropertyAccessRaw exposes only a getter. The fallback throws PropertyNotExistException
      /// for unknown names, like the non-raw indexer.
      /// </summary>
      object IPropertyAccessRaw.this[string propertyName]
      {
         get
         {
            if (PropertyAccessRaw != null)
            {
               return PropertyAccessRaw[propertyName];
            }
            return PrivateGetIndexedPropertyValue(propertyName, true);
         }
      }

      ICollection IPropertyAccessRaw.PropertyNames
      {
         get
         {
            if (PropertyAccessRaw != null)
            {
               return PropertyAccessRaw.PropertyNames;
            }
            return PrivateGetPropertyNames();
         }
      }
      #endregion

      #region Internal methods/properties

      /// <summary>
      /// The getter yields null when the stored comment is a plain string or missing, because of
      /// the as cast. The setter replaces the whole multilingual value and throws if the softlink
      /// has no Comment adapter.
      /// </summary>
      public CoreTextAttribute CommentAsCoreTextAttribute
      {
         get { return GetPropertyAdapterValue<object>("Comment") as CoreTextAttribute; }
         set
         {
            IPropertyAdapter propertyAdapter = GetPropertyAdapter(m_handle.Softlink.Browsable, "Comment");
            if (propertyAdapter == null)
            {
               throw new InvalidOperationException("Property Comment is not supported");
            }

            propertyAdapter.PropertyValue = value;
         }
      }

      /// <summary>
      /// <para>Initializes the <see cref="SoftlinkBasedHmiObjectBase"/>.</para>
      /// </summary>
      /// <param name="softlink"><see cref="HmiSoftlink">Softlink</see> to set.</param>
      /// <param name="manager"><see cref="IHmiObjects">Manager</see> to set.</param>
      /// <param name="device">Device the object belongs to.</param>
      internal void SetupBusinessLogic(HmiSoftlink softlink, IHmiObjects manager, IHmiObject device)
      {
         // DoInitializeInstance runs before the manager and handle exist, so overrides may assign
         // components but must not touch Context, Name or anything else that reads m_handle.
         m_initializing = true;
         DoInitializeInstance();
         m_initializing = false;

         // The arguments are checked only after the component hook has run. A failure here
         // therefore leaves components assigned and m_manager and m_handle unset.
         if (HmiSoftlink.IsEmpty(softlink))
         {
            throw new ArgumentException("Softlink is empty.");
         }
         if (manager == null)
         {
            throw new ArgumentNullException("manager");
         }

         // Set the manager
         m_manager = manager;

         // Initialize Handle
         m_handle = Context.GetHandle(softlink, device);

         // Runs last, when the manager and handle are both available, so overrides can use
         // Context, Device and Softlink.
         DoSetupBusinessLogic(softlink, manager, device);
      }

      #endregion

      #region Protected properties

      /// <summary>
      /// The object is its own base, instance proxy and static-proxy target; no separate proxy
      /// object exists.
      /// </summary>
      protected IHmiObject BaseHmiObject
      {
         get { return this; }
      }

      protected string Comment
      {
         get
         {
            object comment = GetPropertyAdapterValue<object>("Comment");
            // A string is returned as is, and a CoreTextAttribute yields the text for the editing
            // culture. Null is returned as null, and any other value throws.
            if (comment == null || comment is string)
            {
               return (string)comment;
            }
            if (comment is CoreTextAttribute)
            {
               // The multilingual comment is read in the context's editing culture, not the
               // current thread culture.
               return ((CoreTextAttribute)comment)[Context.CultureManager.EditingCulture];
            }
            throw new InvalidOperationException("Invalid type of comment");
         }
      }

      /// <summary>
      /// The container is the base object that the softlink hangs off, wrapped in a handle for this
      /// object's device.
      /// </summary>
      protected HmiObjectHandle Container
      {
         get { return Context.GetHandle(m_handle.Softlink.BaseObject, Device); }
      }

      protected IContext Context
      {
         get { return m_manager.Context; }
      }

      protected IHmiObject Device
      {
         get { return m_handle.Device; }
      }

      /// <summary>
      /// Null when the handle carries no device. Target, GetDeviceType and GetRuntime guard against
      /// the same case.
      /// </summary>
      protected HmiObjectHandle DeviceHandle
      {
         get
         {
            if (Device != null)
            {
               return Device.Handle;
            }
            return null;
         }
      }

      protected HmiObjectHandle Handle
      {
         get { return m_handle; }
      }

      protected Type HmiType
      {
         get { return m_manager.HmiType; }
      }

      protected IHmiObject InstanceProxy
      {
         get { return this; }
      }

      /// <summary>
      /// The state flags are fixed. A softlink object is never being created, deleted, locked,
      /// modified or a prototype, and it is always read-only and valid on the current device.
      /// </summary>
      protected bool IsCreating
      {
         get { return false; }
      }

      protected bool IsDeleted
      {
         get { return false; }
      }

      protected bool IsLocked
      {
         get { return false; }
      }

      protected bool IsModified
      {
         get { return false; }
      }

      protected bool IsPrototype
      {
         get { return false; }
      }

      protected bool IsReadOnly
      {
         get { return true; }
      }

      protected bool IsValidOnCurrentDevice
      {
         get { return true; }
      }

      protected IHmiObjects Manager
      {
         get { return m_manager; }
      }

      protected IManagerHost ManagerHost
      {
         get { return m_manager.ManagerHost; }
      }

      /// <summary>
      /// Subclasses supply options through DoGetOptions; without that, HmiObjectOptions.None is
      /// used.
      /// </summary>
      protected HmiObjectOptions Options
      {
         get
         {
            HmiObjectOptions options;
            if (DoGetOptions(out options))
            {
               return options;
            }
            return HmiObjectOptions.None;
         }
      }

      /// <summary>
      /// A parent handle from DoGetParent takes precedence. Otherwise the browsable's single
      /// "Parent" relation is followed, which throws unless exactly one element comes back. A
      /// parent backed by a core object gets a plain handle, and any other parent is wrapped as a
      /// new softlink on the same base object.
      /// </summary>
      protected HmiObjectHandle Parent
      {
         get
         {
            HmiObjectHandle parent;
            if (DoGetParent(out parent))
            {
               return parent;
            }

            IBrowsable parentBrowsable = GetRelatedObject("Parent");
            if (parentBrowsable == null)
            {
               return null;
            }

            ICoreObject coreObject;
            if (TryGetCoreObjectFromBrowsable(parentBrowsable, out coreObject))
            {
               return m_manager.Context.GetHandle(coreObject, ((IHmiObject)this).Device);
            }
            return m_manager.Context.GetHandle(HmiSoftlink.CreateSoftlink(parentBrowsable, m_handle.Softlink.BaseObject), ((IHmiObject)this).Device);
         }
      }

      protected string PeSubType
      {
         get { return null; }
      }

      protected IHmiObject Proxy
      {
         get { return null; }
      }

      protected Type ProxyType
      {
         get { return null; }
      }

      protected HmiSoftlink Softlink
      {
         get { return m_handle.Softlink; }
      }

      protected IHmiObject StorageDefaultsInstanceProxy
      {
         get { return null; }
      }

      protected Type StorageDefaultsProxyType
      {
         get { return null; }
      }

      /// <summary>
      /// Without a variant from DoGetSubType, the sub type equals the manager's HmiType.
      /// </summary>
      protected Type SubType
      {
         get
         {
            Type subType;
            if (DoGetSubType(out subType))
            {
               return subType;
            }
            return HmiType;
         }
      }

      protected ICoreObject Target
      {
         get
         {
            if (Device != null)
            {
               return Device.Target;
            }
            return null;
         }
      }

      #endregion

      #region Protected members

      /// <summary>
      /// Override hooks: return true with a value to replace the default behaviour, or false to
      /// keep it. The out value is ignored when false is returned.
      /// </summary>
      protected virtual bool DoGetOptions(out HmiObjectOptions options)
      {
         options = HmiObjectOptions.None;
         return false;  // DoGetOptions not supported
      }

      protected virtual bool DoGetParent(out HmiObjectHandle parent)
      {
         parent = null;
         return false;  // DoGetParent not supported
      }

      /// <summary>
      /// <para>Gets the <see cref="Type"/> of the sub type class (also known as object variant).</para>
      /// </summary>
      /// <param name="subType"><c>HmiObject&lt;T&gt;</c> or variant.</param>
      /// <returns><c>true</c> if object variant is supported, otherwise <c>false</c></returns>
      protected virtual bool DoGetSubType(out Type subType)
      {
         subType = null;
         return false; // Object variant is not supported.
      }

      /// <summary>
      /// <para>Initializes the instance if the HmiObject.</para>
      /// </summary>
      /// <remarks>Override this member to set the property access members.</remarks>
      protected virtual void DoInitializeInstance()
      {
      }

      /// <summary>
      /// Called at the end of SetupBusinessLogic, after validation and handle creation. The default
      /// does nothing.
      /// </summary>
      protected virtual void DoSetupBusinessLogic(HmiSoftlink softlink, IHmiObjects manager, IHmiObject device)
      {
      }

      protected Type GetDeviceType()
      {
         if (Device != null)
         {
            return Device.GetDeviceType();
         }
         return null;
      }

      /// <summary>
      /// The instance scope is ignored, because the object has no proxies to specialise.
      /// </summary>
      protected IPropertyAccessRaw GetHmiObjectWithStaticProxy(HmiObjectHandle instanceScope)
      {
         // nothing to be done.
         return this;
      }

      /// <summary>
      /// Softlink properties can only be read, so only the ReadOnly state is reported as set. For
      /// example, asking about ReadOnly gives true, and any other state gives false, with parameter
      /// always null.
      /// </summary>
      protected bool GetPropertyState(string propertyName, PropertyState propertyState, out object parameter)
      {
         parameter = null;

         bool propertyIsAllowed = false;
         if (propertyState == PropertyState.ReadOnly)
         {
            // HMI softlink based object properties are always read only
            propertyIsAllowed = true;
         }
         return propertyIsAllowed;
      }

      /// <summary>
      /// HmiApplicationRtId.Unknown stands in for the runtime when the handle has no device.
      /// </summary>
      protected HmiApplicationRtId GetRuntime()
      {
         if (Device != null)
         {
            return Device.GetRuntime();
         }
         return HmiApplicationRtId.Unknown;
      }

      protected bool IsObjectValid(IDictionary invalidReasons, bool checkAll)
      {
         return true; // Objects always valid.
      }

      /// <summary>
      /// The fallback for every IsValid overload above; it goes through PrivateIsValid, which
      /// accepts any value.
      /// </summary>
      protected bool IsValid(string propertyName, object propertyValue, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
      {
         return PrivateIsValid(propertyName, propertyValue, out invalidReason, reason);
      }
      #endregion

      #region Private members

      /// <summary>
      /// Looks up the attribute set by type on the given core object and casts the stored
      /// attribute, so the stored value must be exactly TValue. A missing set throws
      /// InvalidOperationException.
      /// </summary>
      private static TValue GetCoreAttributeValue<TAttributeSet, TValue>(ICoreObject coreObject, string attributeName)
      {
         IGenericAttributeSet genericAttributeSet = coreObject.GetAttributeSet(typeof(TAttributeSet)) as IGenericAttributeSet;
         if (genericAttributeSet == null)
         {
            throw new InvalidOperationException("Attributeset not found.");
         }
         return (TValue)genericAttributeSet.GetAttribute(attributeName);
      }

      /// <summary>
      /// Throws when the browsable offers no property container. Otherwise it returns the
      /// container's entry for the name, and callers treat a null entry as a missing property.
      /// </summary>
      private static IPropertyAdapter GetPropertyAdapter(IBrowsable browsable, string propertyName)
      {
         IPropertyContainer propertyContainer = GetPropertyContainer(browsable);
         if (propertyContainer != null)
         {
            return propertyContainer[propertyName];
         }
         throw new InvalidOperationException("No property container available.");
      }

      /// <summary>
      /// Unlike TryGetPropertyAdapter, this turns a missing adapter into an
      /// InvalidOperationException and casts the value to T.
      /// </summary>
      private static T GetPropertyAdapterValue<T>(IBrowsable browsable, string propertyName)
      {
         IPropertyAdapter propertyAdapter = GetPropertyAdapter(browsable, propertyName);
         if (propertyAdapter != null)
         {
            return (T)propertyAdapter.PropertyValue;
         }
         throw new InvalidOperationException("Property '" + propertyName + "' does not exist.");
      }

      /// <summary>
      /// The container is obtained as a service of the browsable; the as cast yields null if the
      /// service is absent or of another type.
      /// </summary>
      private static IPropertyContainer GetPropertyContainer(IBrowsable browsable)
      {
         return browsable.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
      }

      /// <summary>
      /// Shortcut bound to this object's own softlink browsable.
      /// </summary>
      private T GetPropertyAdapterValue<T>(string propertyName)
      {
         return GetPropertyAdapterValue<T>(m_handle.Softlink.Browsable, propertyName);
      }

      /// <summary>
      /// The related collection is disposed when the using block ends, after its single element has
      /// been read out. Null or any count other than one throws.
      /// </summary>
      private IBrowsable GetRelatedObject(string relationName)
      {
         using (IBrowsableCollection relatedObjects = m_handle.Softlink.Browsable.GetRelatedObjects(new string[] { relationName }))
         {
            if (relatedObjects == null)
            {
               throw new InvalidOperationException("No collection returned for relation '" + relationName + "'.");
            }
            if (relatedObjects.Count != 1)
            {
               throw new InvalidOperationException("Expected the collection to contain one element, but the Collection returned " + relatedObjects.Count + " elements.");
            }
            return relatedObjects[0];
         }
      }

      /// <summary>
      /// Turns the PropertyNotExist result of a fallback read into PropertyNotExistException, which
      /// the indexers require instead of a null value.
      /// </summary>
      private object PrivateGetIndexedPropertyValue(string propertyName, bool raw)
      {
         PropertyResults result;
         object obj = PrivateGetPropertyValue(propertyName, out result, raw);
         if (result != PropertyResults.Successfull)
         {
            throw new PropertyNotExistException(propertyName);
         }
         return obj;
      }

      /// <summary>
      /// Every requested name gets an entry in results, null when the read fails. Failures also go
      /// to errors, which is created on the first failure. Example: names "A" (present) and "B"
      /// (absent) give results {A: value, B: null} and errors {B: PropertyNotExist}.
      /// </summary>
      private void PrivateGetProperties(ICollection names, ref IDictionary results, ref IDictionary errors, bool raw)
      {
         if (results == null)
         {
            results = new Dictionary<string, object>();
         }

         // A null name list means all properties of the softlink's container.
         if (names == null)
         {
            names = PrivateGetPropertyNames();
            if (names == null)
            {
               throw new InvalidOperationException("No property names available.");
            }
         }

         // The cast in the foreach requires every name in the collection to be a string.
         foreach (string key in names)
         {
            PropertyResults result;
            object obj = null;
            HmiMultiLanguageString invalidReason = null;

            bool propertyValid = true;
            try
            {
               // Validation runs only on a successful read. An ArgumentException from reading is
               // recorded as ExceptionError, with the value left null.
               obj = PrivateGetPropertyValue(key, out result, raw);
               if (result == PropertyResults.Successfull)
               {
                  propertyValid = IsValid(key, obj, out invalidReason, ValidationScenario.InvalidReasonRequired);
               }
            }
            catch (System.ArgumentException)
            {
               result = PropertyResults.ExceptionError;
            }

            if (result != PropertyResults.Successfull || !propertyValid)
            {
               if (errors == null)
               {
                  errors = new Dictionary<string, object>();
               }
               // A failed validation stores its multilingual reason. Otherwise the PropertyResults
               // value of the read is stored.
               errors[key] = (!propertyValid) ? (object)invalidReason : result;
            }
            results[key] = obj;
         }
      }

      /// <summary>
      /// Copies the container's names into a new list, so callers never see the container's own
      /// collection.
      /// </summary>
      private ICollection PrivateGetPropertyNames()
      {
         return new List<string>(GetPropertyContainer(m_handle.Softlink.Browsable).Properties);
      }

      /// <summary>
      /// The raw flag is accepted but does not change how the value is read. Both outcomes also
      /// update m_lastPropertyAccessResult for GetLastPropertyAccessResult.
      /// </summary>
      private object PrivateGetPropertyValue(string propertyName, out PropertyResults propertyResult, bool raw)
      {
         IPropertyAdapter propertyAdapter;
         if (TryGetPropertyAdapter(propertyName, out propertyAdapter))
         {
            propertyResult = PropertyResults.Successfull;
            m_lastPropertyAccessResult = propertyResult;
            return propertyAdapter.PropertyValue;
         }
         propertyResult = PropertyResults.PropertyNotExist;
         m_lastPropertyAccessResult = propertyResult;
         return null;
      }

      /// <summary>
      /// The validation fallback accepts every name, value and scenario, and never returns a
      /// reason.
      /// </summary>
      private bool PrivateIsValid(string name, object value, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
      {
         invalidReason = null;
         return true;
      }

      private bool TryGetCoreObjectFromBrowsable(IBrowsable browsable, out ICoreObject coreObject)
      {
         // Takes the browsable itself when it is a core object. Otherwise it asks the browsable
         // for an ICoreObject service.
         coreObject = browsable as ICoreObject ?? browsable.GetService(typeof(ICoreObject)) as ICoreObject;
         return coreObject != null;
      }

      /// <summary>
      /// Returns false only when the container lacks the name; a missing container still throws
      /// from GetPropertyAdapter.
      /// </summary>
      private bool TryGetPropertyAdapter(string propertyName, out IPropertyAdapter propertyAdapter)
      {
         propertyAdapter = GetPropertyAdapter(m_handle.Softlink.Browsable, propertyName);
         return (propertyAdapter != null);
      }
      #endregion
   }
}
