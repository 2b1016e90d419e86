using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.Hmi.Utah.Common.Base;


namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Provides the access to the device proxies
    /// </summary>
    public interface IDeviceProxyService
    {
        /// <summary>
        /// Creates a device proxy for an existing HMI object, working out the device from that
        /// object.
        /// </summary>
        IHmiObject CreateHmiDeviceProxy(IHmiObject hmiObject);

        /// <summary>
        /// Creates a proxy from an HMI type and a device type; runtime selects the runtime when the
        /// device aggregates several.
        /// </summary>
        IHmiObject CreateHmiDeviceProxy(Type hmiType, Type deviceType, HmiApplicationRtId runtime);

        /// <summary>
        /// Creates a proxy from an HMI type and a runtime type directly, with no device object
        /// involved.
        /// </summary>
        IHmiObject CreateHmiDeviceProxy(Type hmiType, Type runtimeType);

        /// <summary>
        /// Creates a proxy for an existing object, but against the given device type instead of the
        /// object's own device.
        /// </summary>
        IHmiObject CreateHmiDeviceProxy(IHmiObject hmiObject, Type deviceType);

        /// <summary>
        /// Creates a proxy for an HMI type, taking the device from deviceObject.
        /// </summary>
        IHmiObject CreateHmiDeviceProxy(Type hmiType, IHmiObject deviceObject);

        /// <summary>
        /// Gets the storage default proxy type.
        /// </summary>
        /// <param name="hmiType">Type of the HMI.</param>
        /// <returns></returns>
        Type GetStorageDefaultProxyType(Type hmiType);

        /// <summary>
        /// These overloads resolve only the proxy type, without creating an instance; each mirrors
        /// one of the CreateHmiDeviceProxy overloads.
        /// </summary>
        Type GetDeviceProxyType(Type hmiType, IHmiObject deviceObject);

        Type GetDeviceProxyType(Type hmiType, Type deviceType, HmiApplicationRtId runtimeId);

        Type GetDeviceProxyType(Type hmiType, Type runtimeType);

        /// <summary>
        /// Gets the runtime identifier of a device object, for the overloads that take an
        /// HmiApplicationRtId.
        /// </summary>
        HmiApplicationRtId GetHmiApplicationRtId(IHmiObject deviceObject);


        /// <summary>
        /// Determines whether [is proxy exists] for the specified hmiType and
        /// the deviceType.
        /// </summary>
        /// <param name="hmiType">Type of the hmi.</param>
        /// <param name="deviceType">Type of the device/runtime.</param>
        /// <param name="runtime">The runtime of the device if device aggregation is used.</param>
        /// <returns>
        ///   <c>true</c> if [is proxy exists] for the specified hmi type and device type; otherwise, <c>false</c>.
        /// </returns>
        bool CheckProxyExists(Type hmiType, Type deviceType, HmiApplicationRtId runtime);

        /// <summary>
        /// Compares type names as strings, so no Type needs to be loaded to make the check.
        /// </summary>
        bool CheckProxyExists(string hmiTypeFullName, Type deviceType, HmiApplicationRtId runtime);

        bool CheckProxyExists(string hmiTypeFullName, IHmiObject deviceObject);

        bool CheckProxyExists(Type hmiType, IHmiObject deviceObject);

        /// <summary>
        /// Determines whether [is proxy exists] for the specified hmiType and
        /// the deviceType.
        /// </summary>
        /// <param name="hmiTypeFullName">the full name of hmiType</param>
        /// <param name="deviceTypeFullName">the full name of the deviceType</param>
        /// <returns>
        ///   <c>true</c> if [is proxy exists]  for the specified hmiTypeFullName 
        ///   and the deviceTypeFullName; otherwise, <c>false</c>.
        /// </returns>
        bool CheckProxyExists(string hmiTypeFullName, string deviceTypeFullName);

        /// <summary>
        /// Returns the full names of the HMI types allowed on the device of refHmiObject; the list
        /// is untyped.
        /// </summary>
        IList GetValidHmiTypesFullNameOnDevice(IHmiObject refHmiObject);

        /// <summary>
        /// Checks one HMI type full name against the device of refHmiObject.
        /// </summary>
        bool IsHmiTypeValidOnDevice(IHmiObject refHmiObject, string hmiTypeFullName);

        /// <summary>
        /// Gets the storage defaults device type.
        /// </summary>
        /// <returns></returns>
        Type GetStorageDefaultsDeviceType();

        /// <summary>
        /// Gets the storage defaults device type.
        /// </summary>
        /// <param name="hmiObject">hmiObject with device aggregaiton</param>
        /// <returns></returns>
        Type GetStorageDefaultsDeviceType(IHmiObject hmiObject);

        /// <summary>
        /// Fills the folder filter of hmiObject in place; there is no return value.
        /// </summary>
        void FillFolderFilter(IHmiObject hmiObject);

        /// <summary>
        /// Looks up a class by name for the object's device; className is a plain name, not a Type.
        /// </summary>
        Type GetManualClass(IHmiObject hmiObject, string className);

        IDictionary<string, object> GetPropertiesFromManualClass(IHmiObject hmiObject, string className);

        /// <summary>
        /// Builds an instance filter of string pairs from a proxy type; additionalPECoreObjectTypes
        /// widens the set of core types taken into account.
        /// </summary>
        Dictionary<string, string> GetInstanceFilterFromProxy(
            IHmiObject hmiObject, 
            Type proxyType,
            IObjectTypeInfo[] additionalPECoreObjectTypes);

        /// <summary>
        /// The bool result reports success; when throwOnError is false, failures come back through
        /// the result and defaultValue instead of as exceptions.
        /// </summary>
        bool GetStaticProxyValue(IHmiObject hmiObject, string proxyType, string propertyName, bool throwOnError, object defaultValue, out object value);

        /// <summary>
        /// Checks whether a proxy exposes the named property, without reading its value.
        /// </summary>
        bool IsPropertyAvailableOnProxy(IHmiObject proxy, string propertyName);

        bool CheckPropertyExists(IHmiObject hmiObject, string fullTypeName, string propName);

        /// <summary>
        /// Validates a value against the proxy of the given type on the object's device, before the
        /// value is set.
        /// </summary>
        bool CheckValueAllowed(IHmiObject hmiObject, string fullTypeName, string propName, Object propValue);

        /// <summary>
        /// When giveReason is true, the returned parameters also carry why valueToValidate breaks
        /// the restriction.
        /// </summary>
        CharacterRestrictionParameters GetCharacterRestrictionParameters(Common.Base.IHmiObject hmiObject,
            UserRestrictionsAttribute cr_attribute,
            string propertyName,
            string valueToValidate,
            bool giveReason);

        /// <summary>
        /// type and property are names, not reflection objects, and are resolved against the given
        /// device.
        /// </summary>
        Object GetDefaultValue(IHmiObject device, string type, string property);

        /// <summary>
        /// Tells whether a change of the given HMI type on the device makes a delta online load
        /// necessary.
        /// </summary>
        bool IsDeltaOnlineLoadRelevant(Type hmiType, IHmiObject deviceObject, DeltaOnlineEvents eventType);

        /// <summary>
        /// Overload for a subtype within hmiType, such as a nested element, checked for the same
        /// event.
        /// </summary>
        bool IsDeltaOnlineLoadRelevant(Type hmiType, IHmiObject deviceObject, Type subType, DeltaOnlineEvents eventType);

        /// <summary>
        /// Gets key from device proxy service used to cache proxy instance
        /// </summary>
        /// <param name="baseHmiObject">HMI object view to proxy</param>
        /// <param name="proxyType">Proxy type</param>
        /// <param name="propertyName">Optional property name if want cache per property</param>
        /// <returns>Key used to cache proxy instance</returns>
        /// <remarks>Some TC do not use device dependent proxies and same proxy can be used with all devices. TextProvider
        /// proxies for these TC do not need to be cleared in storage defaults editor.
        /// In some cases the key to check if proxy is cacheable can be on property level and proxy for only
        /// some of the properties is cacheable</remarks>
        string GetKeyForCache(IHmiObject baseHmiObject, Type proxyType, string propertyName);

        /// <summary>
        /// From TIA Portal:
        ///   Gets the device type for a given runtime.
        /// To HMI:
        ///   Gets the runtime type for a given device proxy.
        /// </summary>
        /// <param name="deviceType">the hmi device type</param>
        /// <returns></returns>
        Type GetRuntimeTypeFromDevice(IHmiObject deviceType);


        /// <summary>
        /// According to the runtime and device to get the runtime type
        /// The return type should be device original, standard or PC runtime
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="runtime"></param>
        /// <returns></returns>
        Type GetRuntimeType(Type deviceType, HmiApplicationRtId runtime);

        /// <summary>
        /// Same check as IsHmiTypeValidOnDevice, but for core type full names.
        /// </summary>
        bool IsCoreTypeValidOnDevice(IHmiObject refHmiObject, string coreTypeFullName);
    }
}
