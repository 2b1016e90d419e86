using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Global definitions for UTAH
	/// </summary>
	public struct HmiObjectConstants
	{
		/// <summary>
		/// string s_DeltaOnlineLoadFeedbackServiceUSER_DENIED_
		/// </summary>
		public const string s_DeltaOnlineLoadFeedbackServiceUSER_DENIED_ = "DeltaOnlineLoad.FeedbackService.USER_DENIED_";
		/// <summary>
		/// string InternalObjectName
		/// </summary>
		public const string InternalObjectName = "\0\0\0";
		/// <summary>
		/// string hmiObjectHandleFactoryId
		/// </summary>
		public const string hmiObjectHandleFactoryId = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectHandleFactory";
		/// <summary>
		/// string hmiObjectFactoryId
		/// </summary>
		public const string hmiObjectFactoryId = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory";
		/// <summary>
		/// string s_nameForInstanceSpecificObjectSeperator
		/// </summary>
		public const string s_nameForInstanceSpecificObjectSeperator = "_";

		/// <summary>
		/// Checks whether the given type can be reused.
		/// </summary>
		/// <param name="hmiType">HmiType</param>
		/// <returns>True if reusable</returns>
		public static bool IsReusableHmiType(System.Type hmiType)
		{
			// A null type is treated as reusable; otherwise NonReusableAttribute, also inherited,
			// marks it as not reusable.
			if (null != hmiType)
			{
				object[] atr = hmiType.GetCustomAttributes(typeof(NonReusableAttribute), true);
				return ((atr == null) || (atr.Length == 0));
			}
			return true;
		}

		/// <summary>
		/// This method returns a HmiObjectHandle from an IBrowsable for which an IHmiBaseObject is already present. Result is used for softlink scenarios.
		/// </summary>
		/// <param name="browsable"></param>
		/// <param name="device"></param>
		/// <returns></returns>
		private static HmiObjectHandle InternalGetSoftlinkHandle(Siemens.Automation.Basics.Browsing.IBrowsable browsable, IHmiObject device)
		{
			IContext context = null;

			// Without a device there is no context to reach the factory, so softlink handles need
			// a device.
			if (device == null)
			{
				return HmiObjectHandle.Empty;
			}
			context = device.Context;
			if (context != null)
			{
				HmiObjectHandleFactory factory = context.HmiObjectHandleFactory as HmiObjectHandleFactory;
				if (factory != null)
				{
					return (HmiObjectHandle)factory.CreateBusinessLogicObjectExt(browsable, device);
				}
			}
			return HmiObjectHandle.Empty;
		}

		/// <summary>
		/// This method returns a HmiObjectHandle from an ICoreObject. This Method must not be used for object created out of softlinks!
		/// To create a HmiObjectHandle from a softlink use <see cref="HmiObjectConstants.GetHandleFromCoreObject(Siemens.Automation.Basics.Browsing.IBrowsable)"/>
		/// </summary>
		/// <param name="blc"></param>
		/// <param name="device"></param>
		/// <returns></returns>
		private static HmiObjectHandle InternalGetHandleFromCoreObject(object blc, IHmiObject device)
		{
			// A browsable that is not an ICoreObject becomes null here, so the factory lookup
			// returns null and the result is Empty.
			IHmiBusinessLogicObjectFactory factory = GetBusinessLogicFactoryFromCoreObject(blc as ICoreObject, HmiObjectConstants.hmiObjectHandleFactoryId) as IHmiBusinessLogicObjectFactory;
			if (factory == null)
			{
				return HmiObjectHandle.Empty;
			}
			return (HmiObjectHandle)factory.CreateBusinessLogicObjectExt(blc as ICoreObject, device);
		}

		/// <summary>
		/// Checks for CoreObject is a Prototype
		/// </summary>
		/// <param name="coreObject"></param>
		/// <returns></returns>
		public static bool IsPrototype(ICoreObject coreObject)
		{
			bool result = false;

			if (coreObject != null)
			{
				ICoreAttributes coreAttributes = coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;
                if (coreAttributes != null)
				{
					ICoreObject environment = coreAttributes.Environment;
                    if (environment != null)
					{
                        // An object counts as a prototype only when its direct environment is of
                        // the PrototypeHolder type, compared by type info from the environment's
                        // own meta context.
                        Siemens.Automation.ObjectFrame.Meta.IObjectTypeInfo prototypeHolderTypeInfo = environment.Context.Meta.GetObjectType(PrototypeHolder.TypeId);
						result = (environment.GetObjectType() == prototypeHolderTypeInfo);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Tries to get a HmiObjectHandle from an object.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromObject(object o)
		{
			return GetHandleFromObject(o, false);
		}

		/// <summary>
		/// Tries to get a HmiObjectHandle from an object. Throws an exception if that fails.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="throwOnError"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromObject(object o, bool throwOnError)
		{
			return GetHandleFromObject(o, null, throwOnError);
		}

		/// <summary>
		/// Tries to get a HmiObjectHandle from an object with device relevant context parameters.
		/// Throws an exception if that fails.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="device"></param>
		/// <param name="throwOnError"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromObject(object o, IHmiObject device, bool throwOnError)
		{
            // The order of the type checks matters: an object that is both IHmiObject and
            // ICoreObject takes its own Handle rather than a factory-made one.
            HmiObjectHandle handle = HmiObjectHandle.Empty;
            if (o is HmiObjectHandle)
            {
                handle = ((HmiObjectHandle)o);
            }
            else if (o is IHmiObject)
            {
                handle = ((IHmiObject)o).Handle;
            }
            else if (o is ICoreObject)
            {
                handle = HmiObjectConstants.GetHandleFromCoreObject((ICoreObject)o, device);
            }
            else if (o == null)
            {
                handle = HmiObjectHandle.Empty;
            }
            else if (throwOnError)
            {
                System.Diagnostics.Debug.Fail("HmiObjectConstants.GetHandleFromObject(): Cannot convert '" + o.ToString() + "'");
                throw new System.NotSupportedException("Cannot convert '" + o.ToString() + "'.");
            }
            return handle;
		}

		/// <summary>
		/// Returns a HmiObjectHandle from an ICoreObject. This Method must not be used for object created out of softlinks!
		/// To create a HmiObjectHandle from a softlink use <see cref="HmiObjectConstants.GetHandleFromCoreObject(Siemens.Automation.Basics.Browsing.IBrowsable)"/>
		/// </summary>
		/// <param name="coreObject"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject)
		{
			return InternalGetHandleFromCoreObject(coreObject, null);
		}

		/// <summary>
		/// This method returns a HmiObjectHandle from an BrowsableHandle.
		/// To create a HmiObjectHandle from an ICoreObject use <see cref="HmiObjectConstants.GetHandleFromCoreObject(Siemens.Automation.ObjectFrame.ICoreObject)"/>
		/// </summary>
		/// <param name="browsable"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromCoreObject(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
		{
			return InternalGetHandleFromCoreObject(browsable, null);
		}

		/// <summary>
		/// Returns a HmiObjectHandle from an ICoreObject with device relevant context parameters.
		/// </summary>
		/// <param name="coreObject"></param>
		/// <param name="device"></param>
		/// <returns></returns>
		public static HmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject, IHmiObject device)
		{
			return InternalGetHandleFromCoreObject(coreObject, device);
		}

        internal static bool HasHmiBL(ICoreObject coreObject, string serviceId, bool loadedOnly)
        {
            bool result = false;
            // Objects without the connector are never reported as having loaded business logic.
            if (coreObject is Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicConnector)
            {
                // Fast way to check whether a certain BL is available
                result = ((Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicConnector)coreObject).HasBusinessLogic(serviceId);
            }

            // With loadedOnly false, an object is also accepted when its type derives from the HMI
            // base business logic, even if that logic is not loaded yet.
            if (!loadedOnly)
            {
                if (!result && coreObject != null)
                {
                    result = coreObject.IsTypeOf(HmiBaseBL.FullName);
                }
            }
            return result;
        }

        /// <summary>
        /// Provides helper function to get the business logic object from core object.
        /// </summary>
        /// <param name="coreObject">
        /// The object for which the business logic
        /// object need to be loaded.
        /// </param>
        /// <param name="serviceID">blc is used or blcHandle</param>
        /// <returns>Associated Business Logic for the core object.</returns>
        public static Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObjectFactory GetBusinessLogicFactoryFromCoreObject(ICoreObject coreObject, string serviceID)
        {
            if (coreObject == null)
            {
                return null;
            }
            // Objects that cannot give a working context are rejected with an exception rather
            // than null, unlike a null input.
            if (!(coreObject is Siemens.Automation.Basics.IWorkingContextProvider))
            {
                throw new InvalidOperationException("coreObject does not implement IWorkingContextProvider.");
            }

            Siemens.Automation.Basics.IWorkingContext wkContext = ((Siemens.Automation.Basics.IWorkingContextProvider)coreObject).WorkingContext;

            // Both HMI factory IDs resolve through the same context, so a cached context serves
            // the object factory and the handle factory alike.
            if ((serviceID == hmiObjectFactoryId) || (serviceID == hmiObjectHandleFactoryId))
            {
                IContext context;
                // A cache miss does not add the resolved context to s_ContextCache; only
                // AddContextToContextCache fills it, so misses repeat the factory load on every
                // call.
                if (!(s_ContextCache.TryGetValue(wkContext, out context)))
                {
                    IHmiObjectFactory managerFactory = wkContext.DlcManager.Load(hmiObjectFactoryId) as IHmiObjectFactory;
                    if (managerFactory == null)
                    {
                        throw new InvalidOperationException("No IHmiBusinessLogicObjectFactory available.");
                    }
                    context = managerFactory.ManagerContext;
                }
                if (serviceID == hmiObjectFactoryId)
                {
                    IHmiBusinessLogicObjectFactory result = context.HmiObjectFactory;
                    return result;
                }
                else
                {
                    return context.HmiObjectHandleFactory;
                }
            }

            IHmiBusinessLogicObjectFactory factory = wkContext.DlcManager.Load(serviceID) as IHmiBusinessLogicObjectFactory;
            if (factory == null)
            {
                throw new InvalidOperationException("No IHmiBusinessLogicObjectFactory available.");
            }
            return factory;
        }

        /// <summary>
        /// Used for Performance, should be set when context is activated and removed
        /// when context is deactivated.
        /// </summary>
        /// <param name="context">The context to be registered</param>
        internal static void AddContextToContextCache(IContext context)
        {
            if (context == null || context.PeWorkingContext == null)
                return;

            // A second context for the same working context is ignored, so the first registered
            // context stays cached until it is removed.
            if (!s_ContextCache.ContainsKey(context.PeWorkingContext))
                s_ContextCache.Add(context.PeWorkingContext, context);
        }

        /// <summary>
        /// Used for Performance, should be set when context is activated and removed
        /// when context is deactivated.
        /// </summary>
        /// <param name="context">The context to be removed</param>
        internal static void RemoveContextFromContextCache(IContext context)
        {
            if (context == null || context.PeWorkingContext == null)
                return;

            // Removal is keyed by working context, so removing any context with the same working
            // context drops whichever context was cached for it.
            if (s_ContextCache.ContainsKey(context.PeWorkingContext))
            {
                s_ContextCache.Remove(context.PeWorkingContext);
            }
        }

        /// <summary>
        /// SSOP: caches contexts for performance reasons
        /// </summary>
        private static readonly IDictionary<Siemens.Automation.Basics.IWorkingContext, IContext> s_ContextCache = new System.Collections.Generic.Dictionary<Siemens.Automation.Basics.IWorkingContext, IContext>();

        /// <summary>
        /// Provides helper function to get the IHmiObject object from core object.
        /// </summary>
        /// <param name="blc">The core object for which we need the IHmiObject object.</param>
        /// <param name="device">Current associated device</param>
        /// <param name="throwOnError">true: Throws an exception if the IHmiObject could not be loaded.</param>
        /// <returns></returns>
        private static IHmiObject InternalGetHmiBaseObjectFromCoreObject(object blc, IHmiObject device, bool throwOnError)
        {
            IHmiObject resultBlObject = null;
            // A null or non-core input makes the factory lookup return null, so the result stays
            // null without reaching throwOnError.
            IHmiObjectFactory factory = GetBusinessLogicFactoryFromCoreObject(blc as ICoreObject, HmiObjectConstants.hmiObjectFactoryId) as IHmiObjectFactory;
            if (factory != null)
            {
                // The factory is asked for the business object with the device, so the same core
                // object can give a different object per device.
                resultBlObject = (IHmiObject)((IHmiBusinessLogicObjectFactory)factory).CreateBusinessLogicObjectExt(blc as ICoreObject, device);
                if (resultBlObject == null)
                {
                    // Without throwOnError a failed creation returns null; callers must check the
                    // result.
                    if (throwOnError)
                    {
                        System.Diagnostics.Debug.Fail("HmiObjectConstants.InternalGetHmiBaseObjectFromCoreObject() failed on " + blc.ToString() + " coreObject");
                        throw new System.NotSupportedException("Cannot get HmiObject from '" + blc.ToString() + "'.");
                    }
                }
            }
            return resultBlObject;
        }

        /// <summary>
        /// Provides helper function to get the IHmiObject object from core object without a device.
        /// </summary>
        /// <param name="coreObject">The coreObject for which the IHmiObject needs to be found.</param>
        /// <returns>The corresponding IHmiObject.</returns>
        [Obsolete("Please use at least the overload with the device as second parameter.")]
        public static IHmiObject GetHmiBaseObjectFromCoreObject(ICoreObject coreObject)
        {
            return InternalGetHmiBaseObjectFromCoreObject(coreObject, null, false);
        }

        /// <summary>
        /// Provides helper function to get the IHmiObject object from core object.
        /// </summary>
        /// <param name="coreObject">The core object for which we need the IHmiObject object.</param>
        /// <param name="device">Current associated device</param>
        /// <returns></returns>
        public static IHmiObject GetHmiBaseObjectFromCoreObject(ICoreObject coreObject, IHmiObject device)
        {
            return InternalGetHmiBaseObjectFromCoreObject(coreObject, device, false);
        }

        /// <summary>
        /// Tries to find the BL from a coreobject and returns it as an IHmiBaseObject BL.
        /// </summary>
        /// <param name="o">The object to resolve.</param>
        /// <returns>The resolved IHmiBaseObject BL.</returns>
        public static IHmiObject GetHmiBaseObjectFromObject(object o)
        {
            return InternalGetHmiBaseObjectFromCoreObject(o, null, false);
        }

        /// <summary>
        /// Tries to find the BL from a coreobject and returns it as an IHmiBaseObject BL. Throws
        /// an exception if that fails.
        /// </summary>
        /// <param name="o">The object to resolve.</param>
        /// <param name="throwOnError">Indicates if anection should be thrown on error.</param>
        /// <returns>The resolved IHmiBaseObject BL.</returns>
        public static IHmiObject GetHmiBaseObjectFromObject(object o, bool throwOnError)
        {
            return GetHmiBaseObjectFromObject(o, null, throwOnError);
        }

        /// <summary>
        /// Tries to find the BL from a coreobject with device relevant cotext parameters and returns
        /// it as an IHmiBaseObject BL. Throws an exception if that fails.
        /// </summary>
        /// <param name="o">The object to resolve.</param>
        /// <param name="device">The device the object is realted to.</param>
        /// <param name="throwOnError">Indicates if anection should be thrown on error.</param>
        /// <returns>The resolved IHmiBaseObject BL.</returns>
        public static IHmiObject GetHmiBaseObjectFromObject(object o, IHmiObject device, bool throwOnError)
        {
            return InternalGetHmiBaseObjectFromCoreObject(o, device, throwOnError);
        }

        /// <summary>
        /// Gets an IHmiObject from a IBrowsable (preferable ICoreObject) value.
        /// </summary>
        /// <param name="browsable">The object to be resolved as object.</param>
        /// <returns>The resolved IHmiObject object.</returns>
        public static IHmiObject GetHmiBaseObjectFromBrowsable(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
        {
            if (browsable is IHmiObject)
            {
                return ((IHmiObject)browsable).BaseHmiObject;
            }
            return InternalGetHmiBaseObjectFromCoreObject(browsable, null, false);
        }

        /// <summary>
        /// Provides a helper function to get the associated core object for a browsable.
        /// </summary>
        /// <param name="browsable">The browsable for which we need the core object.</param>
        /// <returns>The associated coreObject.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObject GetCoreObjcetFromBrowsable(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
        {
            if (browsable is ICoreObject)
            {
                return (ICoreObject)browsable;
            }
            return GetCoreObjectFromObject(browsable, false);
        }

        /// <summary>
        /// Gets an IHmiObject from a object.
        /// ! Note: ! Use of this function is performance critical
        /// </summary>
        /// <param name="o">The generic object.</param>
        /// <returns>The resolved IHmiObject object.</returns>
        public static IHmiObject GetHmiObjectFromObject(object o)
        {
            return GetHmiObjectFromObject(o, false);
        }

        /// <summary>
        /// Tries to find the IHmiObject from a coreobject
        /// </summary>
        /// <param name="o">The object to resolve.</param>
        /// <param name="throwOnError">Indicates if anection should be thrown on error.</param>
        /// <returns>The resolved IHmiBaseObject BL.</returns>
        public static IHmiObject GetHmiObjectFromObject(object o, bool throwOnError)
        {
            return GetHmiObjectFromObject(o, null, throwOnError);
        }

        /// <summary>
        /// Tries to find the IHmiObject from a coreobject with device relevant cotext parameters
        /// </summary>
        /// <param name="o">The object to resolve.</param>
        /// <param name="device">The device the object is realted to.</param>
        /// <param name="throwOnError">Indicates if anection should be thrown on error.</param>
        /// <returns>The resolved IHmiBaseObject BL.</returns>
        public static IHmiObject GetHmiObjectFromObject(object o, IHmiObject device, bool throwOnError)
        {
            IHmiObject result = null;
            if (o is IHmiObject)
            {
                result = (IHmiObject)o;
            }
            else if (o is HmiObjectHandle)
            {
                result = ((HmiObjectHandle)o).GetHmiObject();
            }
            else if ((o is Siemens.Automation.ObjectFrame.ICoreObject) || (o is Siemens.Automation.Basics.Browsing.IBrowsable))
            {
                result = InternalGetHmiBaseObjectFromCoreObject(o, device, throwOnError);
            }
            // A null input, or a type that is none of the handled kinds, ends here with null even
            // when throwOnError is true, because only the internal lookup can throw.
            if (result == null)
                return result;

            // Callers get the instance proxy, not the object the factory returned; if the result
            // is not an IHmiObject proxy this yields null even though an object was found.
            return result.InstanceProxy as IHmiObject;
        }

        /// <summary>
        /// Gets an HmiObjectHandle for CoreTextAttribute.
        /// </summary>
        /// <param name="coreTextAttributeOwner">The AttributeOwner</param>
        /// <param name="device">Associated device if any</param>
        /// <returns>The concerned HmiObjectHandle</returns>
        public static HmiObjectHandle GetHandleFromCoreTextAttribute(Siemens.Automation.ObjectFrame.ICoreObject coreTextAttributeOwner, IHmiObject device)
        {
            HmiObjectHandle handle = HmiObjectHandle.Empty;
            if (coreTextAttributeOwner != null)
            {
                handle = HmiObjectConstants.GetHandleFromCoreObject(coreTextAttributeOwner, device);
            }
            return handle;
        }

        /// <summary>
        /// Gets an HmiObjectHandle for CoreText.
        /// </summary>
        /// <param name="coreText">The CoreText</param>
        /// <param name="device">Associated device if any</param>
        /// <returns>The concerned HmiObjectHandle</returns>
        public static HmiObjectHandle GetHandleFromCoreText(Siemens.Automation.ObjectFrame.ICoreText coreText, IHmiObject device)
        {
            HmiObjectHandle handle = HmiObjectHandle.Empty;
            if (coreText != null)
            {
                handle = HmiObjectConstants.GetHandleFromCoreObject(coreText as Siemens.Automation.ObjectFrame.ICoreObject, device);
            }
            return handle;
        }

        /// <summary>
        /// Gets an IHmiBaseObject for CoreText.
        /// </summary>
        /// <param name="coreText">The HMI CoreText</param>
        /// <param name="device">Associated device if any</param>
        /// <returns>The concerned IHmiBaseObject</returns>
        public static IHmiObject GetHmiBaseObjectFromCoreText(Siemens.Automation.ObjectFrame.ICoreText coreText, IHmiObject device)
        {
            IHmiObject blc = null;
            if (coreText != null)
            {
                blc = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(coreText as Siemens.Automation.ObjectFrame.ICoreObject, device);
            }
            return blc;
        }

        /// <summary>
        /// Gets an Instance Proxy IHmiObject for CoreObject.
        /// </summary>
        /// <param name="coreObject">The HMI CoreObject</param>
        /// <param name="device">Associated device if any</param>
        /// <returns>The concerned IHmiObject</returns>
        public static IHmiObject GetHmiObjectFromCoreObject(Siemens.Automation.ObjectFrame.ICoreObject coreObject, IHmiObject device)
        {
            IHmiObject hmiObject = InternalGetHmiBaseObjectFromCoreObject(coreObject, device, false);
            if (hmiObject == null)
                return hmiObject;

            // Returns the instance proxy of the resolved object; a proxy that is not an IHmiObject
            // yields null.
            return ((IHmiObject)hmiObject).InstanceProxy as IHmiObject;
        }

        /// <summary>
        /// Gets an Instance Proxy IHmiObject for CoreObject.
        /// </summary>
        /// <param name="coreObject">The HMI CoreObject</param>
        /// <returns>The concerned IHmiObject</returns>
        public static IHmiObject GetHmiObjectFromCoreObject(Siemens.Automation.ObjectFrame.ICoreObject coreObject)
        {
            IHmiObject hmiObject = InternalGetHmiBaseObjectFromCoreObject(coreObject, null, false);
            if (hmiObject == null)
                return hmiObject;

            return ((IHmiObject)hmiObject).InstanceProxy as IHmiObject;
        }

        /// <summary>
        /// Determines whether the given CoreObject is valid on current device.
        /// </summary>
        /// <param name="coreObject">CoreObject to check</param>
        /// <returns>True if coreObject is valid on current device</returns>
        public static bool IsCoreObjectValidOnCurrentDevice(Siemens.Automation.ObjectFrame.ICoreObject coreObject)
        {
            IHmiObject hmiObject = InternalGetHmiBaseObjectFromCoreObject(coreObject, null, false);
            // An object with no HMI business object counts as valid, so only resolved objects can
            // be rejected.
            if (hmiObject == null)
                return true;

            return hmiObject.IsValidOnCurrentDevice;
        }

        /// <summary>
        /// Tries to get a HmiObjectHandle from an object.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static HmiObjectHandle GetHmiObjectHandleFromObject(object o)
        {
            return GetHmiObjectHandleFromObject(o, null);
        }

        /// <summary>
        /// Tries to get a HmiObjectHandle from an object.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="device">The device the object is related to.</param>
        /// <returns></returns>
        public static HmiObjectHandle GetHmiObjectHandleFromObject(object o, IHmiObject device)
        {
            HmiObjectHandle handle = HmiObjectHandle.Empty;
            if (o != null)
            {
                if (o is IHmiObject)
                {
                    handle = ((IHmiObject)o).Handle;
                }
                else if (o is HmiObjectHandle)
                {
                    handle = ((HmiObjectHandle)o);
                }
                else if (o is ICoreObject)
                {
                    // Core objects go through the handle factory; only non-core browsables take
                    // the softlink path below.
                    handle = InternalGetHandleFromCoreObject(o, device);
                }
                else if (o is Siemens.Automation.Basics.Browsing.IBrowsable)
                {
                    handle = InternalGetSoftlinkHandle((Siemens.Automation.Basics.Browsing.IBrowsable)o, device);
                }
            }
            return handle;
        }

        /// <summary>
        /// Gets the real SystemFolder (= SystemFolder where the filesystem stores the objects) of the given Folder.
        /// </summary>
        /// <param name="folder">The folder to get the SystemFolder for</param>
        /// <param name="context">Parameter .IContext context cannot be null</param>
        /// <returns>The real Systemfolder containing the object</returns>
        public static IHmiObject GetRealSystemFolder(Siemens.Automation.Basics.Browsing.IBrowsable folder, IContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            IGenericBrowser gb = null;
            // Walks up the ProjectNavigator tree until it reaches a stored core object; the
            // browser is created only when the first parent step is needed.
            while (folder != null && !(folder is ICoreObject))
            {
                if (gb == null)
                {
                    gb = context.GetGenericBrowser();
                    gb.InitBrowser("ProjectNavigator");
                }
                folder = gb.GetParent(folder);
            }

            IHmiObject realSystemFolder = null;

            // A walk that runs out of parents before finding a core object returns null.
            if (folder != null)
                realSystemFolder = context.GetHmiObject<IHmiObject>(folder as Siemens.Automation.ObjectFrame.ICoreObject, null);

            return realSystemFolder;
        }

        /// <summary>
        /// Creates a new instance of the softlink navigator.
        /// </summary>
        /// <param name="context">Parameter IContext context cannot be null</param>
        /// <returns>The instance of the softlink navigator</returns>
        public static IGenericBrowser GetGenericBrowserFromContext(IContext context)
        {
            if (context == null)
            {
                System.Diagnostics.Debug.Fail("Parameter IContext context is null");
                throw new System.ArgumentNullException("context", "Parameter IContext context is null");
            }
            IGenericBrowser genericBrowser = context.GetGenericBrowser();
            genericBrowser.InitBrowser("ProjectNavigator");
            return genericBrowser as IGenericBrowser;
        }

        /// <summary>
        /// SetParentAndTarget from a ICoreObject.
        /// </summary>
        /// <param name="obj">The ICoreObject to set  Parent</param>
        /// <param name="parent">The new ICoreObject Parent</param>
        public static void SetParentAndTarget(ICoreObject obj, ICoreObject parent)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            ICoreAttributes coreAttributes = obj.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
            if (coreAttributes != null)
            {
                coreAttributes.Parent = parent;
            }
        }

        /// <summary>
        /// Implements casting from an object (compatbile with HmiObjectHandle) to the resolved ICoreObject.
        /// </summary>
        /// <param name="value">The Object we want the ICoreObject from.</param>
        /// <param name="throwOnError">true: Throws an exception if type is not conform to doing the casting</param>
        /// <returns>The extracted ICoreObject.</returns>
        public static ICoreObject GetCoreObjectFromObject(object value, bool throwOnError)
        {
            // Null throws even with throwOnError false; only an unsupported type falls back to
            // returning null.
            ICoreObject coreObject = null;
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            else if (value is IHmiObject)
            {
                coreObject = ((IHmiObject)value).CoreObject;
            }

            else if (value is HmiObjectHandle)
            {
                coreObject = ((HmiObjectHandle)value).CoreObject;
            }
            else if (value is ICoreObject)
            {
                coreObject = (ICoreObject)value;
            }
            else if (throwOnError)
            {
                throw new ArgumentException("Can only handle IHmiObject!");
            }
            return coreObject;
        }

        /// <summary>
        /// Retrieves a device from a given handle.
        /// </summary>
        /// <param name="refHandle">handle of an HmiBaseReference</param>
        public static IHmiObject GetHmiDeviceFromHandle(HmiObjectHandle refHandle)
        {
            if (refHandle == null)
                return null;
            return GetHmiDeviceFromTarget(refHandle.Target);
        }

        /// <summary>
        /// Retrieve HmiDevice object from target object.
        /// </summary>
        public static IHmiObject GetHmiDeviceFromCoreObject(ICoreObject coreObject)
        {
            return GetHmiDeviceFromTarget(GetTargetFromCoreObject(coreObject));
        }

        /// <summary>
        /// Retrieves device from a target.
        /// </summary>
        /// <param name="target">target object of an HmiBaseReference</param>
        public static IHmiObject GetHmiDeviceFromTarget(ICoreObject target)
        {
            ICoreObject device = GetCoreDeviceFromTarget(target);
            IHmiObject hmiDevice = null;
            if (device != null)
            {
                // Uses the device-free overload, so the device object is not created for a
                // specific device.
                hmiDevice = GetHmiBaseObjectFromCoreObject(device);
            }
            return hmiDevice;
        }

        /// <summary>
        /// Retrieves a device from a target.
        /// </summary>
        /// <param name="target">target object of an HmiBaseReference</param>
        public static ICoreObject GetCoreDeviceFromTarget(ICoreObject target)
        {
            ICoreObject resultObject = null;
            if (target != null)
            {
                // check for HMIApplicationData. Only for HMIApplicationData the device can be resolved.
                if (Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationData.TypeId == target.GetObjectType().Id)
                {
                    resultObject = target.GetLinkedObject(Siemens.Welrator.Hmi.Utah.Device.HmiDeviceData.InRelations.HmiDevice);
                }
            }
            return resultObject;
        }

        /// <summary>
        /// Retrieves <see cref="HmiObjectHandle"/> to <see cref="HmiDevice"/> object from target core object (e.g. HmiApplicationData).
        /// </summary>
        public static HmiObjectHandle GetDeviceHandleFromTarget(ICoreObject target)
        {
            HmiObjectHandle deviceHandle = HmiObjectHandle.Empty;

            if (target != null)
            {
                // Unlike GetCoreDeviceFromTarget, this follows the device link without checking
                // the target's type.
                ICoreObject device = target.GetLinkedObject(HmiDeviceData.InRelations.HmiDevice);
                if (device != null)
                    deviceHandle = GetHandleFromCoreObject(device);
            }

            return deviceHandle;
        }

        /// <summary>
        /// This methods provides a small helper function for getting the target from a coreobject.
        /// </summary>
        /// <param name="coreObject">The core objetc we have to get the target from.</param>
        /// <returns>The target of the given core object.</returns>
        public static ICoreObject GetTargetFromCoreObject(Siemens.Automation.ObjectFrame.ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new System.ArgumentNullException("coreObject");
            }
            return coreObject.GetTarget();
        }

        /// <summary>
        /// Retrieves device handle from a given handle.
        /// </summary>
        /// <param name="handle">HmiObjectHandle</param>
        /// <remarks>
        /// In some cases (e.g. for replication repository scratchfiles) we do not have a device attached to the handle. In this case tests on the 
        /// existence of the device in the handle casuses an ASSERT later on in the class <see cref="HmiAlienHandle"/>.
        /// </remarks>
        public static HmiObjectHandle GetDeviceHandleFromHandle(HmiObjectHandle handle)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
                return HmiObjectHandle.Empty;

            // An alien handle carries its own device, which may be null; its target is not used
            // for device lookup.
            HmiAlienHandle alienHandle = handle as HmiAlienHandle;
            if (null != alienHandle)
            {
                if (alienHandle.Device == null)
                    return HmiObjectHandle.Empty;
                return alienHandle.Device.Handle;
            }

            // Simple case, but has to be called with the target of an Hmi... Object not with the Hmi...Data
            return GetDeviceHandleFromTarget(handle.Target);
        }

        /// <summary>
        /// Provides convinient access to Hmi object manager by coreObject and hmitypename. 
        /// </summary>
        /// <param name="coreObject">The coreobject to retrieve service.</param>
        /// <param name="hmiTypeName">The Hmi Type. For instance from HmiObjectHandle.HmiObjectType.</param>
        /// <returns>The manager for the hmi object type.</returns>
        public static IHmiObjects GetHmiObjectManagerFromCoreObject(ICoreObject coreObject, string hmiTypeName)
        {
            IHmiObjects hmiObjects = null;

            if (coreObject != null)
            {
                Siemens.Automation.Basics.IWorkingContextProvider workingContextProvider = coreObject as Siemens.Automation.Basics.IWorkingContextProvider;
                // Falls back to asking the object as a service provider when it does not implement
                // the working context provider itself.
                if (workingContextProvider == null)
                {
                    System.IServiceProvider serviceProvider = coreObject as System.IServiceProvider;
                    if (serviceProvider != null)
                    {
                        workingContextProvider = serviceProvider.GetService(typeof(Siemens.Automation.Basics.IWorkingContextProvider)) as Siemens.Automation.Basics.IWorkingContextProvider;
                    }
                }
                if (workingContextProvider != null)
                {
                    IHmiObjectFactory managerFactory = workingContextProvider.WorkingContext.DlcManager.Load(HmiObjectConstants.hmiObjectFactoryId) as IHmiObjectFactory;
                    if (managerFactory != null)
                    {
                        // Returns null when the provider or the factory cannot be found, instead
                        // of throwing.
                        hmiObjects = managerFactory.ManagerContext.ManagerHost.GetManager(hmiTypeName);
                    }
                }
            }
            return hmiObjects;
        }

        /// <summary>
        /// SSOP: Retrieves the correct/the Hmi context to the given core object.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <returns></returns>
        public static IContext GetHmiContextFromCoreObject(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                System.Diagnostics.Debug.Fail("Parameter ICoreObject coreObject is null");
                throw new System.ArgumentNullException("coreObject");
            }
            if (!(coreObject is Siemens.Automation.Basics.IWorkingContextProvider))
            {
                System.Diagnostics.Debug.Fail("Parameter ICoreObject coreObject does not implement IWorkingContextProvider. Please check whether that is realy a core object.");
                throw new System.ArgumentException("coreObject does not implement IWorkingContextProvider.");
            }

            // Unlike GetBusinessLogicFactoryFromCoreObject, this does not use the context cache
            // and loads the factory on every call.
            IHmiObjectFactory managerFactory = ((Siemens.Automation.Basics.IWorkingContextProvider)coreObject).WorkingContext.DlcManager.Load(HmiObjectConstants.hmiObjectFactoryId) as IHmiObjectFactory;
            if (managerFactory == null)
            {
                System.Diagnostics.Debug.Fail("No IHmiObjectFactory available. Please check whether the context is loaded.");
                throw new InvalidOperationException("No IHmiObjectFactory available.");
            }
            return managerFactory.ManagerContext;
        }

        /// <summary>
        /// SSOP: Retrieves the custom adapter to the given core object and the concerned property.
        /// </summary>
        /// <param name="propertyDescriptor">The property descriptor containing additional information.</param>
        /// <param name="component"></param>
        /// <returns>The matching property adapter.</returns>
        public static Siemens.Automation.Basics.DataBinding.IPropertyAdapter GetCustomPropertyAdapter(object component, System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            Siemens.Automation.Basics.DataBinding.IPropertyAdapter result = null;

            if (propertyDescriptor != null)
            {
                PropertyAdapterAttribute propertyAdapterAttribute = propertyDescriptor.Attributes[typeof(PropertyAdapterAttribute)] as PropertyAdapterAttribute;
                if (propertyAdapterAttribute != null)
                {
                    Type propertyAdapterType = propertyAdapterAttribute.PropertyAdapterType;
                    if (null != propertyAdapterType)
                    {
                        // Extra constructor arguments are passed only when the attribute lists
                        // any, so adapter types need a matching constructor for each case.
                        if(propertyAdapterAttribute.GetAdditionalProperties() != null && propertyAdapterAttribute.GetAdditionalProperties().Length >0)
                            result = Activator.CreateInstance(propertyAdapterType, component, propertyDescriptor.Name, propertyAdapterAttribute.GetAdditionalProperties()) as Siemens.Automation.Basics.DataBinding.IPropertyAdapter;
                        else
                            result = Activator.CreateInstance(propertyAdapterType, component, propertyDescriptor.Name) as Siemens.Automation.Basics.DataBinding.IPropertyAdapter;
                    }
                }
                else if (HmiTextCategoryService.GetCategoryNameFromHmiObject(component as IHmiObject, propertyDescriptor.Name) != null)
                {
                    // SSOP: We need a IPropertyAdapter even for HmiTexts that have no own DescriptionAttribute to put the textCategory together...
                    IHmiObject hmiObject = (IHmiObject)component;
                    result = (Siemens.Automation.Basics.DataBinding.IPropertyAdapter)((IHmiTextReferenceAdapterProvider)hmiObject.Context.ManagerHost[TypeResolver.TextObject]).GetHmiTextReferenceAdapter(hmiObject, propertyDescriptor.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Verifies if the given deviceType is of the storage defaults device type
        /// type = True: Storate defaults
        /// type = False no Storate defaults
        /// </summary>
        /// <param name="context">Parameter IServiceProvider context cannot be null</param>
        /// <param name="deviceType">The type of the device</param>
        /// <returns>The type of the GetDeviceType()</returns>
        public static bool IsStorageDefaultsDeviceType(IServiceProvider context, Type deviceType)
        {
            if (context == null)
            {
                System.Diagnostics.Debug.Fail("Parameter IServiceProvider context is null");
                throw new System.ArgumentNullException("context", "Parameter IServiceProvider context is null");
            }

            bool result = false;
            IDeviceProxyService deviceProxyService = context.GetService(typeof(IDeviceProxyService)) as IDeviceProxyService;
            if (deviceProxyService != null)
            {
                Type storageDefaultDeviceType = deviceProxyService.GetStorageDefaultsDeviceType();
                // When the device proxy service is missing, the type is treated as not a storage
                // defaults device.
                result = (deviceType == storageDefaultDeviceType);
            }
            return result;
        }

        /// <summary>
        /// Retrieves the Utah context from the given type descriptor context, either as a service
        /// or from the HMI object that is the instance of the context.
        /// </summary>
        /// <param name="context">The type descriptor context, may be null</param>
        /// <returns>The resolved context or null</returns>
        public static IContext GetUtahContext(System.ComponentModel.ITypeDescriptorContext context)
        {
            IContext retValue = null;

            if (context != null)
            {
                System.IServiceProvider cm = context as System.IServiceProvider;

                // A context offered as a service wins over one taken from the instance.
                if (cm != null)
                {
                    retValue = cm.GetService(typeof(IContext)) as IContext;

                    if (retValue != null)
                    {
                        return retValue;
                    }
                }
            }

            IHmiObject hmiObject = null;
            if (context != null)
            {
                hmiObject = context.Instance as IHmiObject;
                if (hmiObject == null)
                {
                    // An instance that is not an HMI object is resolved through the business
                    // object lookup without a device.
                    hmiObject = HmiObjectConstants.GetHmiBaseObjectFromObject(context.Instance, null, false) as IHmiObject;
                }
                if (hmiObject != null)
                    retValue = hmiObject.Context;

            }

            return retValue;
        }

        #region HERE TEMPORARY PLACED
        /// <summary>
        /// Temporary Method to get an ICoreAttribute from an ICoreObject
        /// </summary>
        /// <typeparam name="T">CoreAttributeType</typeparam>
        /// <param name="coreObject"></param>
        /// <param name="throwOnError"></param>
        /// <returns></returns>
        public static T GetAttributeSet<T>(ICoreObject coreObject, bool throwOnError) where T : class
        {
            if (coreObject == null)
                throw new ArgumentNullException("coreObject");

            return coreObject.GetAttributeSet(typeof(T), throwOnError) as T;
        }


        /// <summary>
        /// Temporary Method to get an HmiBaseObject from an ICoreObject
        /// </summary>
        /// <typeparam name="T">ExpectedTypeOfHmiBaseObject</typeparam>
        /// <param name="coreObject"></param>
        /// <returns></returns>
        public static T GetHmiBaseObject<T>(ICoreObject coreObject) where T : class
        {
            return InternalGetHmiBaseObjectFromCoreObject(coreObject, null, false) as T;
        }

        /// <summary>
        /// Temporary Method to get an Attribute from an ICoreObject
        /// </summary>
        /// <typeparam name="T">ExpectedTypeOfAttribute</typeparam>
        /// <param name="coreObject"></param>
        /// <param name="attributeSetType"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static T GetAttribute<T>(ICoreObject coreObject, Type attributeSetType, string attributeName)
        {
            if (coreObject == null)
                throw new ArgumentNullException("coreObject");
            if (null == attributeSetType)
                throw new ArgumentNullException("attributeSetType");
            if (attributeName == null)
                throw new ArgumentNullException("attributeName");

            // The attribute set must exist and be a generic attribute set; otherwise this throws a
            // null reference exception instead of an argument error.
            return (T)(coreObject.GetAttributeSet(attributeSetType) as IGenericAttributeSet).GetAttribute(attributeName);
        }

        /// <summary>
        /// Get attributes for CoreObject for the given AttributeDescriptions from Utils.AttributesUsageHelper
        /// </summary>
        /// <param name="coreObject"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetCoreObjectAttributes(ICoreObject coreObject, List<AttributeDescription> attributes)
        {
            // A null attribute list returns null, not an empty dictionary, and is checked before
            // the core object.
            if (attributes == null)
                return null;

            if (coreObject == null)
                throw new ArgumentNullException("coreObject");

            Dictionary<string, object> data = new Dictionary<string, object>();

            foreach (AttributeDescription desc in attributes)
            {
                IGenericAttributeSet att = coreObject.GetAttributeSet(desc.AttributeSetType) as IGenericAttributeSet;
                // Attribute sets that are missing or not generic are skipped, so the dictionary
                // can hold fewer entries than descriptions.
                if (att != null)
                {
                    // Duplicate attribute names keep the value read last.
                    data[desc.AttributeName] = att.GetAttribute(desc.AttributeName);
                }
            }
            return data;
        }

        /// <summary>
        /// Set attributes for CoreObject for the given AttributeDescriptions from Utils.AttributesUsageHelper
        /// </summary>
        /// <param name="coreObject"></param>
        /// <param name="attributes"></param>
        /// <param name="data"></param>
        public static void SetCoreObjectAttributes(ICoreObject coreObject, List<AttributeDescription> attributes, Dictionary<string, object> data)
        {
            // Null lists or data skip the write entirely, before the core object is checked.
            if (attributes == null || data == null)
                return;

            if (coreObject == null)
                throw new ArgumentNullException("coreObject");

            foreach (AttributeDescription desc in attributes)
            {
                IGenericAttributeSet att = coreObject.GetAttributeSet(desc.AttributeSetType) as IGenericAttributeSet;
                // Every description needs a value in data, or the indexer throws; a missing or
                // non-generic attribute set also throws here.
                att.SetAttribute(desc.AttributeName, data[desc.AttributeName]);
            }
        }

        /// <summary>
        /// Get a property adapter
        /// </summary>
        /// <param name="coreObject"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static Siemens.Automation.Basics.DataBinding.IPropertyAdapter GetPropertyAdapter(ICoreObject coreObject, string propertyName)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // Empty names are rejected as well as null.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            System.IServiceProvider serviceProvider = coreObject as System.IServiceProvider;
            if (serviceProvider == null)
            {
                throw new InvalidOperationException("No service provider available.");
            }


            IPropertyContainer container = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (container == null)
            {
                throw new InvalidOperationException("No property container available.");
            }

            IPropertyAdapter propertyAdapter = container[propertyName];
            if (propertyAdapter == null)
            {
                throw new InvalidOperationException("No adapter for Name property of committed type.");
            }

            return propertyAdapter;
        }
        #endregion
	}
}
