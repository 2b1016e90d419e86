using System;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Openness.ObjectModel.DataExchange;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Helper service for HMI object handling.
    /// </summary>
    public class HmiHelperService : IHmiHelperService, ILoadable, Siemens.Automation.Basics.IAttachable, IServiceProvider, IHmiHelperServiceForCommonObjectId
    {
        #region Loadable interface implementation.

        /// <summary>
        /// Attaches this loadable to the data layer.
        /// </summary>
        /// <param name="context">The context this loadable should be attached to.</param>
        /// <returns><c>true</c> if attaching was successful, <c>false</c> otherwise.</returns>
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            m_Context = context;

            return true;
        }

        /// <summary>
        /// Post attach.
        /// </summary>
        void ILoadable.PostAttach() { }

        /// <summary>
        /// Pre-detaches this loadable at the data layer.
        /// </summary>
        /// <param name="canCloseQuery">true if method is called for can close query.</param>
        /// <returns><seealso cref="PreDetachResult"/></returns>
        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            // Both the context and the cached feedback service are released here, so a later
            // Attach loads the feedback service from the new context instead of reusing one bound
            // to the old context.
            m_Context = null;
            m_FeedbackService = null;

            // Detaching is never vetoed, whether or not this is only a can-close query.
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Detaches this loadable from the loadable context.
        /// </summary>
        void ILoadable.Detach() { }

        #endregion loadable Interface implementation.

        #region IAttachable Interface

        bool Siemens.Automation.Basics.IAttachable.Attach(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            this.workingContext = workingContext;
            return true;
        }

        void Siemens.Automation.Basics.IAttachable.PostAttach()
        {
        }
        #endregion

        #region IServiceProvider Interface

        public object GetService(Type serviceType)
        {
            // Only IHmiHelperServiceForCommonObjectId is served by this provider; every other
            // requested type yields null, including the other interfaces this class implements.
            if (serviceType == typeof(IHmiHelperServiceForCommonObjectId))
            {
                return this;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Helper method to check if the context is available and returns the import state interface.
        /// </summary>
        private IImportState GetImportState(IContext context)
        {
            // Without a context there is no import state; callers receive null.
            if (context == null) return null;

            // The import state is created for the context's working context each time this is
            // called; it is not cached.
            return DataExchangeFactory.CreateImportStateInstance(context.PeWorkingContext, true);
        }

        private IContext m_Context;
        private Automation.Basics.IWorkingContext workingContext;

        #region Generic helper methods for IHmiObject/ICoreObject handling

        /// <summary>
        /// Gets a generic attribute from a CoreObject.
        /// </summary>
        /// <typeparam name="T">Attribute to get.</typeparam>
        /// <param name="coreObject">CoreObject from which to get the attribute.</param>
        /// <param name="attributeSetType">AttributeSet type that should contain the attribute.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The attribute or default(T) if the attribute is not set.</returns>
        public T GetAttribute<T>(ICoreObject coreObject, Type attributeSetType, string attributeName)
        {
            return HmiObjectConstants.GetAttribute<T>(coreObject, attributeSetType, attributeName);
        }

        /// <summary>
        /// Gets the category name from a components property using TypeDescription.
        /// The propertyName then can be used to set/get a value from the component or to create a descriptor to get attributes.
        /// </summary>
        /// <param name="component">The component specifying the propertyName.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The category name.</returns>
        public string GetCategoryFromPropertyName(object component, string propertyName)
        {
            // TypeDescriptor is used so that properties added through custom type descriptors are
            // found as well. An unknown property name, or a property without a CategoryAttribute,
            // yields null.
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[propertyName];

            if (descriptor != null)
            {
                CategoryAttribute attribute = descriptor.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
                
                if (attribute != null)
                {
                    return attribute.Category;
                }
            }

            return null;
        }

        /// <summary>
        /// Throws a non-recoverable UI-Exception with reason and informs all registered error
        /// handlers about the non-recoverable error (NonRecoverableError).
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="ArgumentNullException">Thrown when there is no message.</exception>
        /// <exception cref="HmiNonRecoverableException">Thrown always for obvious reasons.</exception>
        public void ThrowNonRecoverableException(MultiLanguageString message)
        {
            // An explicit null check gives ArgumentNullException for a null message. Otherwise the
            // ToString call below would fail with NullReferenceException first.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            // Feedback items for Usererror UTAH_Common HmiHelperServiceFeedback.UserException
            ThrowNonRecoverableException("HmiHelperServiceFeedback", "UserException", message.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Throws a non-recoverable UI-Exception with reason and informs all registered error
        /// handlers about the non-recoverable error (NonRecoverableError).
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="ArgumentNullException">Thrown when there is no message.</exception>
        /// <exception cref="HmiNonRecoverableException">Thrown always for obvious reasons.</exception>
        public void ThrowNonRecoverableException(HmiMultiLanguageString message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            
            // Feedback items for Usererror UTAH_Common HmiHelperServiceFeedback.UserException
            ThrowNonRecoverableException("HmiHelperServiceFeedback", "UserException", message.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Throws a non-recoverable UI-Exception with reason and informs all registered error
        /// handlers about the non-recoverable error (NonRecoverableError).
        /// </summary>
        /// <param name="serviceId">The service id (space id) of the message.</param>
        /// <param name="messageId">The message id of the message.</param>
        /// <param name="messageParameters">The parameters for the message.</param>
        /// <exception cref="HmiNonRecoverableException">Thrown always for obvious reasons.</exception>
        /// <exception cref="ArgumentNullException">Thrown when either serviceId or messageId is not initialized.</exception>
        public void ThrowNonRecoverableException(string serviceId, string messageId, params object[] messageParameters)
        {
            // Empty strings are rejected the same way as null, because the message cannot be found
            // without both ids.
            if (string.IsNullOrEmpty(serviceId))
            {
                throw new ArgumentNullException("serviceId");
            }
            if (string.IsNullOrEmpty(messageId))
            {
                throw new ArgumentNullException("messageId");
            }

            // No location navigator is passed, so the resulting feedback entry carries only the
            // message parameters and no navigation target.
            MessageCellParameters parameters = new MessageCellParameters((ILocationNavigator)null, messageParameters);

            // Inform all registered error handlers to prepare for exception dialog (OfflineAutomationHandler)
            GetImportState(m_Context).NonRecoverableScenarioEncountered();

            // The import state is notified before the exception is thrown, so that registered
            // error handlers can prepare for the exception dialog while the feedback service is
            // still reachable through the current context. The message text passed to the
            // exception is a fixed literal; the user-facing text comes from serviceId, messageId
            // and the message cell parameters.
            throw new HmiNonRecoverableException(FeedbackService, serviceId, messageId, new MultiLanguageString("Exception"), parameters);
        }

        /// <summary>
        /// The feedback service for creating an exception.
        /// </summary>
        protected IFeedbackService FeedbackService
        {
            get 
            {
                // The feedback service is loaded lazily on first use and cached until PreDetach
                // clears it. This getter dereferences m_Context, so it must only be used while
                // this loadable is attached.
                return m_FeedbackService ?? (m_FeedbackService = m_Context.LoadDlc("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService);
            }
        }

        /// <summary>
        /// The common object id service.
        /// </summary>
        protected ICommonObjectIdService CommonObjectIdService
        {
            get
            {
                // The common object id service is loaded lazily through the working context set by
                // IAttachable.Attach and cached for the lifetime of this instance. Unlike the
                // feedback service, PreDetach does not reset this cache.
                return commonObjectIdService ?? (commonObjectIdService = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService);
            }
        }

        private IFeedbackService m_FeedbackService;
        private ICommonObjectIdService commonObjectIdService;

        /// <summary>
        /// Gets the ICoreObject from any browsable object.
        /// </summary>
        /// <param name="browsable">Any browsable.</param>
        /// <returns>The ICoreObject, maybe null.</returns>
        public ICoreObject GetCoreObjectFromBrowsable(IBrowsable browsable)
        {
            // The BLC can be a CO itself.
            if (browsable as ICoreObject != null)
            {
                return (ICoreObject)browsable;
            }

            return GetCoreObjectFromObject(browsable, false);
        }

        /// <summary>
        /// Gets the ICoreObject from any object, throws an exception if not successful.
        /// </summary>
        /// <param name="value">The object, eather ICoreObject oder IHmiObjectHandle.</param>
        /// <param name="throwOnError">True: An exception is thrown on error.</param>
        /// <returns>The ICoreObject, maybe null.</returns>
        public ICoreObject GetCoreObjectFromObject(object value, bool throwOnError)
        {
            ICoreObject coreObject = null;
            // Null input always throws, whatever the value of throwOnError, whereas an unsupported
            // type returns null when throwOnError is false.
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
        /// Gets the HmiObject from any IBrowsable object.
        /// The real HmiObject (stored in BaseHmiObject) is returned.
        /// </summary>
        /// <param name="browsable">IBrowsable object, or null.</param>
        /// <returns>HmiObject or null if the object has no HmiObject relation.</returns>
        public IHmiObject GetHmiBaseObjectFromBrowsable(IBrowsable browsable)
        {
            // The BLC can be a BaseHmiObject itself.
            if (((object)browsable) is IHmiObject hmiObject)
            {
                // An IHmiObject is mapped to its BaseHmiObject, so a proxy passed in yields the
                // underlying base object rather than the proxy itself.
                return hmiObject.BaseHmiObject;
            }

            return InternalGetHmiBaseObjectFromCoreObject(browsable, null, false);
        }

        /// <summary>
        /// Gets the HmiObject from CoreObject.
        /// The returned HmiObject is an instance proxy or, in case of a prototype only, the prototype itself.
        /// </summary>
        /// <param name="coreObject">The CoreObject.</param>
        /// <param name="device">Optional: Specify a device if you want to get a handle to an object
        /// This may be relevant for objects with GlobalData, e.g. tags.</param>
        /// <returns>HmiObject or null if the object has no HmiObject relation.</returns>
        public IHmiObject GetHmiObjectFromCoreObject(ICoreObject coreObject, IHmiObject device = null)
        {
            // The base object is converted to its instance proxy, so callers receive the proxy or,
            // for a prototype, the prototype itself. The null check avoids dereferencing when no
            // HmiObject is bound.
            var instance = (InternalGetHmiBaseObjectFromCoreObject(coreObject, device, false));
            if (instance == null)
            {
                return instance;
            }
            return instance.InstanceProxy;
        }

        /// <summary>
        /// Gets the base HmiObject from CoreObject, but in slight differenz to GetHmiObjectFromCoreObject
        /// copies on write are not resolved.
        /// </summary>
        /// <param name="coreObject">The CoreObject that is bound to HmiObject.</param>
        /// <param name="device">Optional: Specify a device if you want to get a handle to an object
        /// This may be relevant for objects with GlobalData, e.g. tags.</param>
        /// <returns>HmiObject if the link is bound, otherwise null.</returns>
        public IHmiObject GetHmiBaseObjectFromCoreObject(ICoreObject coreObject, IHmiObject device)
        {
            // Unlike GetHmiObjectFromCoreObject, the result is not mapped to its InstanceProxy, so
            // copies on write are not resolved.
            return InternalGetHmiBaseObjectFromCoreObject(coreObject, device, false);
        }

        /// <summary>
        /// Gets the generic HmiObject from CoreObject.
        /// The returned HmiObject is an instance proxy or in case of a prototype only the prototype itself.
        /// </summary>
        /// <typeparam name="T">The HmiObject type being returned from CoreObject.</typeparam>
        /// <param name="coreObject">The CoreObject that is bound to HmiObject.</param>
        /// <returns>HmiObject if the link is bound, otherwise null.</returns>
        public T GetHmiBaseObject<T>(ICoreObject coreObject) where T : class
        {
            return InternalGetHmiBaseObjectFromCoreObject(coreObject, null, false) as T;
        }

        /// <summary>
        /// Gets the generic HmiObject from CoreObject.
        /// The returned HmiObject is an instance proxy or in case of a prototype only the prototype itself.
        /// </summary>
        /// <typeparam name="T">The HmiObject type being returned from CoreObject.</typeparam>
        /// <param name="obj">Object to convert.</param>
        /// <param name="device">Optional: Specify a device if you want to get a handle to an object
        /// This may be relevant for objects with GlobalData, e.g. tags.</param>
        /// <returns>HmiObject if the link is bound, otherwise null.</returns>
        public T GetHmiBaseObject<T>(object obj, IHmiObject device) where T : class
        {
            T result = default(T);

            // The BLC can be a BaseHmiObject itself.
            if (obj is IHmiObject hmiObject)
            {
                return hmiObject.BaseHmiObject as T;
            }

            // or a handle like IHmiObject.Device property
            if (obj is IHmiObjectHandle handle)
            {
                return handle.GetHmiBaseObject<T>();
            }

            // or a BusinessLogicManagedObject like a Part
            if (obj is IBusinessLogicManagedObject blmo)
            {
                // A business-logic managed object, such as a part, resolves to its HMI parent,
                // which is then cast to T and may yield null if the type does not match.
                return blmo.HmiParent as T;
            }

            // A Part, e.g. faceplate button...
            if (obj is ICoreObject blc)
            {
                return InternalGetHmiBaseObjectFromCoreObject(blc, device, false) as T;
            }

            // Any other type, or null, yields default(T), which is null because T is constrained
            // to class.
            return result;
        }

        /// <summary>
        /// Gets the IHmiObjectHandle from any object.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="o">THe object to convert.</param>
        /// <returns>IHmiObjectHandle or empty handle.</returns>
        /// <exception cref="NotSupportedException">If the object could not be converted.</exception>
        public IHmiObjectHandle GetHandleFromObject(object o)
        {
            return GetHandleFromObject(o, false);
        }

        /// <summary>
        /// Gets the IHmiObjectHandle from any object.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="o">The object to convert.</param>
        /// <param name="throwOnError">If you want to get a NotSupportedException if the object could not be converted.</param>
        /// <returns>IHmiObjectHandle or empty handle.</returns>
        /// <exception cref="NotSupportedException">If the object could not be converted.</exception>
        public IHmiObjectHandle GetHandleFromObject(object o, bool throwOnError)
        {
            return GetHandleFromObject(o, null, throwOnError);
        }

        /// <summary>
        /// Gets the IHmiObjectHandle from any object that can be an IHmiObjectHandle, an IHmiObject,
        /// a CoreObject or an IBrowsable like for example a Softlink.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="o">The object to convert.</param>
        /// <param name="device">The device that is passed to the handle.
        ///     This is required to get handles to object that belong to the device.</param>
        /// <param name="throwOnError">True to throw a NotSupportedException otherwise.</param>
        /// <returns>IHmiObjectHandle or EmptyHandle.</returns>
        /// <exception cref="NotSupportedException">If the object could not be converted.</exception>
        public IHmiObjectHandle GetHandleFromObject(object o, IHmiObject device, bool throwOnError)
        {
            // The empty handle is the default result: unconvertible objects return it unless
            // throwOnError is set, and null input always returns it, even when throwOnError is
            // true.
            IHmiObjectHandle handle = HmiObjectHandle.Empty;

            // The business logic can be a handle itself.
            if (o is HmiObjectHandle)
            {
                handle = (HmiObjectHandle)o;
            }
            // An IHmiObject contains the HmiObjectHandle interface itself.
            else if (o is IHmiObject)
            {
                handle = ((IHmiObject)o).Handle;
            }
            // The most simple case ICoreObject, this is allowed even if the device dependent object
            // is not loaded and createOnDemand is false.
            else if (o is ICoreObject)
            {
                handle = GetHandleFromCoreObject((ICoreObject)o, device);
            }
            // we can only handle empty handle for empty object
            else if (o == null)
            {
                handle = HmiObjectHandle.Empty;
            }
            else if (throwOnError)
            {
                // This runs only for a non-null object of an unsupported type, because null is
                // handled in the branch above.
                throw new NotSupportedException("Cannot convert '" + o.ToString() + "'.");
            }
            else
            {
                // We ignore this case, because the handle can be null if the process symbol for example.
                // the caller can distiquish that by testing handle.IsValid.
            }

            return handle;
        }

        /// <summary>
        /// Gets an IHmiObjectHandle from an ICoreObject.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="coreObject">The ICoreObject.</param>
        /// <returns>IHmiObjectHandle or EmptyHandle.</returns>
        public IHmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject)
        {
            return InternalGetHandleFromCoreObject(coreObject, null);
        }

        /// <summary>
        /// Gets an IHmiObjectHandle from an ICoreObject.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="coreObject">The ICoreObject.</param>
        /// <param name="device">The device that is passed to the handle.
        ///     This is required to get handles to object that belong to the device.</param>
        /// <returns>IHmiObjectHandle or EmptyHandle.</returns>
        public IHmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject, IHmiObject device)
        {
            return InternalGetHandleFromCoreObject(coreObject, device);
        }

        /// <summary>
        /// The method is the default method which returns the HmiObject from any object.
        /// There are objects to which the Parent/Ancestor chain can go, that a method executed on
        /// a sub HmiObject can have unforseeable consequences. That is why the HmiObject is only passed
        /// for the global context (e.g. Tia Portal project tree) but not for Runtime objects.
        /// Actually the returned object is an instance proxy or, in case of a prototype only, the prototype itself.
        /// </summary>
        /// <param name="o">The object to convert, e.g. ICoreObject, IHmiObjectHandle, an
        /// ITransaction implementing IComponent (e.g. part) or TiaUtahTag etc.</param>
        /// <param name="device">Optional: Specify a device if you want to get a handle to an object
        /// This may be relevant for objects with GlobalData, e.g. tags.</param>
        /// <param name="throwOnError">True, if you want an exception if the object could not
        /// be converted.</param>
        /// <returns>IHmiObject or null if the object could not be convereted.</returns>
        /// <exception cref="NotSupportedException">The target object is not supported.</exception>
        public IHmiObject GetHmiObjectFromObject(object o, IHmiObject device = null, bool throwOnError = false)
        {
            IHmiObject result = null;
            // The business logic can be a BaseHmiObject itself.
            if (o is IHmiObject hmiObject)
            {
                result = hmiObject;
            }
            // or a handle like IHmiObject.Device property
            else if (o is HmiObjectHandle)
            {
                result = ((HmiObjectHandle)o).GetHmiObject();
            }
            // Or a BusinessLogicManagedObject like a Part
            else if (o is IBusinessLogicManagedObject blmo)
            {
                result = blmo.HmiParent;
            }
            // A BL part can be an ICoreObject itself
            else if (o is ICoreObject)
            {
                // this is allowed even if the device dependent object is not loaded and createOnDemand is false.
                result = InternalGetHmiBaseObjectFromCoreObject(o, device, throwOnError);
            }
            // A Part, e.g. faceplate button...
            else if (o is IComponent comp)
            {
                // A component resolves only when it is sited in an IUtahSite. Unsited components,
                // or components sited elsewhere, give null without throwing, even with
                // throwOnError.
                if (comp.Site is IUtahSite site)
                {
                    result = site.HmiObject;
                }
            }
            // The object supports the service provider interface?
            else if (o is IServiceProvider serviceProvider)
            {
                // First try to get a core object.
                if (serviceProvider.GetService(typeof(ICoreObject)) is ICoreObject coreObject)
                {
                    result = InternalGetHmiBaseObjectFromCoreObject(coreObject, device, throwOnError);
                }
                else
                {
                    // Next try to get IHmiObject.
                    result = serviceProvider.GetService(typeof(IHmiObject)) as IHmiObject;
                }
            }

            // Every successful path is normalized to the instance proxy, including objects that
            // were already HmiObjects on input.
            if (result == null)
            {
                return result;
            }
            return result.InstanceProxy;
        }

        /// <summary>
        /// Gets the Context from ICoreObject.
        /// </summary>
        /// <param name="coreObject">The ICoreObject that is bound to HmiObject.</param>
        /// <returns>Context.</returns>
        public IContext GetHmiContextFromCoreObject(ICoreObject coreObject)
        {
            // The factory is looked up by name; an object without one cannot provide a context, so
            // this throws instead of returning null.
            HmiObjectFactory factory = HmiObjectConstants.GetBusinessLogicFactoryFromCoreObject(
                coreObject, "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as HmiObjectFactory;
            if (factory == null)
            {
                throw new InvalidOperationException("No IHmiObjectFactory available.");
            }

            return factory.ManagerContext;
        }

        /// <summary>
        /// Gets the corresponding generic HMI device object from an given instance HMI object.
        /// </summary>
        /// <remarks>
        /// The Method does not rely on the HmiObjectHandle concept! Therefore the method can be used
        /// before the HmiObjects / Proxies were created!
        /// </remarks>
        /// <typeparam name="T">The HMI device object type which should be returned.</typeparam>
        /// <param name="coreObject">Instance HMI object.</param>
        /// <returns>The HMI device object or null if no corresponding object could be found.</returns>
        public T GetHmiDeviceFromCoreObject<T>(ICoreObject coreObject) where T: class
        {
            // A null coreObject raises ArgumentNullException in GetTargetFromCoreObject, while a
            // target without a matching device simply yields null.
            ICoreObject coreDevice = GetTargetFromCoreObject(coreObject);
            return GetHmiDeviceFromTarget<T>(coreDevice);
        }

        /// <summary>
        /// Gets the corresponding generic HMI device object from an given device HMI object.
        /// </summary>
        /// <remarks>
        /// The Method does not rely on the HmiObjectHandle concept! Therefore the method can be used
        /// before the HmiObjects / Proxies were created!
        /// </remarks>
        /// <typeparam name="T">The HMI device object type which should be returned.</typeparam>
        /// <param name="target">device HMI object.</param>
        /// <returns>The HMI device object or null if no corresponding object could be found.</returns>
        public T GetHmiDeviceFromTarget<T>(ICoreObject target) where T: class
        {
            ICoreObject coreDevice = GetCoreDeviceFromTarget(target);
            if (coreDevice == null)
            {
                return null;
            }

            // The cast to object selects the overload taking an object and a device, so the core
            // device goes through the type dispatch there rather than the single-argument
            // overload.
            return GetHmiBaseObject<T>((object)coreDevice, null);
        }

        #endregion Helper method for IHmiObjectHandle and ICoreObject handling
        #region HmiObjectHandle handling

        /// <summary>
        /// Gets the IHmiObjectHandle from any IBrowsable object.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="browsable">The IBrowsable object.</param>
        /// <returns>HmiObjectHandle or EmptyHandle.</returns>
        public IHmiObjectHandle GetHmiObjectHandleFromBrowsable(IBrowsable browsable)
        {
            return InternalGetHandleFromCoreObject(browsable, null);
        }

        /// <summary>
        /// Gets the IHmiObjectHandle from any object.
        /// If the object is an ICoreObject or IBrowsable object, the handle is created using the handle
        /// factory and can be device dependent.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="o">The object.</param>
        /// <param name="device">The device where the handle is valid.</param>
        /// <returns>IHmiObjectHandle or EmptyHandle.</returns>
        public IHmiObjectHandle GetHmiObjectHandleFromObject(object o, IHmiObject device = null)
        {
            IHmiObjectHandle result = HmiObjectHandle.Empty;
            
            // Unlike GetHandleFromObject, this accepts any IHmiObjectHandle implementation, not
            // only HmiObjectHandle, and it never throws for unsupported types; they yield the
            // empty handle.
            if (o != null)
            {
                // If its a HmiObject we can ask the HmiObject itself for its handle.
                if (o is IHmiObject hmiObject)
                {
                    result = hmiObject.Handle;
                }
                // If its handle already... do nothing.
                else if (o is IHmiObjectHandle hmiObjectHandle)
                {
                    result = hmiObjectHandle;
                }
                // If its a core object, we can create a handle
                else if (o is ICoreObject coreObject)
                {
                    result = InternalGetHandleFromCoreObject(coreObject, device);
                }
                // If its a IBrowsable, e.g. a softlink we can create a handle
                else if (o is IBrowsable browsable)
                {
                    // Browsables that are not core objects, such as softlinks, need a device to
                    // build a handle; without one the result is empty.
                    result = InternalGetSoftlinkHandle(browsable, device);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the device HMI object handle from target HMI object
        /// </summary>
        /// <param name="target">The core object.</param>
        /// <returns></returns>
        public IHmiObjectHandle GetDeviceHandleFromTarget(ICoreObject target)
        {
            IHmiObjectHandle result = HmiObjectHandle.Empty;
            if(target!=null)
            {
                // The device is found by following the HmiDevice in-relation from the target. If
                // no device is linked, GetHandleFromCoreObject receives null and returns whatever
                // the handle factory lookup gives for null.
                ICoreObject device = target.GetLinkedObject(Device.HmiDeviceData.InRelations.HmiDevice);
                if (target != null)
                {
                    result = GetHandleFromCoreObject(device);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the device HMI object handle from object HMI object handle
        /// </summary>
        /// <param name="handle">The object handle.</param>
        /// <returns></returns>
        public IHmiObjectHandle GetDeviceHandleFromHmiObjectHandle(IHmiObjectHandle handle)
        {
            // Null and empty handles both map to the empty handle, so callers can always test the
            // result with IsValid instead of checking for null.
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                return HmiObjectHandle.Empty;
            }

            // A HmiAlienHandle carries its own device, so its device handle is taken from that
            // device instead of walking from the handle's target.
            HmiAlienHandle alienHandle = handle as HmiAlienHandle;
            if (alienHandle != null)
            {
                // An alien handle without a device yields an empty handle rather than null,
                // matching the empty-in, empty-out rule above.
                if (alienHandle.Device == null)
                {
                    return HmiObjectHandle.Empty;
                }
                return alienHandle.Device.Handle;
            }

            return GetDeviceHandleFromTarget(handle.Target);
        }

        #endregion Helper method for IHmiObjectHandle handling

        /// <summary>
        /// Gets the property adapter of a property of an ICoreObject.
        /// </summary>
        /// <param name="coreObject">The ICoreObject owning the property.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The property adapter.</returns>
        /// <exception cref="ArgumentNullException">Thrown when coreObject or propertyName is not given.</exception>
        /// <exception cref="InvalidOperationException">Thrown when no adapter can be determined.</exception>
        public IPropertyAdapter GetPropertyAdapter(ICoreObject coreObject, string propertyName)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            // The adapter is reached through the core object's service provider and property
            // container. Each missing link throws InvalidOperationException rather than returning
            // null.
            IServiceProvider serviceProvider = coreObject as IServiceProvider;
            if (serviceProvider == null)
            {
                throw new InvalidOperationException("No service provider available.");
            }

            IPropertyContainer propertyContainer = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (propertyContainer == null)
            {
                throw new InvalidOperationException("No property container available.");
            }

            // The adapter is looked up by the given property name; a missing adapter throws, so a
            // non-null result is guaranteed to callers.
            IPropertyAdapter adapter = propertyContainer[propertyName];
            if (adapter == null)
            {
                throw new InvalidOperationException("No adapter for Name property of committed type.");
            }

            return adapter;
        }

        /// <summary>
        /// Gets the base HmiObject from an ICoreText.
        /// </summary>
        /// <param name="coreText">The ICoreText.</param>
        /// <param name="device">Optional: Specify a device if you want to get a handle to an object
        /// This may be relevant for objects with GlobalData, e.g. tags.</param>
        /// <returns>HmiObject or null.</returns>
        public IHmiObject GetHmiBaseObjectFromCoreText(ICoreText coreText, IHmiObject device)
        {
            IHmiObject result = null;

            if (coreText != null)
            {
                // A text that is not a core object is passed on as null, and since
                // GetHmiBaseObjectFromCoreObject does not throw on errors, the result is then
                // null.
                result = GetHmiBaseObjectFromCoreObject(coreText as ICoreObject, device);
            }

            return result;
        }

        /// <summary>
        /// Checks whether the ICoreObject is a prototype, i.e. its environment is a prototype holder.
        /// </summary>
        /// <param name="coreObject">The ICoreObject.</param>
        /// <returns>True if the object is a prototype, otherwise false.</returns>
        public bool IsPrototype(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return false;
            }

            // The attribute set is requested without creation (false), so an object lacking core
            // attributes is treated as not a prototype and not modified.
            ICoreAttributes attributes = coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;
            if (attributes != null)
            {
                ICoreObject environment = attributes.Environment;
                if (environment != null)
                {
                    // The prototype holder type is looked up in the environment's own meta model.
                    // The comparison is by reference, so only that exact type counts, not derived
                    // types.
                    IObjectTypeInfo prototypeHolderType = environment.Context.Meta.GetObjectType(PrototypeHolder.TypeId);
                    // The casts to object force a reference comparison even if the type info
                    // overloads equality.
                    if ((object)environment.GetObjectType() == (object)prototypeHolderType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region CommonObjectService
        #region IHmiHelperServiceForCommonObjectId
        ///<inheritDoc/>
        public bool TryGetSingleCoreObjectByCommonObjectId(string commonObjectIdString, out ICoreObject coreObject)
        {
            coreObject = null;

            // Parse the commonObjectId
            if (!CommonObjectId.TryParse(commonObjectIdString, out CommonObjectId commonObjectId))
            {
                return false;
            }

            // Success requires both a parse and a resolution to a non-null core object. On any
            // failure the out value is null.
            if (!TryGetSingleCoreObjectByCommonObjectId(commonObjectId, out coreObject))
            {
                return false;
            }

            return true;
        }

        /// <inheritDoc/>
        public bool TryGetSingleCoreObjectByCommonObjectId(CommonObjectId commonObjectId, out ICoreObject coreObject)
        {
            // The out value is reset first so that callers never see a stale object when this
            // returns false.
            coreObject = null;

            // Resolve to a CoreObject either via CommonObjectIdService or via GlobalSearch.
            if (TryGetBrowsableObjectByCommonObjectId(commonObjectId, out IBrowsable browsableObject))
            {
                // Converting IBrowsable to ICoreObject.
                coreObject = GetCoreObjectFromBrowsable(browsableObject);

                // A browsable that resolves but yields no core object is reported as not found,
                // not as success.
                if (coreObject != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <inheritDoc/>
        public bool TryGetBrowsableObjectByCommonObjectId(CommonObjectId commonObjectId, out IBrowsable browsableObject)
        {
            browsableObject = null;

            object browsableObjectAsObject;
            // Ids of unknown object type can only be resolved relative to a persistence, so the
            // project context's persistence is used as the base. All other kinds go through
            // absolute resolution.
            if (commonObjectId.Kind == CommonObjectIdKind.Relative)
            {
                ICoreContext projectContext = workingContext.DlcResolver.Get<ICoreContext>();

                if (CommonObjectIdService.TryResolveRelativeCommonObjectId(
                    commonObjectId, projectContext.Persistence, out browsableObjectAsObject) == false)
                {
                    return false;
                }
            }
            else if (CommonObjectIdService.TryResolveCommonObjectId(commonObjectId, out browsableObjectAsObject) == false)
            {
                return false;
            }

            // A resolved object that is not an IBrowsable counts as a failure, and the out
            // parameter stays null in that case.
            browsableObject = browsableObjectAsObject as IBrowsable;
            if (browsableObject == null)
            {
                return false;
            }

            return true;
        }
        #endregion IHmiHelperServiceForCommonObjectId
        #endregion CommownObjectService


        /// <summary>
        /// The method is the default method which returns the HmiObject from any object.
        /// There are objects to which the Parent/Ancestor chain can go, that a method executed on
        /// a sub HmiObject can have unforseeable consequences. That is why the HmiObject is only passed
        /// for the global context (e.g. Tia Portal project tree) but not for Runtime objects.
        /// Actually the returned object is an instance proxy.
        /// </summary>
        /// <param name="blc">The ICoreObject that is bound to HmiObject.</param>
        /// <returns>HmiObject if the link is bound, otherwise null.</returns>
        /// <exception cref="NotSupportedException">The target object is not supported.</exception>
        IHmiObject InternalGetHmiBaseObjectFromCoreObject(object blc, IHmiObject device, bool throwOnError)
        {
            IHmiObject result = null;
            
            // this is allowed even if the device dependent object is not loaded and createOnDemand is false. 
            HmiObjectFactory factory = HmiObjectConstants.GetBusinessLogicFactoryFromCoreObject(
                blc as ICoreObject, "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as HmiObjectFactory;

            if (factory != null)
            {
                // A null device is allowed here; it matters only for objects with global data,
                // such as tags, where the device chooses which object is returned.
                result = factory.CreateBusinessLogicObjectExt(
                    blc as ICoreObject, device as IHmiObject) as IHmiObject;
                // An exception is raised only when a factory exists but produces nothing. A
                // missing factory returns null even if throwOnError is true.
                if (result == null && throwOnError)
                {
                    throw new NotSupportedException("Cannot get HmiObject from '" + blc.ToString() + "'.");
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the IHmiObjectHandle of a browsable object, e.g. a softlink, for the given device.
        /// </summary>
        /// <param name="browsable">The browsable object.</param>
        /// <param name="device">The device where the handle is valid.</param>
        /// <returns>IHmiObjectHandle or EmptyHandle.</returns>
        IHmiObjectHandle InternalGetSoftlinkHandle(IBrowsable browsable, IHmiObject device)
        {
            IContext context = null;

            // The handle factory is taken from the device's context, so without a device there is
            // nowhere to create the handle and the empty handle is returned.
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
                    // The factory result is cast directly to HmiObjectHandle, so the factory must
                    // produce that concrete type.
                    return (HmiObjectHandle)factory.CreateBusinessLogicObjectExt(browsable, device);
                }
            }

            return HmiObjectHandle.Empty;
        }

        /// <summary>
        /// The method is the default method which returns an IHmiObjectHandle from any object.
        /// The IHmiObjectHandle can be used to serilalize the HMI object.
        /// </summary>
        /// <param name="blc">The ICoreObject.</param>
        /// <returns>IHmiObjectHandle</returns>
        private HmiObjectHandle InternalGetHandleFromCoreObject(object blc, IHmiObject device)
        {
            // this is allowed even if the device dependent object is not loaded and createOnDemand is false.

            IHmiBusinessLogicObjectFactory factory = HmiObjectConstants.GetBusinessLogicFactoryFromCoreObject(
                blc as ICoreObject, "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectHandleFactory") as IHmiBusinessLogicObjectFactory;

            // With no handle factory registered for the object, the empty handle is returned
            // instead of null.
            if (factory == null)
            {
                return HmiObjectHandle.Empty;
            }

            return (HmiObjectHandle)factory.CreateBusinessLogicObjectExt(blc as ICoreObject, device);
        }

        /// <summary>
        /// Gets the target from any HMI instance object.
        /// </summary>
        /// <remarks>The method requires the DeviceProxy object (as target) for GetHmiDeviceFromCoreObject</remarks>
        /// <param name="coreObject">HMI instance object</param>
        /// <returns>The target of the HMI instance object.</returns>
        private ICoreObject GetTargetFromCoreObject(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            // The target is taken directly from the core object, which is why this works before
            // any HmiObjects or handles have been created.
            return coreObject.GetTarget();
        }

        /// <summary>
        /// Gets the HMI device object from the given HMI target object.
        /// </summary>
        /// <remarks>The method requires the DeviceProxy object (target)</remarks>
        /// <param name="target">HMI target object</param>
        /// <returns>HMI device object or null if no coresponding HMI device can be determined.</returns>
        private ICoreObject GetCoreDeviceFromTarget(ICoreObject target)
        {
            ICoreObject coreDevice = null;

            // Only targets whose object type id equals HmiApplicationData's type id are followed
            // to their HMI device. Any other target, or null, yields null rather than an
            // exception.
            if (target != null && HwConfiguration.Hmi.Model.HmiApplicationData.TypeId == target.GetObjectType().Id)
            {
                coreDevice = target.GetLinkedObject(Device.HmiDeviceData.InRelations.HmiDevice);
            }

            return coreDevice;
        }
    }
}
