using System.Collections.Generic;
using System.Reflection;

using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System;
using System.ComponentModel;
using Siemens.Welrator.Hmi.Utah.Device.Dlc.Common;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// A cached object for a existing target proxy
	/// </summary>
	class CachedObject
	{
		/// <summary>
		/// The cached static property values.
		/// </summary>
		private Dictionary<string, object> m_StaticPropertyValues;

		/// <summary>
		/// The cached default values.
		/// </summary>
		private Dictionary<string, object> m_DefaultValues;

		/// <summary>
		/// The cached default values including properties without any attributes.
		/// </summary>
		private Dictionary<string, object> m_DefaultValuesEx;

		/// <summary>
		/// The static device proxy.
		/// </summary>
		private IHmiObject m_StaticProxy;

		/// <summary>
		/// The hmi type assotiated with the target device type.
		/// </summary>
		private readonly Type m_HmiType;

		/// <summary>
		/// The device identification.
		/// </summary>
		private readonly DeviceId s_DeviceId;

		/// <summary>
		/// The lazily resolved device proxy type.
		/// </summary>
		private Type m_DeviceProxyType;

		/// <summary>
		/// The context.
		/// </summary>
		private readonly IContext m_Context;

		/// <summary>
		/// Gets the static proxy
		/// </summary>
		public IHmiObject StaticProxy
		{
			get 
			{
				// The proxy is created on first access, and failures surface here instead of in
				// the constructor.
				if (m_StaticProxy == null)
				{
					ReadStaticProxy();
				}

				return m_StaticProxy;
			}
		}

        /// <summary>
        /// Gets default values for target device if DefaultValueAttribute is defined on target device proxy.
        /// </summary>
        public IDictionary<string, object> DefaultValues
        {
            get
            {
                if (m_DefaultValues == null)
                {
                    ReadDefaultValues();
                }

                return m_DefaultValues;
            }
        }

		/// <summary>
		/// Gets default values for target device including properties without DefaultValueAttribute.
		/// </summary>
		public IDictionary<string, object> DefaultValuesEx
		{
			get
			{
				if (m_DefaultValuesEx == null)
				{
					ReadDefaultValuesEx();
				}

				return m_DefaultValuesEx;
			}
		}

		/// <summary>
		/// Gets the device proxy type, resolved lazily on demand.
		/// </summary>
		private Type DeviceProxyType
		{
			get
			{
				if (null == m_DeviceProxyType)
				{
					// The resolved type is cached only when it is not null, so a lookup that
					// returns null is repeated on every access.
					m_DeviceProxyType = m_Context.DeviceProxyService.GetDeviceProxyType(m_HmiType, s_DeviceId.RuntimeType);
				}

				return m_DeviceProxyType;
			}
		}
		

		/// <summary>
		/// Initializes the cached object.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="hmiType">Specifies the hmi type assotiated with the target device type.</param>
		/// <param name="deviceId">Specified the device identification.</param>
		public CachedObject(IContext context, Type hmiType, DeviceId deviceId)
		{
			if(context == null)
				throw new System.ArgumentNullException("context");

			if (null == hmiType)
				throw new System.ArgumentNullException("hmiType");

			if(deviceId == null)
				throw new System.ArgumentNullException("deviceId");

			m_Context = context;
			m_HmiType = hmiType;
			s_DeviceId = deviceId;
		}

		/// <summary>
		/// Gets the specified device default value.
		/// </summary>
		/// <typeparam name="T">The type of the value to get.</typeparam>
		/// <param name="propertyName">The name of the value to get.</param>
		/// <param name="value">Contains the cached value when this method returns true; otherwise the default value of the type T.</param>
		/// <returns>True if the property value has read sucessfull.</returns>
		public bool GetDeviceDefaultValue<T>(string propertyName, out T value)
		{
			// The out value is set before any early return, so callers always get default(T) on
			// failure.
			value = default(T);
			if (string.IsNullOrEmpty(propertyName))
			{
				return false;
			}

			if (DefaultValues == null)
			{
				return false;
			}
			object tmpValue;
			if (DefaultValues.TryGetValue(propertyName, out tmpValue))
			{
				// This direct cast throws InvalidCastException when T does not match the stored
				// type. For value types it must be the exact boxed type, so for example int cannot
				// be read as long.
				value = (T)tmpValue;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the specified static property value.
		/// </summary>
		/// <typeparam name="T">The property type.</typeparam>
		/// <param name="propertyName">The name of the value.</param>
		/// <param name="value">Contains the cached value when the method was successfull.</param>
		/// <returns>Return true if the value could read. Otherwise the T is default(T).</returns>
		public bool GetStaticPropertyValue<T>(string propertyName, out T value)
		{
			value = default(T);
			if (string.IsNullOrEmpty(propertyName))
				return false;

			// lazy create
			if(m_StaticPropertyValues == null)
			{
				m_StaticPropertyValues = new Dictionary<string, object>();
			}

			object cachedValue;			
			// Only successful lookups are cached. A missing property is looked up again on every
			// call.
			if(m_StaticPropertyValues.TryGetValue(propertyName, out cachedValue))
			{
				// A cached value is cast to the T of the current call, which may differ from the T
				// used when it was stored.
				value = (T)cachedValue;
				return true;
			}

			// We must cache fast, not all target dependent values of all available target proprties are used therefore we 
			// delegate the default value check into the HmiObjectManager-class.
			bool found = false;
            Type proxyType = DeviceProxyType;
            if (null != proxyType)
            {
                found = HmiObjectManager.GetStaticPropertyValueFromProxy<T>(proxyType, propertyName, false, out value);
            }
			
			if (found)
			{
				// Add is safe here because the TryGetValue above just showed the key is missing.
				m_StaticPropertyValues.Add(propertyName, value);
			}

			return found;
		}

		/// <summary>
		/// Reads the static proxy from the device proxy.
		/// </summary>
		private void ReadStaticProxy()
		{
			IDeviceProxyService proxyService = m_Context.DeviceProxyService;
			if (proxyService == null)
			{
				throw new System.InvalidOperationException("DeviceProxyService is not available.");
			}

			m_StaticProxy = proxyService.CreateHmiDeviceProxy(m_HmiType, s_DeviceId.RuntimeType);
			// A static proxy is switched to static instance mode and then reset before anyone can
			// use it.
			if (m_StaticProxy is IStaticHmiDeviceProxy)
			{
				((IStaticHmiDeviceProxy)m_StaticProxy).InstanceType = DeviceProxyInstanceType.Static;
				((IStaticHmiDeviceProxy)m_StaticProxy).ResetObjectOfStaticProxy();
			}
		}
		

		/// <summary>
		/// Loads the default values from the device proxy.
		/// </summary>
		private void ReadDefaultValues()
		{
			// The dictionary is assigned before the early returns, so a missing proxy type gives
			// an empty dictionary that is cached and never reloaded.
			m_DefaultValues = new Dictionary<string, object>();

            if (null == DeviceProxyType)
            {
                return;
            }

            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(DeviceProxyType);
            if (null == descriptors)
            {
                return;
            }

            for (int i = 0; i < descriptors.Count; i++)
            {
                PropertyDescriptor descriptor = descriptors[i];                
                DefaultValueAttribute defaultValueAttribute = descriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                if (null != defaultValueAttribute)
                {
                    // Check if there is a dependent device type property like Dependent_Width and check if the dependent
                    // value is available for the device proxy.
                    object referencedValue;
                    bool? availableForTargetSystem = TryGetReferencedValue(descriptor, out referencedValue);
                    // Null means there is no device-type reference, so the attribute value is
                    // used. False means the referenced property does not exist, so the entry is
                    // skipped.
                    if (availableForTargetSystem != false)
                    {
						object defaultValue = !availableForTargetSystem.HasValue ? defaultValueAttribute.Value : referencedValue;
                            defaultValue = NormalizeValue(defaultValue);
                        // Sometimes there could be multiple definitions with the same name
                        m_DefaultValues[descriptor.Name] = defaultValue;
                    }                    
                }
            }
        }

		/// <summary>
		/// Loads the default values from the device proxy including properties without any attributes.
		/// </summary>
		private void ReadDefaultValuesEx()
		{
			m_DefaultValuesEx = new Dictionary<string, object>();

			if (null == DeviceProxyType)
			{
				return;
			}

			PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(DeviceProxyType);
			if (null == descriptors)
			{
				return;
			}

			for (int i = 0; i < descriptors.Count; ++i)
			{
				PropertyDescriptor descriptor = descriptors[i];

				object defaultValue = null;
				DefaultValueAttribute defaultValueAttribute = descriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
				if (null != defaultValueAttribute)
				{
					// Check if there is a dependent device type property like Dependent_Width and check if the dependent
					// value is available for the device proxy.
					object referencedValue;
					bool? availableForTargetSystem = TryGetReferencedValue(descriptor, out referencedValue);
					// A referenced property that does not exist leaves out the entry completely,
					// unlike a reference type without an attribute, which is stored as null.
					if (availableForTargetSystem.HasValue && availableForTargetSystem.Value == false)
					{
						continue;
					}

					defaultValue = !availableForTargetSystem.HasValue ? defaultValueAttribute.Value : referencedValue;
					defaultValue = NormalizeValue(defaultValue);
				}
				else if (descriptor.PropertyType.IsValueType)
				{
					// We have no config DefaultValueAttribute.
					// Perhaps a orientated proxy has not all proprties defined.
					// Set a default value depending on the type.
					defaultValue = Activator.CreateInstance(descriptor.PropertyType);
				}

				// The indexer is used instead of Add, so a repeated descriptor name replaces the
				// earlier entry.
				m_DefaultValuesEx[descriptor.Name] = defaultValue;
			}
		}

        /// <summary>
        /// Convert object to reference type 
        /// </summary>
        /// <param name="value">Value to process</param>
        /// <returns></returns>
        private object NormalizeValue(object value)
        {
            if (value is System.Drawing.Color)
            {
                // Rebuilding the color from its ARGB value drops any named or known-color
                // identity, so equal colors compare equal. For example, Color.Red becomes an
                // unnamed color with ARGB FFFF0000.
                return System.Drawing.Color.FromArgb(((System.Drawing.Color)value).ToArgb());
            }

            return value;
        }
        
        /// <summary>
        /// Try get value from DeviceT referenced by parameter <paramref name="property"/>
        /// </summary>
        /// <param name="property">Device proxy property with <see cref="DeviceTReferenceAttribute"/> defined.</param>
        /// <param name="referencedValue">The value of referenced property</param>
        /// <returns>A nullable boolean:<para></para>
        /// null : No reference value found.<para></para>
        /// true: Get reference value success.<para></para>
        /// false: Reference value not exists.
        /// </returns>
        private bool? TryGetReferencedValue(PropertyDescriptor property, out object referencedValue)
        {
            referencedValue = null;
            DeviceTReferenceAttribute deviceTRefAttribute = property.Attributes[typeof(DeviceTReferenceAttribute)] as DeviceTReferenceAttribute;
            if (null == deviceTRefAttribute)
            {
                return null;
            }

            // The code does not check for a missing service or proxy here, so either one causes a
            // NullReferenceException below.
            IDeviceTypeService typeService = m_Context.GetService(typeof(IDeviceTypeService)) as IDeviceTypeService;
            Type device = s_DeviceId.DeviceType;
            IPropertyAccess deviceType = typeService.GetDeviceTypeProxy(device) as IPropertyAccess;
            PropertyResults getPropertyResult;
            referencedValue = deviceType.GetProperty(deviceTRefAttribute.ReferencedPropertyName, out getPropertyResult);
            switch (getPropertyResult)
            {
                case PropertyResults.Successfull:
                    return true;
                case PropertyResults.PropertyNotExist:
                    return false;
                // Any result other than success or not-exists is treated as an error instead of
                // being skipped.
                default:
                    throw new System.InvalidOperationException(string.Format(
                        "Can't get value from the DeviceT property '{0}' for device '{1}'.", deviceTRefAttribute.ReferencedPropertyName, device.Name));

            }
		}
	}
}
