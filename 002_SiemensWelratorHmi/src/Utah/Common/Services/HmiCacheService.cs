using System;
using System.Collections.Generic;
using System.Runtime.Versioning;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Automation.CommonServices.ApplicationResourceLimits;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Implements the hmi cache service.
	/// </summary>
	public class HmiCacheService : ILoadable, IHmiCacheService
	{
		/// <summary>
		/// The context the service is attached to.
		/// </summary>
		private IContext m_Context;

		#region Methods
		/// <summary>
		/// Implements the ILoadable interface.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public bool Attach(IContext context)
		{
			if(context == null)
				throw new System.ArgumentNullException("context");

			m_Context = context;
            // The memory alert subscription is tied to Attach. PreDetach with canCloseQuery false
            // removes it again.
            AttachToVirtualMemoryLimitAlert();
            return true;
		}

        /// <summary>
        /// Implements the ILoadable interface.
        /// </summary>
        public void PostAttach()
        {}

		/// <summary>
		/// Implements the ILoadable interface.
		/// </summary>
		/// <param name="canCloseQuery">if set to <c>true</c> can close.</param>
		/// <returns></returns>
		public PreDetachResult PreDetach(bool canCloseQuery)
		{
			if(!canCloseQuery)
			{
				// A query alone, with canCloseQuery true, keeps the service working. Only a real
				// close unsubscribes and drops the context.
				DetachFromVirtualMemoryLimitAlert();
				// The context is cleared after unsubscribing because the unsubscribe loads the DLC
				// through it.
				m_Context = null;
			}

			return PreDetachResult.CanClose;
        }

		/// <summary>
		/// Implements the ILoadable interface.
		/// </summary>
		public void Detach()
		{
			// give back as much memory as possible
			m_CachedObjects = null;
		}

		/// <summary>
		/// Gets the context.
		/// </summary>
		/// <value>The context.</value>
		public IContext Context
		{
			get{ return m_Context; }
        }

		/// <summary>
		/// Adds a cached object.
		/// </summary>
		/// <param name="key">specified the key of the object to add.</param>
		/// <param name="value">Specified the value to add.</param>
		public void Add(string key, object value)
		{
			// Calls without a type are stored under the CachedObject type and a shared placeholder
			// DeviceId, so they do not collide with per-type entries.
			Add(m_DummyKeyType, key, value);
        }

		/// <summary>
		/// Adds a cached object.
		/// </summary>
		/// <param name="subType">Specified the type that has added the cached object. </param>
		/// <param name="key">Specifies the key of the object to add.</param>
		/// <param name="value">Specifies the value to add.</param>
		public void Add(Type subType, string key, object value)
		{
			// Note: Missunderstanding DeviceId here
			// If no concrete DeviceId is provided we can infer from target and
			// it will it will represent a static cache for this object type.
			Add(subType, s_DummyKeyDeviceId, key, value);
		}

		/// <summary>
		/// Adds a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has added the cached object.</param>
		/// <param name="deviceId">Specifies the device identification.</param>
		/// <param name="key">Specifies the key of the object to add.</param>
		/// <param name="value">Specifies the value to add.</param>
		public void Add(Type subType, DeviceId deviceId, string key, object value)
		{
			if (null == subType)
			{
				throw new ArgumentNullException("subType");
			}

			if(deviceId == null)
				throw new ArgumentNullException("deviceId");

			// A null or empty key throws ArgumentNullException in both cases.
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentNullException("key");
			}

			// break lazy if the cache service is already detached.
			if (IsDetached())
			{
				// After Detach, adds are dropped silently instead of throwing.
				return;
			}
			
			// Get cache for the sub type
			Dictionary<DeviceId, Dictionary<string, object>> subCache;
			// The nested dictionaries are created on demand, first for each type and then for each
			// device.
			if (!m_CachedObjects.TryGetValue(subType, out subCache))
			{
				subCache = new Dictionary<DeviceId, Dictionary<string, object>>();
				m_CachedObjects.Add(subType, subCache);
			}
			
			// Get cache for the device id
			Dictionary<string, object> cachedObject;
			if (!subCache.TryGetValue(deviceId, out cachedObject))
			{				
				cachedObject = new Dictionary<string, object>();
				subCache.Add(deviceId, cachedObject);
			}

			// Add the element. It must not exist!
			cachedObject.Add(key, value);
		}

		/// <summary>
		/// Removes a cached object.
		/// </summary>
		/// <param name="key">specifies the key of the object to remove.</param>
		/// <returns>Returns true if the cached object for this key have removed successfully.</returns>
		public bool Remove(string key)
		{
			return Remove(m_DummyKeyType, key);
        }

		/// <summary>
		/// Removes a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="key">Specifies the key of the object to remove.</param>
		/// <returns>Returns true if the cached object for this key have removed successfully.</returns>
        public bool Remove(Type subType, string key)
		{
			// Note: Missunderstanding DeviceId here
			// If no concrete DeviceId is provided we can infer from target and
			// it will it will represent a static cache for this object type.
			return Remove(subType, s_DummyKeyDeviceId, key);
		}

		/// <summary>
		/// Removes a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="deviceId">Specifies the device identification.</param>
		/// <param name="key">Specifies the key of the object to remove.</param>
		/// <returns>Returns true if the cached object for this key have removed successfully.</returns>
		public bool Remove(Type subType, DeviceId deviceId, string key)
		{
			if (subType == null)
				throw new ArgumentNullException("subType");

			if(deviceId == null)
				throw new ArgumentNullException("deviceId");

			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentNullException("key");
			}

			// break if the cache service is already detached.
			if(IsDetached())
			{
				return false;
			}
			
			// Get cache for the sub type
			Dictionary<DeviceId, Dictionary<string, object>> subCache;
			if (!m_CachedObjects.TryGetValue(subType, out subCache))
			{
				return false;
			}

			// Get cache for the device id
			Dictionary<string, object> cachedObject;
			if (!subCache.TryGetValue(deviceId, out cachedObject))
			{
				return false;
			}

			// The ContainsKey check is redundant, because Remove already returns false for a
			// missing key. Emptied sub-dictionaries are left in place.
			return cachedObject.ContainsKey(key) && cachedObject.Remove(key);
		}

		/// <summary>
		/// Clears all cached objects.
		/// </summary>
		public void Clear()
		{
			// Clear keeps the dictionary instance, so the service still accepts adds afterwards.
			// Detach sets it to null instead, which stops all later use.
			if(m_CachedObjects != null)
				m_CachedObjects.Clear();
		}

		/// <summary>
		/// Gets a cached object.
		/// </summary>
		/// <param name="key">Specifies the key of the object to get.</param>
		/// <returns>The cached object for the specified key. If no cache object was found then null will returned.</returns>
		public object GetCachedObject(string key)
		{
			return GetCachedObject(m_DummyKeyType, key);
		}

		/// <summary>
		/// Gets a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="key">Specifies the key of the object to get.</param>
		/// <returns>The cached object for the specified key. If no cache object was found then null will returned.</returns>
		public object GetCachedObject(Type subType, string key)
		{
			return GetCachedObject(subType, s_DummyKeyDeviceId, key);
		}

		/// <summary>
		/// Gets a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="deviceId">Specifies the device identification.</param>
		/// <param name="key">Specifies the key of the cached object to get.</param>
		/// <returns>The cached object for the specified key. If no cache object was found then null will returned.</returns>
		public object GetCachedObject(Type subType, DeviceId deviceId, string key)
		{
			object cachedObject;
			// The result flag is ignored, so a stored null and a missing entry both return null.
			TryGetCachedObject(subType, deviceId, key, out cachedObject);
			return cachedObject;
		}


		/// <summary>
		/// Try to get a cached object.
		/// </summary>
		/// <param name="key">Specifies the key of the object to get.</param>
		/// <param name="value">When this method returns, contains the cached object if this method
		/// has returned true, otherwise contains null.</param>
		/// <returns>True if the service provider has cached an object for the specified key.
		/// If the method was returned false and contains no cached object value will be null.</returns>
		public bool TryGetCachedObject(string key, out object value)
		{
			return TryGetCachedObject(m_DummyKeyType, key, out value);
		}

		/// <summary>
		/// Try to get a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="key">Specifies the key to the object to get.</param>
		/// <param name="value">When this method returns, contains the cached object if this method
		/// has returned true, otherwise contains null.</param>
		/// <returns>True if the service provider has cached an object for the specified key.
		/// If the method was returned false and contains no cached object value will be null.</returns>
		public bool TryGetCachedObject(Type subType, string key, out object value)
		{
			return TryGetCachedObject(subType, s_DummyKeyDeviceId, key, out value);
		}

		/// <summary>
		/// Gets a cached object.
		/// </summary>
		/// <param name="subType">Specifies the type that has created the cached object.</param>
		/// <param name="deviceId">Specifies the device identification.</param>
		/// <param name="key">Specifies the key of the cached object to get.</param>
		/// <returns>True if the cached object for the specified key and device identifier was found.
		/// If the method was return false and contains no cached object, value will be null.</returns>
		public bool TryGetCachedObject(Type subType, DeviceId deviceId , string key, out object value)
		{
			if (subType == null)
			{
				throw new ArgumentNullException("subType");
			}

			if (deviceId == null)
			{
				throw new ArgumentNullException("deviceId");
			}

			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentNullException("key");
			}

			// Arguments are checked first, so invalid input throws even after Detach.
			value = null;

			// break if the cache service is already detached
			if(IsDetached())
			{
				return false;
			}
			
			// Get cache for the sub type
			Dictionary<DeviceId, Dictionary<string, object>> subCache;
			if (!m_CachedObjects.TryGetValue(subType, out subCache))
			{
				return false;
			}

			// Get cache for the device id
			Dictionary<string, object> cachedObject;
			if (!subCache.TryGetValue(deviceId, out cachedObject))
			{
				return false;
			}

			return cachedObject.TryGetValue(key, out value);
		}
		#endregion Methods

        /// <summary>
        /// Dummy key DeviceId for static cache
        /// Warning: possibly here exists a bad style of using an not-initialized device for a static cache object.
        /// </summary>
        private readonly DeviceId s_DummyKeyDeviceId = new DeviceId(typeof(CachedObject), typeof(CachedObject));

        /// <summary>
        /// Dummy key Type for static cache
        /// </summary>
        private Type m_DummyKeyType = typeof(CachedObject);

		/// <summary>
		/// The cached objects of all sub cache managers:
		/// Dictionary&lt;Type sub cache, Dictionary&lt;DeviceId, Dictionary&lt;string, object&gt;&gt;&gt;
		/// </summary>
		private Dictionary<Type, Dictionary<DeviceId, Dictionary<string, object>>> m_CachedObjects = 
			new Dictionary<Type, Dictionary<DeviceId, Dictionary<string, object>>>();

        private void AttachToVirtualMemoryLimitAlert()
        {
            // If the resource-limit DLC cannot be loaded, the cache is simply never cleared when
            // memory runs low.
            IApplicationResourceLimits applicationResourceLimits = m_Context.LoadDlc("IApplicationResourceLimits") as IApplicationResourceLimits;
            if (null != applicationResourceLimits)
            {
                applicationResourceLimits.VirtualMemoryLimitAlert += new VirtualMemoryLimitEventHandler(HandleVirtualMemoryLimitAlert);
            }
        }

        private void DetachFromVirtualMemoryLimitAlert()
        {
            IApplicationResourceLimits applicationResourceLimits = m_Context.LoadDlc("IApplicationResourceLimits") as IApplicationResourceLimits;
            if (null != applicationResourceLimits)
            {
                // Removing works with a new delegate instance, because delegates with the same
                // target and method compare equal.
                applicationResourceLimits.VirtualMemoryLimitAlert -= new VirtualMemoryLimitEventHandler(HandleVirtualMemoryLimitAlert);
            }

        }

		/// <summary>
		/// Gets called when the virtual memory limit is reached.
		/// </summary>
		private void HandleVirtualMemoryLimitAlert(object sender, VirtualMemoryLimitEventArgs e)
		{
			// Currently we cannot handle deeper conditions therefore we clear all cached objects.
			if (m_CachedObjects != null)
				m_CachedObjects.Clear();
        }

        // A cache is detached also when it has never been attached
        private bool IsDetached()
        {
            // Detach sets the dictionary to null, which is the only detached state. Clearing it
            // through Clear or a memory alert keeps the service attached.
            return m_CachedObjects == null;
        }
	}
}
