using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	/// <summary>
	/// Helper class for working with HmiObjects
	/// </summary>
	public class HmiObjectHelper
	{
		#region IHmiObject-Related Helper Methods

		/// <summary>
		/// Returns an instance of IHmiObject for the given object. The source object
		/// can be any kind, and will be examined to find either a direct
		/// / indirect implements of the iHmiObject interface, and if one is
		/// found, return it.
		/// </summary>
		/// <param name="sourceObject">
		/// The object that we should find an IHmiObject in.
		/// </param>
		public static IHmiObject IHmiObjectFromObject(object sourceObject)
		{
			// Lookup order: direct cast, then the site's HmiObject, then the site's service, then
			// the object's own GetService. The first non-null result wins.
			IHmiObject ifHmiObject = null;
			if (sourceObject != null)
			{
				// Try to type cast directly.
				ifHmiObject = sourceObject as IHmiObject;

				// The object could still have an HmiObject if it is a component by
				// taking its site object (if any) and try to find an HmiObject in 
				// that object instead.
				if (ifHmiObject == null)
				{
					IComponent component = sourceObject as IComponent;
					if (component != null && component.Site != null)
					{
						IUtahSite site = component.Site as IUtahSite;

						if (site != null && site.HmiObject != null)
						{
							ifHmiObject = site.HmiObject;
						}

						if (ifHmiObject == null)
						{
							ifHmiObject = component.Site.GetService(typeof(IHmiObject)) as IHmiObject;
						}

						// An instance proxy is preferred over the site's object, but only on the
						// site route; a direct cast or the object's own service is returned as it
						// is.
						if(ifHmiObject != null)
						{
							IHmiObject proxy = ifHmiObject.InstanceProxy;
							if(proxy != null)
							{
								ifHmiObject = proxy;
							}
						}
					}

					// If we didn't succeed in finding any HmiObject then try
					// call GetService() on the object itself.
					if (ifHmiObject == null)
					{
						IServiceProvider serviceProvider = sourceObject as IServiceProvider;
						if (serviceProvider != null)
						{
							ifHmiObject = serviceProvider.GetService(typeof(IHmiObject)) as IHmiObject;
						}
					}
				}
			}
			return ifHmiObject;
		}

		/// <summary>
		/// Do exactly the same as IHmiObjectFromObject, except that if the source object
		/// doesn't have a direct IHmiObject instance, it will go up the inheritance
		/// tree to find the first / nearest base object implementing IHmiObject.
		/// </summary>
		/// <param name="sourceObject">
		/// The object that we should find an IHmiObject in.
		/// </param>
		/// <param name="bBaseObject">
		/// Whether to find the HmiObject of a base object rather than using the
		/// given object itself.
		/// </param>
		public static IHmiObject IHmiObjectFromObject(object sourceObject, bool bBaseObject)
		{
			IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject);
			// The single & evaluates both operands; the null test on the left still keeps
			// BaseHmiObject from being read on null.
			if(ifHmiObject != null & bBaseObject)
			{
				ifHmiObject = ifHmiObject.BaseHmiObject;
			}
			return ifHmiObject;
		}

		/// <summary>
		/// Returns IHmiObjectInfo for the given object. The source object
		/// can be any kind, and will be examinen to find either a direct
		/// / indirect implements of the iHmiObjectInfo interface, and if one is
		/// found, return it.
		/// If no IHmiObjectInfo is available for the object, a wrapper using reflection
		/// is used to emulate the IHmiObjectInfo.
		/// </summary>
		/// <param name="sourceObject">
		/// The object that we should find an IHmiObjectInfo in.
		/// </param>
		public static IHmiObjectInfo IHmiObjectInfoFromObject(object sourceObject)
		{
			IHmiObjectInfo ifHmiObjectInfo = null;

			// A null sourceObject is not rejected: the wrapper is built around null and its enum
			// queries then pass null on.
			IServiceProvider serviceProvider = sourceObject as IServiceProvider;
			if(serviceProvider != null)
			{
				ifHmiObjectInfo = serviceProvider.GetService(typeof(IHmiObjectInfo)) as IHmiObjectInfo;
			}
			if(ifHmiObjectInfo == null)
			{
				ifHmiObjectInfo = new HmiObjectInfoWrapper(sourceObject);
			}

			return ifHmiObjectInfo;
		}

		/// <summary>
		/// Returns the proxy for the ifHmiObject instance of the given object. 
		/// The ifHmiObject instance (source) is found 
		/// using the method IHmiObjectFromObject.
		/// </summary>
		/// <param name="sourceObject">
		/// The object that we should find an ifHmiObject instance in.
		/// </param>
		public static IHmiObject IHmiObjectProxyFromObject(object sourceObject)
		{
			IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject);

			if(ifHmiObject != null)
			{
				return ifHmiObject.Proxy;
			}
			return null;
		}

		/// <summary>
		/// Helper functions for finding the handle to the given object. The source object
		/// can be any kind, and will be examinen to find either a direct
		/// / indirect implements of the iHmiObject interface, and if one is
		/// found, return its handle.
		/// </summary>
		/// <param name="sourceObject">
		/// The object that we should find an ifHmiObject instance in.
		/// </param>
		public static HmiObjectHandle HmiObjectHandleFromObject(object sourceObject)
		{
			IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject);

			if(ifHmiObject != null)
			{
				return ifHmiObject.Handle;
			}
			return null;
		}

		/// <summary>
		/// Delivers a context from an object that we know has one,
		/// in case we don't know an HmiObject.
		/// </summary>
		/// <param name="sourceObject">The object from which we want to obtain the context</param>
		public static IContext IContextFromObject(object sourceObject)
		{
			IContext context = null;

			if (sourceObject != null)
			{
				//////////////////////////////////////////////////////////////////////
				// Get an ifHmiObject (source) of the object first. This
				// call will find any ifHmiObject instance possible to find in
				// the object recursively
				// ex. for object = IPropertyAccess => object.InstanceProxy -> baseobject
				// will not do the trick alone.
				IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject,true);
				if(ifHmiObject != null)
				{
					//////////////////////////////////////////////////////////////
					// Get the context from the ifHmiObject instance
					context = ifHmiObject.Context;
				}
				
				// Source Object might be object that keeps context?
				// Try with IServiceProvider object
				// this happens for design-objects during their creation
				if ( context == null )
				{
					IComponent component = sourceObject as IComponent;
					if(component != null && component.Site != null)
					{
						IUtahSite site = component.Site as IUtahSite;

						if(site != null && site.HmiObject != null)
						{
							context = site.HmiObject.Context;
						}

						if(context == null)
						{
							context = component.Site.GetService(typeof(IContext)) as IContext;
						}
					}
				}

				// If there is not context save this object in the
				// serviceContainer ask the object directly
				if ( context == null )
				{
					IServiceProvider serviceProvider = sourceObject as IServiceProvider;
					if ( serviceProvider != null )
					{
						context = serviceProvider.GetService(typeof(IContext)) as IContext;
					}
				}
			}
			return context;
		}

		/// <summary>
		/// Finds the IHmiObjectEvents (either interface ! not class) within an object. This method uses IHmiObjecteFromObject and
		/// is thus capable of finding a interface in a proxy and works for interfaces the same way.
		/// </summary>
		/// <param name="sourceObject"></param>
		/// <returns></returns>
		public static IHmiObjectEvents IHmiObjectEventsFromObject( object sourceObject )
		{
			// The proxy or base object route is tried first; a direct cast to IHmiObjectEvents is
			// only the fallback.
			IHmiObjectEvents ifHmiObjectEvents = IHmiObjectEventsFromIHmiObject(HmiObjectHelper.IHmiObjectFromObject(sourceObject));
			if(ifHmiObjectEvents == null)
			{
				ifHmiObjectEvents = sourceObject as IHmiObjectEvents;
			}
			return ifHmiObjectEvents;
		}

		public static IHmiObjectEvents IHmiObjectEventsFromIHmiObject(IHmiObject ifHmiObject)
		{
			IHmiObjectEvents ifHmiObjectEvents = null;
			if(ifHmiObject != null)
			{
				ifHmiObjectEvents = ifHmiObject as IHmiObjectEvents;
				if (ifHmiObjectEvents == null)
				{
					// A proxy need not implement the events interface itself, so its base object
					// is asked next.
					ifHmiObjectEvents = ifHmiObject.BaseHmiObject as IHmiObjectEvents;
				}
			}
			return ifHmiObjectEvents;
		}
		#endregion IHmiObject-Related Helper Methods

		#region IHmiDeviceProxy-Related Helper Methods

		/// <summary>
		/// Finds an IHmiDeviceProxy implementation associated with the
		/// given object, typically using the IHmiObject.Device property,
		/// unless the source defines it's own device.
		/// </summary>
		/// <param name="sourceObject">
		/// An object which is HmiObject or a proxy.
		/// </param>
		public static IHmiDeviceProxy IHmiDeviceProxyFromObject(object sourceObject)
		{
			IHmiDeviceProxy ifHmiDeviceProxy = null;

			if(sourceObject != null)
			{
				//////////////////////////////////////////////////////////////////////
				// Try to cast directly
				ifHmiDeviceProxy = sourceObject as IHmiDeviceProxy;

				if(ifHmiDeviceProxy == null)
				{
					////////////////////////////////////////////////////////////////////
					// Cast was not successfull -> try to get the proxy by finding the objects
					// HmiObject from the source.

					IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject);

					if(ifHmiObject != null)
					{
						// Only the object's Proxy is checked; a Device value on the object is not
						// used here.
						ifHmiDeviceProxy = ifHmiObject.Proxy as IHmiDeviceProxy;
					}
				}
			}
			return ifHmiDeviceProxy;
		}

		/// <summary>
		/// Return the deviceProxy for the HmiObject using the device from the HmiObject
		/// to find the DeviceTypeServie and use that service to get a DeviceProxy.
		/// </summary>
		/// <param name="hmiObject">The HmiObject to find a device proxy for</param>
		public static IHmiDeviceProxy IHmiDeviceProxyFromHMIObject(IHmiObject hmiObject)
		{
			IHmiDeviceProxy deviceProxy = null;
			if(hmiObject != null)
			{
				IDeviceType deviceType = hmiObject.Device as IDeviceType;
				IContext context = HmiObjectHelper.IContextFromObject(hmiObject);

				if(context != null && deviceType != null)
				{
					IDeviceTypeService deviceTypeService = context.GetService( typeof(IDeviceTypeService)) as IDeviceTypeService;
					if(deviceTypeService != null)
					{
						// Returns null if there is no context, no device type, no service, or the
						// proxy is not an IHmiDeviceProxy.
						deviceProxy = deviceTypeService.GetDeviceTypeProxy(deviceType.DeviceType) as IHmiDeviceProxy;
					}
				}
			}
			return deviceProxy;
		}
		#endregion IHmiDeviceProxy-Related Helper Methods

		#region IPropertyValid-Related Helper Methods

		/// <summary>
		/// Finds a IPropertyValid interface something typically a HmiObject or a HmiDevice
		/// (or their proxies).
		/// </summary>
		/// <param name="sourceObject">
		/// An object which have a Property validation.
		/// </param>
		public static IPropertyValid IPropertyValidFromObject(object sourceObject)
		{
			IPropertyValid ifPropertyValid = null;

			if (sourceObject == null)
			{
				throw new System.ArgumentNullException("sourceObject");
			}

			if(sourceObject is IHmiObject)
			{
				// For an IHmiObject the InstanceProxy wins over the object's own IPropertyValid.
				ifPropertyValid = ((IHmiObject)sourceObject).InstanceProxy as IPropertyValid;
			}
			if(ifPropertyValid == null)
			{
				ifPropertyValid = sourceObject as IPropertyValid;
			}
			if (ifPropertyValid == null)
			{
				ifPropertyValid = (sourceObject as IServiceProvider)?.GetService(typeof(IPropertyValid)) as IPropertyValid;
			}
			if (ifPropertyValid == null)
			{
				IHmiObject ifHmiObject = IHmiObjectFromObject(sourceObject);
				if(ifHmiObject != null)
				{
					ifPropertyValid = ifHmiObject.InstanceProxy as IPropertyValid;
					if(ifPropertyValid == null)
					{
						ifPropertyValid = ifHmiObject as IPropertyValid;
					}
				}
      }
			return ifPropertyValid;
		}

		#endregion IPropertyValid-Related Helper Methods

		#region PropertyAdapter-Related Helper Methods

		/// <summary>
		/// Returns the PropertyContainer of an object
		/// </summary>
		/// <param name="o">Any object</param>
		/// <exception cref="ArgumentNullException">Object is null</exception>
		public static IPropertyContainer PropertyContainerFromObject(object o)
		{
			//////////////////////////////////////////////////////////////////////
			// Check arguments
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}

			//////////////////////////////////////////////////////////////////////
			// Try to cast directly
			IPropertyContainer ifPropertyContainer = o as IPropertyContainer;
			// Order: direct cast, the HmiObject itself, then the service of the HmiObject, or of o
			// when there is no HmiObject. May return null.
			if (null != ifPropertyContainer)
			{
				return ifPropertyContainer;
			}

			//////////////////////////////////////////////////////////////////////
			// Find HmiObject
			IHmiObject hmiObject = HmiObjectHelper.IHmiObjectFromObject(o);

			//////////////////////////////////////////////////////////////////////
			// Item (Instance proxy) has no HmiObject fall back to ask for
			// service container
			if ( null == hmiObject )
			{
				return GetPropertyContainerFromServiceProvider(o as IServiceProvider);
			}


			//////////////////////////////////////////////////////////////////////
			// Try cast to PropertyContainer interface. This is the same as the
			// test for instanceProxy
			ifPropertyContainer = hmiObject as IPropertyContainer;
			if(null != ifPropertyContainer)
			{
				return ifPropertyContainer;
			}
			

			//////////////////////////////////////////////////////////////////////
			// Try to query the property container from the hmiObject
			// Remark: FYI: Item (Instance proxy) => the object PropertyContainer.get property
			// returns the container of its base object 
			return GetPropertyContainerFromServiceProvider(hmiObject as IServiceProvider);
		}

		private static IPropertyContainer GetPropertyContainerFromServiceProvider( IServiceProvider serviceProvider )
		{
			if ( null == serviceProvider )
			{
				return null;
			}

			return serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
		}

		/// <summary>
		/// Finds a PropertyAdapter from a given item where it is supported
		/// </summary>
		/// <param name="o">The given item, HmiObject, Instance Proxy or similar</param>
		public static IPropertyAdapter PropertyAdapterFromObject( object o, string propertyName )
		{
			//////////////////////////////////////////////////////////////////////
			// Check arguments
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}
			if (propertyName == null)
			{
				throw new System.ArgumentNullException("propertyName");
			}

			////////////////////////////////////////////////////////////////////
			// Query the container from the object
			IPropertyContainer container = HmiObjectHelper.PropertyContainerFromObject(o);
			if ( null == container )
			{
				// A missing container is an error here, unlike PropertyContainerFromObject, which
				// returns null.
				throw new System.InvalidOperationException("No PropertyContainer available for '" + o.GetType().FullName + "'.");
			}
			// What the indexer returns for an unknown name depends on the container.
			return container[propertyName];
		}
		#endregion

		#region Disposed-related Helper Methods
		/// <summary>
		/// Determines wether a given an object is one which implements IsDisposed but misses the disposed
		/// flag(bug)
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static bool IsDisposedComponent(object o) 
		{
			// IIsDisposed is checked before Control, so a control that implements both reports
			// through IIsDisposed.
			if(o is IIsDisposed)
			{
				return ((IIsDisposed)o).IsDisposed;
			}
			else if(o is Control)
			{
				return ((Control)o).IsDisposed;
			}
			else
			{
				return false;
			}
		}

		public static bool IsDeletedHMIObject( object sourceObject )
		{
			// The deleted state is read from the base object.
			IHmiObjectState ifObjectState = HmiObjectHelper.IHmiObjectFromObject(sourceObject, true) as IHmiObjectState;

			if (ifObjectState != null)
			{
				return ifObjectState.IsDeleted;
			}
			return false;
		}

		public static System.TimeSpan GetHMIObjectAge(IHmiObject ifHMIObject)
		{
			if(ifHMIObject != null)
			{
				// CreationTime is taken to be UTC; a local time would move the age by the UTC
				// offset.
				return System.DateTime.UtcNow.Subtract(ifHMIObject.CreationTime) ;
			}
			else
			{
				// TimeSpan.MinValue marks the case with no object and is never a real age.
				return System.TimeSpan.MinValue;
			}
		}

		public static System.TimeSpan GetHMIObjectAgeFromObject(object sourceObject)
		{
			return GetHMIObjectAge(HmiObjectHelper.IHmiObjectFromObject(sourceObject, true));
		}

		/// <summary>
		/// Get the name of the object
		/// </summary>
		/// <param name="objectToQuery"></param>
		/// <returns>a string representing tthe object; null if no name exists</returns>
		public static string GetDisplayNameFromObject(object objectToQuery)
		{
			string name = null;
			if (objectToQuery != null)
			{
				IHmiObject ifHmiObject = HmiObjectHelper.IHmiObjectFromObject(objectToQuery);
				if (ifHmiObject != null)
				{
					name = ifHmiObject.DisplayNameLocalized;
					// The localized display name is preferred; Name is used only when it is null,
					// so an empty string is returned as it is.
					if (name == null)
					{
						name = ifHmiObject.Name;
					}
				}
				else
				{
					// No HmiObject found
					// try to search for the attribute Name
					PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(objectToQuery);

					// Objects without an HmiObject are named through a reflected "Name" property,
					// if one exists.
					PropertyDescriptor pdname = (pdc != null)? pdc["Name"] : null;
					if (pdname != null)
					{
						object value = pdname.GetValue(objectToQuery);
						if (value != null)
						{
							name = value.ToString();
						}
					}
				}
			}
			return name;
		}
		#endregion Disposed-related Helper Methods

		#region Enum Helpers
		/// <summary>
		/// Finds values of an enum property
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="targetObject"></param>
		/// <param name="showInvalidEnumValues">Show the valid and invalid enum values</param>
		/// <returns></returns>
		public static Array GetEnumValues(string propertyName, object targetObject, bool showInvalidEnumValues)
		{
			Array array = null;
			PropertyDescriptor propertyDescriptor = PropertyDescriptorFromObject(propertyName, targetObject);
			if (propertyDescriptor != null)
			{
				// A RangeAttribute takes precedence over the values of the enum type.
				RangeAttribute rangeAttribute = propertyDescriptor.Attributes[typeof( RangeAttribute )] as RangeAttribute;
				if (rangeAttribute != null)
				{
					array = rangeAttribute.GetValidObjects();
				}
				else if (propertyDescriptor.PropertyType.IsEnum)
				{
					array = Enum.GetValues(propertyDescriptor.PropertyType);
				}
			}

			// Filtering needs an IPropertyValid; if none is found, all values are returned. A null
			// targetObject makes IPropertyValidFromObject throw.
			if(array != null && !showInvalidEnumValues)
			{
				IPropertyValid ifPropertyValid = IPropertyValidFromObject(targetObject);
				if(ifPropertyValid != null)
				{
					List<object> newEnumItems = new List<object>();
					for(int i = 0; i < array.Length; i++)
					{
						object enumItem = array.GetValue(i); 
						if(ifPropertyValid.IsValid(propertyName, enumItem))
						{
							newEnumItems.Add(enumItem);
						}
					}
					// The filtered result is an object[], not an array of the enum type.
					return newEnumItems.ToArray();
				}
			}
			return array;
		}

		/// <summary>
		/// <code>True</code> if the enumeration for the properties enum values should be displayed sorted,
		/// <code>false</code> if the original order should be used.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="targetObject"></param>
		/// <returns></returns>
		public static bool DisplayEnumSorted(string propertyName, object targetObject)
		{
			bool sorted = true;
			PropertyDescriptor propertyDescriptor = PropertyDescriptorFromObject(propertyName, targetObject);
			if (propertyDescriptor != null)
			{
				EditorAttribute editorAttribute = propertyDescriptor.Attributes[typeof ( EditorAttribute )] as EditorAttribute;
				// The test matches the editor's assembly-qualified type name by prefix, so the
				// comma keeps longer type names from matching.
				if ( editorAttribute != null 
					&& editorAttribute.EditorTypeName.StartsWith("Siemens.Simatic.Hmi.Utah.GraphX.UIEnumEditor,"))
				{
					sorted = false;
				}
				else if (propertyDescriptor.Attributes[typeof(UnsortedEnumDisplay)] is UnsortedEnumDisplay)
				{
					sorted = false;
				}
			}
			return sorted;
		}

		/// <summary>
		/// <code>True</code> if a the enumeration for the properties enum values of a specific
		/// property should be displayed as intellisense in the corresponding property cell.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="targetObject"></param>
		/// <returns></returns>
		public static bool DisplayIntellisenseForEnums(string propertyName, object targetObject)
		{
			bool intellisense = false;
			PropertyDescriptor propertyDescriptor = PropertyDescriptorFromObject(propertyName, targetObject);
			if (propertyDescriptor != null)
			{
				if (propertyDescriptor.Attributes[typeof(IntellisenseEnumDisplay)] is IntellisenseEnumDisplay)
				{
					intellisense = true;
				}
			}
			return intellisense;
		}

		private static PropertyDescriptor PropertyDescriptorFromObject(string propertyName, object targetObject)
		{
			PropertyDescriptor propertyDescriptor = null;
			IPropertyAccess propertyAccess = targetObject as IPropertyAccess;
			if (propertyAccess != null)
			{
				propertyDescriptor = propertyAccess.GetPropertyDescriptor(propertyName);
			}
			if (propertyDescriptor == null)
			{
				// TypeDescriptor is used when IPropertyAccess is missing or has no descriptor for
				// the name.
				propertyDescriptor = TypeDescriptor.GetProperties(targetObject)[propertyName];
			}
			return propertyDescriptor;
		}
		#endregion Enum Helpers
	}
}
