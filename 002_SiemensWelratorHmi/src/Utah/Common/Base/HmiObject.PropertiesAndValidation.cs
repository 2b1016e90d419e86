/*
 * Reads, lists, defaults and validates named properties of an HMI object. A property read goes
 * through an ordered chain of sources: the dynamic service, the base property, a raw or plain
 * property table, the type descriptor, reflection, the static proxy and the manager's storage
 * defaults. The chain stops at the first source that succeeds, and the value may then be cloned.
 * Deleted objects return placeholder values, except for a few identification properties.
 * Validation goes from PrivateDoIsValid into the overridable DoIsValid, which checks limits, names
 * and references. Two static flags stop re-entry while the check is handed to the static-proxy
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.Hmi;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Implementation of IHmiObject, this class should be used to
	/// write own implementations of IHmiObject, which are not
	/// backed up  by an IHmiManager.
	/// </summary>
	public abstract partial class HmiObject
		: 
	IDeviceProvider,
	// DataBinding
	IHmiObject,
	IHmiBusinessLogicObject,
	// Navigation
	IHmiObjectNavigation,
	// ContainmentProvider
	IHmiObjectContainer,
	// CopySupport
	IHmiObjectCopySupport,
	// HmiObjectState
	IHmiObjectState,
	// EventsHook
	IHmiObjectEvents,
	IHmiObjectEventsHook,
	// AdditionalFilter
	IAdditionalFilter,
	// PropertyTableProvider
	IPropertyAccess,
	// PropertyValidProvider
	IPropertyValid,
	// InitDataSupport
	IInitData,
	// Raw access
	IPropertyAccessRaw,
	IHmiObjectResources,
	// Manager access
	IHmiObjectManagerResources,
	// Informations about the object
	IHmiBaseInfo,
	IHmiObjectInfo,
	IHmiObjectGeneratorSettings,
	IHmiObjectParentNotification,
	IBusinessLogicObject,
	// IServiceProvider
	IExtendedServiceProvider,
	IHmiOpenLinkSupport,
	ICommonReset,
	// BusinessLogic
	IInitializeHook,
	ICoreHook,
	ICanCopyHook,
	ICopyHook,
	ICanDeleteHook,
	IDeletingHook,
	IDeleteHook,
	ICanMoveHook,
	IMovingHook,
	IMoveHook,
	IFlushHook,
	ILinkChangingHook,
	IObjectChangingHook,
	IObjectChangedHook,
	ICanInsertHook,
	IInsertHook,
	IRelinkTextualReferenceHook,
	ICoreDynamic,
	IPropertyContainerForwarder,
	IPropertyContainerExtender,
	IBrowsableExtender,
	IOpenLinkSupport,
	IServiceProvider,
	IEventNotification,
	IBusinessLogicNotification,
	IRebuildCache,
	IExpandoKeyCachingController
	{
		#region Get/Set Property/Properties by name

		#region IPropertyAccess Members

		#region Get/Set Properties
		/// <summary>
		/// Each source after the base property is tried only while the result is not Successfull,
		/// so the order of the blocks below decides which source wins. For example, a name found by
		/// the type descriptor never reaches reflection or the storage defaults. Dynamic properties
		/// and base properties return right away and skip the cloning step at the end.
		/// </summary>
		protected virtual object DoGetProperty(string propertyName, out PropertyResults propertyResult,
		                                       bool cloneReference, bool raw)
		{
			object value = null;
			propertyResult = PropertyResults.PropertyNotExist;

			// Dynamic properties are handled entirely by the dynamic service, including cloning
			// and raw handling.
			if (SupportsDynamics && DynamicService.IsDynamicProperty(this, propertyName))
			{
				return DynamicService.DoGetProperty(this, propertyName, out propertyResult, cloneReference, raw);
			}

			// Any result other than PropertyNotExist from the base lookup, an error code included,
			// ends the lookup and is returned as it is.
			value = GetBaseProperty(this, propertyName, out propertyResult, cloneReference);
			if (propertyResult != PropertyResults.PropertyNotExist)
			{
				return value;
			}

			PropertyDescriptor descriptor = null;
			PropertyInfo propertyInfo = null;

			// Note: DoGetPropertyFromPropertyTableEx is used when (raw == true)
			if (!(propertyResult == PropertyResults.Successfull) && (raw))
			{
				value = DoGetPropertyFromPropertyTableEx(propertyName, out propertyResult);
				// The table gives no descriptor, so the descriptor is fetched here only for the
				// NotCloned attribute check at the end.
				if (propertyResult == PropertyResults.Successfull && cloneReference)
					descriptor = TypeDescriptor.GetProperties(this)[propertyName];
			}

			// Note: DoGetPropertyFromTypeDescriptor and DoGetPropertyFromPropertyInfo always expect raw values
			if (propertyResult != PropertyResults.Successfull)
				value = DoGetPropertyFromTypeDescriptor(propertyName, out propertyResult, out descriptor);

			if (propertyResult != PropertyResults.Successfull)
				value = DoGetPropertyFromPropertyInfo(propertyName, out propertyResult, out propertyInfo);

			// Note: DoGetPropertyFromPropertyTable is used when (raw == false)
			if (propertyResult != PropertyResults.Successfull && !(raw))
				value = DoGetPropertyFromPropertyTable(propertyName, out propertyResult);

			// The static proxy is asked only when the manager works with type proxies. Values read
			// from it are returned without cloning.
			if (propertyResult != PropertyResults.Successfull && Manager != null && Manager.ManagerInfo.ProxyType == ProxyTypes.Type)
			{
				value = DoGetPropertyFromProxyType(propertyName, out propertyResult, out propertyInfo);
				cloneReference = false;
			}

			// The manager's storage defaults for this SubType are the last fallback, used only
			// when no source knew the name.
			if (propertyResult == PropertyResults.PropertyNotExist)
				value = DoGetPropertyFromStorageDefaults(propertyName, out propertyResult);

			// Cloning runs only on a successful read, when requested, and when neither the
			// descriptor nor the PropertyInfo carries the not-cloned marker. If the clone comes
			// back null, the caller gets null with ReferenceCloningError.
			if (propertyResult == PropertyResults.Successfull && cloneReference && !CheckNotClonedAttribute(descriptor, propertyInfo))
			{
				object clonedValue = CloneReferenceType(value);
				if (clonedValue == null)
				{
					propertyResult = PropertyResults.ReferenceCloningError;
				}

				value = clonedValue;
			}

			return value;
		}

		/// <summary>
		/// Reads only when the object implements IPropertyTableEx and the table contains the name.
		/// Otherwise the result stays PropertyNotExist.
		/// </summary>
		private object DoGetPropertyFromPropertyTableEx(string propertyName, out PropertyResults propertyResult)
		{
			object value = null;
			propertyResult = PropertyResults.PropertyNotExist;
			IPropertyTableEx propertyTable = this as IPropertyTableEx;

			if (propertyTable != null && propertyTable.Contains(propertyName))
			{
				value = propertyTable[propertyName];
				propertyResult = PropertyResults.Successfull;
			}
			return value;
		}

		/// <summary>
		/// The descriptor is returned even when it is null, so DoGetProperty can hand it to the
		/// not-cloned check.
		/// </summary>
		private object DoGetPropertyFromTypeDescriptor(string propertyName, out PropertyResults propertyResult,
													   out PropertyDescriptor descriptor)
		{
			object value = null;
			propertyResult = PropertyResults.PropertyNotExist;

			descriptor = TypeDescriptor.GetProperties(this)[propertyName];
			if (descriptor != null)
			{
				value = descriptor.GetValue(this);
				propertyResult = PropertyResults.Successfull;
			}
			return value;
		}

		/// <summary>
		/// Finds public instance or static properties, inherited statics included. A property
		/// without a getter counts as not existing.
		/// </summary>
		private object DoGetPropertyFromPropertyInfo(string propertyName, out PropertyResults propertyResult,
													out PropertyInfo propertyInfo)
		{
			object value = null;

			propertyResult = PropertyResults.PropertyNotExist;

			propertyInfo = GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Static |
														 BindingFlags.Public | BindingFlags.FlattenHierarchy);

			if ((PropertyInfo)null != propertyInfo && propertyInfo.CanRead)
			{
				value = propertyInfo.GetValue(this, null);
				propertyResult = PropertyResults.Successfull;
			}

			return value;
		}

		private object DoGetPropertyFromPropertyTable(string propertyName, out PropertyResults propertyResult)
		{
			object value = null;
			IPropertyTable propertyTable = this as IPropertyTable;
			propertyResult = PropertyResults.PropertyNotExist;

			if (propertyTable != null && propertyTable.Contains(propertyName))
			{
				value = propertyTable[propertyName];
				propertyResult = PropertyResults.Successfull; 
			}

			return value;
		}

		/// <summary>
		/// Reads the property by reflection from the Proxy object rather than from this instance.
		/// When there is no proxy, the result stays PropertyNotExist with a null PropertyInfo.
		/// </summary>
		private object DoGetPropertyFromProxyType(string propertyName, out PropertyResults propertyResult,
												  out PropertyInfo propertyInfo)
		{
			object value = null;
			IHmiObject proxy = this.Proxy;
			propertyResult = PropertyResults.PropertyNotExist;
			propertyInfo = null;

			if (proxy != null)
			{
				propertyInfo = proxy.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Static |
																		BindingFlags.Public | BindingFlags.FlattenHierarchy);

				if ((PropertyInfo)null != propertyInfo)
				{
					value = propertyInfo.GetValue(proxy, null);
					propertyResult = PropertyResults.Successfull;
				}
			}

			return value;
		}

		/// <summary>
		/// Defaults come from the manager per SubType and are available only when the manager is an
		/// HmiObjectManager.
		/// </summary>
		private object DoGetPropertyFromStorageDefaults(string propertyName, out PropertyResults propertyResult)
		{
			object value = null;
			propertyResult = PropertyResults.PropertyNotExist;
			HmiObjectManager hmiObjects = this.Manager as HmiObjectManager;

			if (hmiObjects != null)
			{
				IDictionary defaults = hmiObjects.GetStorageDefaultsEx(SubType);

				if (defaults != null && defaults.Contains(propertyName))
				{
					value = defaults[propertyName];
					propertyResult = PropertyResults.Successfull;
				}
			}

			return value;
		}

		/// <summary>
		/// The base class keeps no per-property history, so it reports NotSupported for every name.
		/// </summary>
		protected virtual PropertyResults DoGetLastPropertyAccessResult(string propertyName)
		{
			return PropertyResults.NotSupported;
		}

		/// <summary>
		/// When a proxy type exists, the outcome comes entirely from the manager's static lookup,
		/// and defaultValue is not used. When the name is null or there is no proxy type, it throws
		/// if throwOnError is set. Otherwise it returns false with value set to defaultValue.
		/// </summary>
		protected virtual bool GetStaticProxyValue(string propertyName, bool throwOnError, object defaultValue, out object value)
		{
			value = null;

			if (propertyName != null)
			{
				Type hmiProxy = ProxyType;
				if (null != hmiProxy)
				{
					return HmiObjectManager.GetStaticPropertyValueFromProxy(hmiProxy, propertyName, throwOnError, out value);
				}
				else if (throwOnError)
				{
					throw new InvalidOperationException("Proxies are not supported by HmiType '" + HmiType.FullName + "'.");
				}
			}
			else if (throwOnError)
			{
				throw new ArgumentNullException("propertyName");
			}

			value = defaultValue;
			return false;
		}

		/// <summary>
		/// Fills results for every name, storing null for failed reads, and records failures in
		/// errors. The errors map is created only on the first failure, so it stays null when every
		/// property reads and validates cleanly. A null names collection means all names from
		/// DoGetPropertyNames.
		/// </summary>
		private void PrivateGetProperties(System.Collections.ICollection names, ref IDictionary results, ref IDictionary errors,
			bool cloneReferences, bool raw)
		{
			if (results == null)
				results = new Hashtable();

			if (names == null)
			{
				names = DoGetPropertyNames() as System.Collections.ICollection;
				if (names == null)
					throw new InvalidOperationException("No property names available.");
			}

			foreach (string name in names)
			{
				PropertyResults propertyResult;
				object value = null;

				HmiMultiLanguageString invalidReason = null;
				bool isValid = true;

				try
				{
					// Only ArgumentException is turned into ExceptionError. Other exceptions leave
					// the loop and propagate.
					value = PrivateGetProperty(name, out propertyResult, cloneReferences, raw);
					if (PropertyResults.Successfull == propertyResult)
						isValid = PrivateIsValid(name, value, out invalidReason);
				}
				catch (ArgumentException)
				{
					propertyResult = PropertyResults.ExceptionError;
				}

				// Validation runs only after a successful read, so an entry is either a failure
				// code or an invalid reason, never both. The reason can be null when the validator
				// supplied none.
				if (PropertyResults.Successfull != propertyResult || !isValid)
				{
					if (errors == null)
						errors = new Hashtable();

					errors[name] = !isValid ? (object)invalidReason : (object)propertyResult;
				}
				results[name] = value;
			}
		}

		/// <summary>
		/// A deleted object reports Successfull with a placeholder for every name outside the
		/// accessible set. Value types get their default instance (for example 0 for int), handles
		/// get HmiObjectHandle.Empty, strings get String.Empty, and other reference types get null.
		/// </summary>
		private object PrivateGetProperty(string name, out PropertyResults propertyResult,
			bool cloneReferences, bool raw)
		{
			if (IsDeleted && !IsPropertyAccessibleForDeletedObject(name))
			{
				object value = null;
				propertyResult = PropertyResults.Successfull;
				PropertyDescriptor descriptor = GetPropertyDescriptor(name);

				if (descriptor != null)
				{
					if (descriptor.PropertyType.IsValueType)
					{
						// this case is important f.e. for time, which is a struct
						value = Activator.CreateInstance(descriptor.PropertyType);
					}
					else if (descriptor.PropertyType == typeof(HmiObjectHandle))
					{
						value = HmiObjectHandle.Empty;
					}
					else if (descriptor.PropertyType == typeof(string))
					{
						value = String.Empty;
					}
				}

				return value;
			}

			// A raw read is done only when the caller asks for it and IsPropertyAccessRawAllowed
			// permits it for this name.
			return DoGetProperty(name, out propertyResult, cloneReferences, raw && IsPropertyAccessRawAllowed(name));
		}

		/// <summary>
		/// Provides special behaviour that is actual required by <see cref="IPropertyAccess.GetProperty"/> to resolve identification
		/// properties of deleted objects.
		/// </summary>
		protected virtual bool IsPropertyAccessibleForDeletedObject(string name)
		{
			// Only these three identification names keep real values after deletion.
			return "Name".Equals(name) || "Parent".Equals(name) || "BackRefs".Equals(name);
		}

		/// <summary>
		/// The placeholders of deleted objects are always reported valid with no reason, so no
		/// false error is shown.
		/// </summary>
		private bool PrivateIsValid(string name, object value, out HmiMultiLanguageString invalidReason)
		{
			if (IsDeleted && !IsPropertyAccessibleForDeletedObject(name))
			{
				invalidReason = null;
				return true;
			}

			return DoIsValid(name, value, true, out invalidReason);
		}

		/// <summary>
		/// Special method to retreive readonly-ness of a property. Resolves normal and dynamic attlicable properties.
		/// </summary>
		/// <param name="propertyName">property name</param>
		/// <param name="checkAnyDevice">do all devices support the property or are there not supporting devices?</param>
		/// <returns>property is readonly</returns>
		private bool PrivateIsReadonly(string propertyName, bool checkAnyDevice)
		{
			if (IsDeleted && !"Name".Equals(propertyName))
			{
				return true;
			}

			return (!checkAnyDevice || DoCall_DoIsReadOnlyForAnyDevice()) && DoIsReadonly(propertyName);
		}

		/// <summary>
		/// Looks up the device proxy type for this device type, runtime and SubType, and returns
		/// true only when that type describes the property. Manager is dereferenced here, so it
		/// must be set.
		/// </summary>
		protected virtual bool ExistsPropertyForDeviceProxy(string propertyName)
		{
			Type proxy = Manager.GetDeviceProxyType(GetDeviceType(), GetRuntime(), SubType);

			if ((Type)null == proxy)
				return false;

			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(proxy)[propertyName];
			if (propertyDescriptor == null)
				return false;

			return true;
		}

		/// <summary>
		/// The property must exist on the device proxy type, otherwise PropertyNotExist and null
		/// are returned. Device defaults come first and are cloned on request. Next comes the
		/// mapped core default. Last, value types get their default instance. The result is
		/// Successfull even when the value stays null for a reference type.
		/// </summary>
		protected virtual object DoGetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference, bool raw)
		{
			propertyResult = PropertyResults.PropertyNotExist;
			Type proxy = Manager.GetDeviceProxyType(this.Device, this.SubType);

			if ((Type)null == proxy)
				return null;

			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(proxy)[propertyName];
			if (propertyDescriptor == null)
				return null;

			object value = null;
			Type propertyType = propertyDescriptor.PropertyType;
			propertyResult = PropertyResults.Successfull;

            // A device default wins over the core default, even when that device default is null.
            IDictionary<string, object> deviceDefaults = Manager.GetDeviceDefaults(Device, SubType);
            if (deviceDefaults != null && deviceDefaults.ContainsKey(propertyName))
            {
                value = deviceDefaults[propertyName];
                if (value != null && cloneReference)
                {
                    value = CloneReferenceType(value); 
                    if (value == null)
                        propertyResult = PropertyResults.ReferenceCloningError;
                }
            }
            else if (!GetCoreDefaultValue(propertyDescriptor, out value))
            {
                if (propertyType.IsValueType)
                {
                    // this case is important f.e. for time, which is a struct and can't be null 
                    value = Activator.CreateInstance(propertyType);
                }
                // else remains null / could be handled as default value
            }

            return value;
		}

		/// <summary>
		/// When the property exists but the manager has no default text, the result is still
		/// Successfull and the text is an empty string.
		/// </summary>
		protected virtual string DoGetDefaultText(string propertyName, out PropertyResults propertyResult, CultureInfo culture)
		{
			if (!ExistsPropertyForDeviceProxy(propertyName))
			{
				propertyResult = PropertyResults.PropertyNotExist;
				return String.Empty;
			}

			propertyResult = PropertyResults.Successfull;
			string value;
			if (!Manager.GetDeviceDefaultValue(this, SubType, propertyName, out value))
				return String.Empty;

			return value;
		}

		/// <summary>
		/// Goes through IPropertyAccess.GetDefaultProperty, so whatever that interface member
		/// resolves to supplies the default, without cloning.
		/// </summary>
		protected virtual bool DoIsDefaultProperty(string propertyName, object value, out PropertyResults propertyResult)
		{
			object defValue = ((IPropertyAccess)this).GetDefaultProperty(propertyName, out propertyResult, false);
			if (propertyResult != PropertyResults.Successfull)
				return false;

			// Colors are compared by ARGB value, so a named color and an unnamed color with the
			// same channels count as equal, which Color.Equals does not do.
			if (value is Color)
				return ((Color) value).EqualsArgb((Color)defValue);

			if (defValue == null)
				return value == null;

			return defValue.Equals(value);
		}

		/// <summary>
		/// A null or empty default matches a null or empty value. Any other default needs an exact,
		/// case-sensitive string match.
		/// </summary>
		protected virtual bool DoIsDefaultText(string propertyName, string value, out PropertyResults propertyResult, CultureInfo culture)
		{
			string defValue = ((IPropertyAccess)this).GetDefaultText(propertyName, out propertyResult, culture);
			if (propertyResult != PropertyResults.Successfull)
				return false;

			if (String.IsNullOrEmpty(defValue))
				return String.IsNullOrEmpty(value);

			return defValue.Equals(value);
		}

		/// <summary>
		/// Gets the default value of a core attribute
		/// </summary>
		/// <param name="propertyDescriptor">descriptor of the property</param>
		/// <param name="result">default value of the attribute in the core</param>
		/// <returns>true, if successfully retrieved the value</returns>
		protected virtual bool GetCoreDefaultValue(PropertyDescriptor propertyDescriptor, out object result)
		{
			if (propertyDescriptor == null)
			{
				throw new ArgumentNullException("propertyDescriptor");
			}
			HmiAttributeInfo effective;
			if (!((HmiObjectManager)Manager).MapToCoreAttribute(propertyDescriptor.Name, out effective))
			{
				result = null;
				return false;
			}
			if (effective.AttributeInfo == null)
			{
				result = null;
				return false;
			}
			result = effective.AttributeInfo.DefaultValue;
			if (propertyDescriptor.PropertyType.IsAssignableFrom(result.GetType()))
			{
				return true;
			}
			TypeConverter typeConverter = propertyDescriptor.Converter;
			if (typeConverter != null)
			{
				ITypeDescriptorContext ctx = new HmiTypeDescriptorContext(null, null, this, propertyDescriptor);
				if (!typeConverter.CanConvertFrom(ctx, result.GetType()))
					return false;
				result = typeConverter.ConvertFrom(ctx, CultureInfo.InvariantCulture, result);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a list of unique names in a fixed order: the object's own descriptors, then the
		/// device proxy type (only for IPropertyTable objects), then the instance proxy, then
		/// dynamic properties. Duplicates are dropped with a linear Contains check.
		/// </summary>
		protected virtual IList<string> DoGetPropertyNames()
		{
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(this);
			List<string> storage = new List<string>(descriptors.Count);
			// A PropertyDescriptorCollection seen as IDictionary is keyed by property name.
			foreach (string name in ((IDictionary)descriptors).Keys)
				storage.Add(name);

			//! PE-Refactoring: backdoor for Hmi Supertypes
            if (this is IPropertyTable)
			{
				Type rtStatic = Manager.GetDeviceProxyType(this.Device, SubType);
				if ((Type)null != rtStatic)
				{
					descriptors = TypeDescriptor.GetProperties(rtStatic);
					foreach ( string name in ((IDictionary)descriptors).Keys)
					{
						if (!storage.Contains(name))
							storage.Add(name);
					}
				}
			}

			// The instance proxy is added only when the manager does not use instance proxies and
			// the proxy is a different object from this one.
			if (ProxyTypes.Instance != Manager.ManagerInfo.ProxyType)
			{
				IHmiObject proxy = this.Proxy;
				if (proxy != null && this != proxy)
				{
					foreach (string name in ((IDictionary)TypeDescriptor.GetProperties(proxy)).Keys)
					{
						if (!storage.Contains(name)) 
							storage.Add(name);
					}
				}
			}

			if (SupportsDynamics)
			{
				ICollection dynamicDebuggables = DynamicService.DoGetPropertyNames(this);
				if (dynamicDebuggables != null)
				{
					foreach (string prop in dynamicDebuggables)
					{
						if (!storage.Contains(prop))
						{
							storage.Add(prop);
						}
					}
				}
			}
			return storage;
		}

		/// <summary>
		/// Reads without cloning. Any unsuccessful result, a cloning error included, is raised as
		/// PropertyNotExistException.
		/// </summary>
		protected virtual object DoGetIndexedProperty(string propertyName, bool raw)
		{
			PropertyResults propertyResult;
			object value = PrivateGetProperty(propertyName, out propertyResult, false, raw);
			if (PropertyResults.Successfull != propertyResult)
				throw new PropertyNotExistException(propertyName);
			return value;
		}

		/// <summary>
		/// Any result of DoSetProperty other than Successfull is raised as
		/// PropertyNotExistException, whatever the actual failure was.
		/// </summary>
		protected virtual void DoSetIndexedProperty(string propertyName, object value)
		{
			PropertyResults propertyResult = DoSetProperty(propertyName, value, false);
			if (PropertyResults.Successfull != propertyResult)
				throw new PropertyNotExistException(propertyName);
		}

		#endregion
		#endregion
		#endregion

		#region HmiObjectState Test Members

		/// <summary>
		/// The base class never asks for the per-device read-only check, so PrivateIsReadonly with
		/// checkAnyDevice returns false unless the object is deleted.
		/// </summary>
		protected virtual bool DoCall_DoIsReadOnlyForAnyDevice()
		{
			return false;
		}

		/// <summary>
		/// The whole-object read-only flag wins. Then comes a read-only descriptor, then a public
		/// CLR property without a setter. Names found by none of these count as writable.
		/// </summary>
		protected virtual bool DoIsReadonly(string propertyName)
		{
			if(IsReadOnly)
			{
				return true;
			}

			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)[propertyName];

			if (descriptor != null && descriptor.IsReadOnly)
				return true;

			PropertyInfo propertyInfo = GetType().GetProperty(propertyName);
			if ((PropertyInfo)null != propertyInfo && !propertyInfo.CanWrite)
				return true;
			return false;
		}

		/// <summary>
		/// Names without a descriptor count as browsable.
		/// </summary>
		protected virtual bool DoIsBrowsable(string propertyName)
		{
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)[propertyName];
			return (null == descriptor || descriptor.IsBrowsable);
		}

		/// <summary>
		/// Returning null means no display name override in the base class.
		/// </summary>
		protected virtual string DoGetDisplayName(string propertyName)
		{
			return null;
		}
		#endregion

		#region ValidatorProvider Test Members

		/// <summary>
		/// Validates the current value of the property, read without cloning. The
		/// ObjectInternalValue scenario makes DoValidateName accept any name. An empty property
		/// name counts as valid. A failed read counts as invalid, with no reason given.
		/// </summary>
		protected virtual bool DoIsValid(string propertyName, bool raw, bool bReasonRequested, out HmiMultiLanguageString invalidReason)
		{
			invalidReason = null;
			bool valid = true;

			if (!string.IsNullOrEmpty(propertyName))
			{
				PropertyResults result;
				object value = PrivateGetProperty(propertyName, out result, false, raw);
				if (PropertyResults.Successfull == result)
				{
					ValidationScenario reason = ValidationScenario.ObjectInternalValue;
					if (bReasonRequested)
						reason |= ValidationScenario.InvalidReasonRequired;
					valid = PrivateDoIsValid(propertyName, value, out invalidReason, reason);
				}
				else
					valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Only Name has constraints. Its maximum length comes from the Length constraint of the
		/// core attribute set and stays 0 when that constraint is missing or not a number. The
		/// empty character array forbids no characters.
		/// </summary>
		protected virtual IUserInputConstraints DoGetUserInputConstraints(string propertyName)
		{
			if(propertyName == "Name")
			{
				int maxLength = 0;
				if (Context != null && Context.PeCoreContext != null)
				{
					IAttributeSetInfo attributeSetInfo = Context.PeCoreContext.Meta.GetAttributeSet("Siemens.Automation.ObjectFrame.ICoreAttributes");
					if (attributeSetInfo != null)
					{
						IAttributeInfo nameAttrInfo = attributeSetInfo.Attributes[propertyName];

						if (nameAttrInfo != null)
						{
							IConstraintInfo lengthConstraintInfo = nameAttrInfo.Constraints["Length"];
							if (lengthConstraintInfo != null)
							{
								try
								{
									maxLength = Int32.Parse(lengthConstraintInfo.Value);
								}
								catch(FormatException)
								{
									maxLength = 0;
								}
							}
						}
					}
				}

				// While the static-proxy object is being asked below, this flag is set, so a call
				// that comes back into this method gets basic constraints instead of asking again.
				if (s_SkipGetUserInputConstraints)
				{
					return new BasicUserInputConstraints(new char[] { }, maxLength) { HmiObject = this };
				}

				IPropertyAccessRaw metaAttachments = null;
				if (m_Manager != null && ProxyTypes.Type == m_Manager.ManagerInfo.ProxyType)
				{
					metaAttachments = ((HmiObjectManager)m_Manager).GetHmiObjectWithStaticProxy(this);
				}

				if (null != metaAttachments)
				{
					s_SkipGetUserInputConstraints = true;
					IUserInputConstraints uic = ((IPropertyValid)metaAttachments).GetUserInputConstraints(propertyName);
					s_SkipGetUserInputConstraints = false;
					return uic;
				}

				// HmiObject does not support invalid names or characters
				return new BasicUserInputConstraints(new char[] { }, maxLength) { HmiObject = this };
			}
			return null;
		}


		/// <summary>
		/// Invalid returns the negated IsValid result with the reason as the parameter. ReadOnly
		/// returns IsReadonly. Any other state returns false with a null parameter.
		/// </summary>
		protected virtual bool DoGetPropertyState(string propertyName, PropertyState propertyState, out object parameter)
		{
			bool state = false;

			if (PropertyState.Invalid == propertyState)
			{
				HmiMultiLanguageString invalidReason;
				state = !((IPropertyValid)this).IsValid(propertyName, out invalidReason);
				parameter = invalidReason;
			}
			else if (PropertyState.ReadOnly == propertyState)
			{
				state = ((IPropertyAccess)this).IsReadonly(propertyName);
				parameter = null;
			}
			else
			{
				parameter = null;
			}

			return state;
		}

		/// <summary>
		/// Validates a given value with no scenario flags except the optional reason request, then
		/// goes through the check for deleted objects.
		/// </summary>
		protected bool DoIsValid(string propertyName, object valueToValidate, bool bReasonRequested,
		                         out HmiMultiLanguageString invalidReason)
		{
			ValidationScenario reason = ValidationScenario.None;

			if (bReasonRequested)
				reason |= ValidationScenario.InvalidReasonRequired;

			return PrivateDoIsValid(propertyName, valueToValidate, out invalidReason, reason);
		}

		/// <summary>
		/// Deleted objects are valid for every property except Name, so no indications are shown
		/// for their reset values.
		/// </summary>
		private bool PrivateDoIsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
		{
			invalidReason = null; // Default case: valid
			// Deleted objects are in a resetted state.
			// IsPrototype/IsModified always return false, but we do not like to show false indications to the user
			// also on deleted objects
			if (IsDeleted && propertyName != "Name")
				return true;

			return DoIsValid(propertyName, valueToValidate, out invalidReason, reason);
		}

		/// <summary>
		/// The checks run in order: dynamic service, the manager's always-valid rule, then numeric
		/// limits. Next comes either the reduced AddToWidget path or the static-proxy check,
		/// followed by the name or reference checks. A failing limit check returns false with a
		/// null reason, or with the reason from the tag reference check.
		/// </summary>
		protected virtual bool DoIsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
		{
			invalidReason = null; // Default case: valid
			// Dynamics workaround
			if (SupportsDynamics && DynamicService.IsDynamicProperty(this, propertyName))
			{
				return DynamicService.DoIsValid(this, propertyName, valueToValidate, out invalidReason, reason);
			}

			if (Manager != null && ((HmiObjectManager)Manager).IsPropertyAlwaysValid(this, propertyName, reason))
				return true;

			if (!ValidateLimits(propertyName, valueToValidate, out invalidReason, reason))
				return false;

			// When a value is being added to a widget, only reference and name checks run. The
			// static-proxy and deleted-target checks are skipped.
			if ((reason & ValidationScenario.AddToWidget) != 0)
			{
				if (valueToValidate is HmiObjectHandle && !DoValidateReference(propertyName, valueToValidate, out invalidReason, reason))
					return false;

				if (propertyName == "Name" && !DoValidateName(valueToValidate, out invalidReason, reason))
					return false;

				return true;
			}
			//! workaround assignApplication Wizard
			if (s_SkipIsValid)
			{
				return true;
			}

			bool res;
			IPropertyAccessRaw metaAttachments = null;
			if (m_Manager != null && ProxyTypes.Type == m_Manager.ManagerInfo.ProxyType)
			{
				metaAttachments = ((HmiObjectManager)m_Manager).GetHmiObjectWithStaticProxy(this);
			}

			if (null != metaAttachments)
			{
				//! workaround for dmmsg screens
				s_SkipIsValid = true;
				// The flag is cleared on both the failing path and the passing path before going
				// on.
				if (!((IPropertyValid)(object)metaAttachments).IsValid(propertyName, valueToValidate, out invalidReason, reason))
				{
					s_SkipIsValid = false;
					return false;
				}

				s_SkipIsValid = false;
			}

			// Non-prototype objects get the full name validation. Prototypes only need the value
			// to be a string.
			if (propertyName == "Name")
			{
				if (!IsPrototype)
				{
					return DoValidateName(valueToValidate, out invalidReason, reason);
				}

				if (valueToValidate is string)
					return true;
				else
					return false;
			}

			// A valid reference that is itself an IHmiObjectState is rejected when that object is
			// deleted. No invalid reason is set in that case.
			res = DoValidateReference(propertyName, valueToValidate, out invalidReason, reason);
			if (res && valueToValidate is IHmiObjectState)
				res = !((IHmiObjectState) valueToValidate).IsDeleted;
			return res;
		}
		#endregion

		#region IHmiPropertiesService Implementation

		/// <summary>
		/// The manager's cache is checked first. On a miss, the localized property display name is
		/// looked up, with the descriptor's DisplayName or the raw name as the default. The result
		/// is accepted when a descriptor exists or localization changed the text. Otherwise the
		/// event display name lookup is used. Either result is cached when a manager exists.
		/// </summary>
		protected virtual HmiMultiLanguageString DoGetMultilingualDisplayName(string propertyName)
		{
			if (SupportsDynamics && DynamicService.IsDynamicProperty(this, propertyName))
			{
				return DynamicService.DoGetMultilingualDisplayName(this, propertyName);
			}

			HmiMultiLanguageString multiLanguageString;
			HmiObjectManager manager = (HmiObjectManager)Manager;
			if (manager != null && manager.GetCachedMultilingualName(propertyName, out multiLanguageString))
			{
				return multiLanguageString;
			}

			PropertyDescriptor descriptor = GetPropertyDescriptor(propertyName);
			string defaultString = descriptor != null ? descriptor.DisplayName : propertyName;

			multiLanguageString = StringLocalizer.GetMultilingualPropertyDisplayName(SubType, propertyName, defaultString);

			// The unknown property is checked with HmiMultilanguageString.ToString == DisplayName
			// opposite to the implementation in HmiPropertiesService
			if (descriptor != null || multiLanguageString.ToString() != defaultString)
			{
				if (manager != null)
				{
					manager.CacheMultilingualName(propertyName, multiLanguageString);
				}

				return multiLanguageString;
			}

			// Plain names do not fit other cases, either PropertyName nor EventName (PropertyChangingEventName, PropertyChangedEventName)
			// are not in Information Architecture.
			multiLanguageString = StringLocalizer.GetMultiLingualEventDisplayName(SubType, propertyName, propertyName);
			if (manager != null)
			{
				manager.CacheMultilingualName(propertyName, multiLanguageString);
			}

			return multiLanguageString;
		}
		#endregion

		#region Validator

		/// <summary>
		/// Primitive numbers are checked against the limits the limits service gives for the
		/// property's descriptor, compared as double. For example, with limits 0 to 100, a value of
		/// 150 fails. Limits.Empty or a missing service or descriptor means no check. A tag-type
		/// Limit is validated as a reference to its tag.
		/// </summary>
		private bool ValidateLimits(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
		{
			bool valid = true;
			invalidReason = null;
			if (IsPrimitiveNumeric(valueToValidate))
			{
				IHmiLimitsService limitsService = DoGetService(typeof(IHmiLimitsService)) as IHmiLimitsService;
				if (limitsService != null)
				{
					PropertyDescriptor descriptor = GetPropertyDescriptor(propertyName);
					if (descriptor != null)
					{
						Limits limits = limitsService[descriptor];
						if (!limits.Equals(Limits.Empty))
						{
							double value = Convert.ToDouble(valueToValidate);
							if (value > limits.Maximum || value < limits.Minimum)
							{
								valid = false;
							}
						}
					}
				}
			}
			else if (valueToValidate is Limit)
			{
				if (((Limit)valueToValidate).LimitType == LimitType.Tag)
				{
					valid = ValidateReference(propertyName, ((Limit)valueToValidate).Tag, out invalidReason, reason);
				}
			}
			return valid;
		}

		/// <summary>
		/// The base class reports no special handling for read-only properties.
		/// </summary>
		protected virtual bool DoValidateReadOnlyProperty(string propertyName)
		{
			return false;
		}

        /// <summary>
        /// A method for checking if an object is of primitive numeric type
        /// </summary>
        /// <param name="value">value to check</param>
        /// <returns>
        /// true, if <paramref name="value"/> is primitive numeric type 
        /// otherwise false
        /// </returns>
		private static bool IsPrimitiveNumeric(object value)
		{
			return value is byte
				   || value is sbyte
				   || value is short
				   || value is ushort
				   || value is int
				   || value is uint
				   || value is long
				   || value is ulong
				   || value is double
				   || value is float;
		}

		/// <summary>
		/// Internal values always pass. A null value fails. When the manager allows duplicate
		/// names, any string passes, the empty string included. With unique names, the name service
		/// checks uniqueness within the parent, and a conflict gives a different reason from any
		/// other failure. In every other case the name passes.
		/// </summary>
		protected virtual bool DoValidateName(object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
		{
			invalidReason = null;
			bool valid = true;

			if ((reason & ValidationScenario.ObjectInternalValue) == ValidationScenario.ObjectInternalValue)
			{
				return true; // default implementation
			}

			if (valueToValidate == null)
			{
				return false;
			}

			if (Manager.ManagerInfo.AllowDuplicateNames)
			{
				// If duplicate names are allowed, just check if it is a string type
				// There is no requirement for a name to contain a value
				if (!(valueToValidate is string))
				{
					valid = false;
				}
			}
			else if (HasUniqueNames)
			{
				IAttributeSetInfo attributeSetInfo = CoreObject.GetObjectType().AttributeSets["Siemens.Automation.ObjectFrame.ICoreAttributes"];
				if (attributeSetInfo != null)
				{
					IAttributeInfo nameAttributeInfo = attributeSetInfo.Attributes["Name"];
					if (nameAttributeInfo != null)
					{
						// The name service checks against the core Name attribute. The last two
						// arguments ask for uniqueness within the parent.
						NameServiceResult nameValidation = PeNameService.IsUniqueValue(CoreObject, nameAttributeInfo, valueToValidate, true,
							TRefBehaviour.TREF_CHECK_UNIQUE_WITHIN_PARENT);

						switch (nameValidation.Return)
						{
							case ReturnCode.OK:
								break;
							case ReturnCode.NOT_UNIQUE:
								{
									invalidReason =
										new HmiMultiLanguageString("NameService_NotUnique",
										                           "Siemens.Simatic.Hmi.Device.DeviceDlc",
										                           "Siemens.Simatic.Hmi.Utah.Device.Dlc.Resources",
										                           new object[]
										                           	{
										                           		valueToValidate.ToString()
										                           	});
									return false;
								}
							default:
								{
									invalidReason =
										new HmiMultiLanguageString("NameService_NotValid",
										                           "Siemens.Simatic.Hmi.Device.DeviceDlc",
										                           "Siemens.Simatic.Hmi.Utah.Device.Dlc.Resources",
										                           new object[]
										                           	{
										                           		valueToValidate.ToString()
										                           	});
									return false;
								}
						}

					}
				}
			}

			return valid;
		}

		/// <summary>
		/// A null value is valid. A non-empty handle with a type name must not be deleted and must
		/// satisfy the context rules. It must also pass the basic conditions and be an applicable
		/// type for the property. Last, the referenced type's manager gets to validate it through
		/// IValidateReference. Non-handle values skip straight to that last step.
		/// </summary>
		protected virtual bool DoValidateReference(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
		{
			invalidReason = null; // Default case: valid
			HmiObjectHandle referencedHandle;

			// For unset references return true (except HmiObjectHandle)
			if (valueToValidate == null)
				return true;

			referencedHandle = valueToValidate as HmiObjectHandle;
			if (!HmiObjectHandle.IsNullOrEmpty(referencedHandle) && referencedHandle.HmiTypeFullName != null)
			{
				if(referencedHandle.IsDeleted)
				{
					// The deleted-object reason is built only when the scenario asks for one. The
					// result is false either way.
					if ((reason & ValidationScenario.InvalidReasonRequired) != 0)
					{
						invalidReason = 
							new HmiMultiLanguageString("ObjectDeleted",
							                           "Siemens.Simatic.Hmi.Device.DeviceDlc",
							                           "Siemens.Simatic.Hmi.Utah.Device.Dlc.Resources",
							                           new object[]
							                           	{
							                           		referencedHandle.ObjName
							                           	});
					}

					return false;
				}

				ICoreObject resolvedTarget = referencedHandle.Target;
				if (resolvedTarget != null)
				{
					// If the referenced target is of the same context as the current
					// context the targeted objects must be the same
					if (referencedHandle.EnvironmentRootObject == CoreObject.Context.EnvironmentRootObject)
					{
						if (resolvedTarget != this.Target)
						{
							return false;
						}
					}
					else
					{
						// References into another context must point to runtime objects
						if (referencedHandle.EnvironmentType != EnvironmentType.Runtime)
						{
							return false;
						}

						if (
							(CoreObject.Context.EnvironmentType != EnvironmentType.ModelEditor) &&
							(CoreObject.Context.EnvironmentType != EnvironmentType.Runtime)
							)
						{
							return false;
						}
					}
				}

				// Returns false, if target parent and context.EnvironmentRootObject do not match
				if (resolvedTarget != null && !referencedHandle.ValidateBasicConditions(Context, HmiObjectConstants.GetHmiDeviceFromTarget(resolvedTarget)))
					return false;

				// The referenced type's full name must be among the applicable types for this
				// property.
				if (!ApplicableTypesHandler.IsApplicableType(this, propertyName, referencedHandle.HmiTypeFullName))
					return false;
			}

			// Get raw property value
			if (DoGetRawValueAndManager(propertyName, valueToValidate, out referencedHandle, out IHmiObjects adjacentMgr))
			{
				// If there's a validator for that type, call it
				if (adjacentMgr is IValidateReference validator && !validator.Validate(this, valueToValidate, referencedHandle, out invalidReason, reason))
					return false;

            }

            return true;
		}

		internal bool ValidateBasicConditions()
		{
			return DoValidateBasicConditions();
		}

		/// <summary>
		/// Checks this object's own handle against its context and device.
		/// </summary>
		protected virtual bool DoValidateBasicConditions()
		{
			return Handle.ValidateBasicConditions(Context, this.Device);
		}

		/// <summary>
		/// Finds the manager for the handle's type through ManagerHost. References to objects of
		/// this object's own manager get null, which skips external validation. It returns true
		/// only when a different manager was found.
		/// </summary>
		protected virtual bool DoGetRawValueAndManager(string propertyName, object valueToValidate, out HmiObjectHandle referencedHandle, out IHmiObjects referencedManager)
		{
			referencedHandle = valueToValidate as HmiObjectHandle;

			if (null != referencedHandle && referencedHandle.HmiTypeFullName != null)
			{
				referencedManager = ManagerHost[referencedHandle.HmiTypeFullName];

				// Exclude validation on same managers (same Type)
				if (Manager == referencedManager)
					referencedManager = null;
			}
			else
				referencedManager = null;

			return null != referencedManager;
		}
		#endregion
	}
}
