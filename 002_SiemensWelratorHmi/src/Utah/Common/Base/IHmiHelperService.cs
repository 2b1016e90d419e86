using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Looks up attributes and converts between core objects, browsables, HMI objects and their
    /// handles.
    /// </summary>
    public interface IHmiHelperService
    {
        /// <summary>
        /// Returns the attribute 'attributeName' from an ICoreObject 'coreObject'. If the
        /// attribute set with the reference attributeSetType does not exist NULL is returned.
        /// </summary>
        /// <param name="coreObject">The Core Object from which one wants to know the attribute.</param>
        /// <param name="attributeSetType">The type of the AttributeSet the attribute is in.</param>
        /// <param name="attributeName">The name of the Attribute one wants to retrieve.</param>
        /// <returns>
        /// If succesfull it returns the correct attribute.
        /// If the coreObject is NULL NULL will be returned as well.
        /// </returns>
        T GetAttribute<T>(ICoreObject coreObject, Type attributeSetType, string attributeName);

        /// <summary>
        /// Returns the property grid category of the named property of component.
        /// </summary>
        string GetCategoryFromPropertyName(object component, string propertyName);

        #region * HmiHelperService ThrowNonRecoverableException *

        /// <summary>
        /// Throws a non recoverable exemption
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        void ThrowNonRecoverableException(MultiLanguageString message);

        /// <summary>
        /// Throws a non recoverable exemption
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        void ThrowNonRecoverableException(HmiMultiLanguageString message);

        /// <summary>
        /// Throws a non recoverable exception using the specified message ID
        /// </summary>
        /// <param name="serviceId">
        /// The service ID.
        /// </param>
        /// <param name="messageId">
        /// The message ID.
        /// </param>
        /// <param name="messageParameters">
        /// Message parameters.
        /// </param>
        void ThrowNonRecoverableException(string serviceId, string messageId, params object[] messageParameters);

        #endregion

        #region * HmiHelperService ObjectConversions *

        /// <summary>
        /// Returns the core object from a browsable.
        /// </summary>
        /// <param name="browsable">Browsable</param>
        /// <returns>
        /// Returns the core object.
        /// </returns>
        ICoreObject GetCoreObjectFromBrowsable(IBrowsable browsable);

        /// <summary>
        /// Returns the core object from the given object
        /// </summary>
        /// <param name="value">Object value</param>
        /// <param name="throwOnError">Throws exception on error</param>
        /// <returns>Returns a core object</returns>
        ICoreObject GetCoreObjectFromObject(object value, bool throwOnError);

        /// <summary>
        /// Returns the hmi base object from a browsable.
        /// </summary>
        /// <param name="browsable">Browsable</param>
        /// <returns>
        /// Returns the HmiBaseObject.
        /// </returns>
        IHmiObject GetHmiBaseObjectFromBrowsable(IBrowsable browsable);

        /// <summary>
        /// Returns the hmi object from the given object
        /// </summary>
        /// <param name="o">Object</param>
        /// <param name="device">The reference device object, if known/reachable</param>
        /// <param name="throwOnError">Throws exception on error</param>
        /// <returns>Hmi object</returns>
        IHmiObject GetHmiObjectFromObject(object o, IHmiObject device = null, bool throwOnError = false);

        /// <summary>
        /// Returns the hmi context a hmi base object
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <returns>Returns the hmi context of the hmi base object</returns>
        IContext GetHmiContextFromCoreObject(ICoreObject coreObject);

        /// <summary>
        /// Gets the hmi object from the core object
        /// </summary>
        /// <param name="coreObject">The core object</param>
        /// <param name="device">The device or null</param>
        /// <returns>Returns the hmi object</returns>
        IHmiObject GetHmiObjectFromCoreObject(ICoreObject coreObject, IHmiObject device = null);

        /// <summary>
        /// Gets the base hmi object from the core object
        /// </summary>
        /// <param name="coreObject">The core object</param>
        /// <param name="device">the device or null</param>
        /// <returns>Returns the hmi object</returns>
        IHmiObject GetHmiBaseObjectFromCoreObject(ICoreObject coreObject, IHmiObject device = null);

        /// <summary>
        /// Gets the hmi object handle from the given object
        /// </summary>
        /// <param name="o">The object</param>
        /// <returns>Returns the Hmi object handle</returns>
        IHmiObjectHandle GetHandleFromObject(object o);

        /// <summary>
        /// Gets the hmi object handle from the given object
        /// </summary>
        /// <param name="o">The object</param>
        /// <param name="throwOnError">Throws exception on error</param>
        /// <returns>Returns the Hmi object handle</returns>
        IHmiObjectHandle GetHandleFromObject(object o, bool throwOnError);

        /// <summary>
        /// Gets the hmi object handle from the given object
        /// </summary>
        /// <param name="o">The object</param>
        /// <param name="device">the device or null</param>
        /// <param name="throwOnError">Throws exception on error</param>
        /// <returns>Returns the Hmi object handle</returns>
        IHmiObjectHandle GetHandleFromObject(object o, IHmiObject device, bool throwOnError);

        /// <summary>
        /// Gets the hmi object handle from the Core object
        /// </summary>
        /// <param name="coreObject">The core object</param>
        /// <returns>Returns the Hmi Object handle</returns>
        IHmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject);

        /// <summary>
        /// Gets the handle of an hmi object from the Core object
        /// </summary>
        /// <param name="coreObject">The core object</param>
        /// <param name="device">The devie or null</param>
        /// <returns>Returns the Hmi Object handle</returns>
        IHmiObjectHandle GetHandleFromCoreObject(ICoreObject coreObject, IHmiObject device);

        /// <summary>
        /// Returns the Hmi object handle from a browsable
        /// </summary>
        /// <param name="browsable">The browsable</param>
        /// <returns>Returns the Hmi object handle</returns>
        IHmiObjectHandle GetHmiObjectHandleFromBrowsable(IBrowsable browsable);

        /// <summary>
        /// Gets the hmi object handle from the given object
        /// </summary>
        /// <param name="o">The object</param>
        /// <param name="device">The device</param>
        /// <returns>Returns the Hmi object handle</returns>
        IHmiObjectHandle GetHmiObjectHandleFromObject(object o, IHmiObject device = null);

        /// <summary>
        /// Gets the hmi device handle from the core object target
        /// </summary>
        /// <param name="target">The core object target</param>
        /// <returns>Returns the Hmi device object handle</returns>
        IHmiObjectHandle GetDeviceHandleFromTarget(ICoreObject target);

        /// <summary>
        /// Gets the hmi device handle from the Hmi object handle
        /// </summary>
        /// <param name="handle">Hmi object handle</param>
        /// <returns>Returns the Hmi device object handle</returns>
        IHmiObjectHandle GetDeviceHandleFromHmiObjectHandle(IHmiObjectHandle handle);

        /// <summary>
        /// Gets the hmi object from core object
        /// </summary>
        /// <typeparam name="T">Returns the type of Hmi Object</typeparam>
        /// <param name="coreObject">The core object</param>
        /// <returns>Returns the Hmi object</returns>
        T GetHmiBaseObject<T>(ICoreObject coreObject) where T : class;

        /// <summary>
        /// Gets the hmi object from the given object
        /// </summary>
        /// <typeparam name="T">Type of the hmi object</typeparam>
        /// <param name="obj">The object</param>
        /// <returns>Returns the hmi object</returns>
        T GetHmiBaseObject<T>(object obj, IHmiObject device) where T : class;

        /// <summary>
        /// Gets the hmi device from core object
        /// </summary>
        /// <typeparam name="T">Hmi Object</typeparam>
        /// <param name="coreObject">The core object</param>
        /// <returns>Returns the Hmi object</returns>
        T GetHmiDeviceFromCoreObject<T>(ICoreObject coreObject) where T : class;

        /// <summary>
        /// Gets the hmi device from core object
        /// </summary>
        /// <typeparam name="T">Type of the Hmi Object</typeparam>
        /// <param name="target">The core object target</param>
        /// <returns>Returns the Hmi object</returns>
        T GetHmiDeviceFromTarget<T>(ICoreObject target) where T : class;

        /// <summary>
        /// Gets the hmi base object from coreText
        /// </summary>
        /// <param name="coreText">The core text object</param>
        /// <returns>Returns the Hmi object</returns>
        IHmiObject GetHmiBaseObjectFromCoreText(ICoreText coreText, IHmiObject device);
        #endregion

        /// <summary>
        /// Returns an adapter for reading and writing the named property of the core object.
        /// </summary>
        IPropertyAdapter GetPropertyAdapter(ICoreObject coreObject, string propertyName);

        /// <summary>
        /// True when the core object is a prototype and not a concrete instance.
        /// </summary>
        bool IsPrototype(ICoreObject coreObject);
    }
}
