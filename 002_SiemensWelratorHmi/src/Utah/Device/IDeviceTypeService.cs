using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;


namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Provide access to the information about hmi device types.
    /// </summary>
    public interface IDeviceTypeService
    {
        /// <summary>
        /// Returns the device type info.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        /// <example>
        ///   IDeviceTypeInfo deviceTypeInfo = deviceService.GetDeviceTypeInfo(dt.RefDeviceType);
        ///   IDeviceDlcProxy deviceDlcProxy = deviceService.GetDeviceDLC(dt.RefDeviceType);
        /// </example>
        IDeviceTypeInfo GetDeviceTypeInfo(Type deviceType);

        /// <summary>
        /// Determines whether [is device type valid] for the specified device type.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>
        ///   This method always uses the new version of the device.
        /// </returns>
        bool IsDeviceTypeValid(Type deviceType);

        /// <summary>
        /// Gets the type of the device type from type name.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="deviceTypeFullName">Full name of the device type.</param>
        /// <returns></returns>
        Type GetDeviceTypeFromTypeName(ICoreObject coreObject, string deviceTypeFullName);

        /// <summary>
        /// Gets the type of the device type from type name.
        /// </summary>
        /// <param name="deviceTypeFullName">Full name of the device type.</param>
        /// <returns></returns>
        Type GetDeviceTypeFromTypeName(string deviceTypeFullName);

        /// <summary>
        /// Gets the device for a given internal device name and version
        /// </summary>
        /// <param name="internalDeviceName">Internal name of the device.</param>
        /// <param name="internalVersion">The internal version.</param>
        /// <returns></returns>
        Type GetDeviceType(string internalDeviceName, int internalVersion);

        /// <summary>
        /// Gets the device type proxy.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        Object GetDeviceTypeProxy(Type deviceType);

        /// <summary>
        /// Gets the device type proxy.
        /// </summary>
        /// <param name="internalDeviceName">Internal name of the device.</param>
        /// <param name="internalVersion">The internal version.</param>
        /// <returns></returns>
        Object GetDeviceTypeProxy(string internalDeviceName, int internalVersion);

        /// <summary>
        /// Gets the device type proxy.
        /// </summary>
        /// <param name="refHmiObject">The reference HMI object.</param>
        /// <returns>
        /// Proxy object of device type or null.
        /// </returns>
        /// <remarks>Device type is determined via refHmiObject.</remarks>
        Object GetDeviceTypeProxy(IHmiObject refHmiObject);

        /// <summary>
        /// Gets the name of the offical device from given device type (which is normally a class which inherits from DeviceBase).
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        string GetDeviceOfficalName(Type deviceType);

        /// <summary>
        /// Gets the offical version of a given device type.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        string GetOfficalVersion(Type deviceType);

        /// <summary>
        /// Gets the device type info runtime OS.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        string GetDeviceTypeInfoRuntimeOS(Type deviceType);

        /// <summary>
        /// Gets the project id of the device.
        /// </summary>
        /// <param name="deviceTarget">The device target.</param>
        /// <returns>Null, if project id is not available.</returns>
        string GetProjectId(ICoreObject deviceTarget);

        /// <summary>
        /// Gets the storage defaults device type.
        /// </summary>
        /// <returns>
        /// Specific device type for StorageDefaults purpose or null.
        /// </returns>
        Type GetStorageDefaultsDeviceType();

        /// <summary>
        /// Creates the name of the proxy type full.
        /// </summary>
        /// <param name="proxyTypeName">Name of the proxy type.</param>
        /// <returns></returns>
        string CreateProxyTypeFullName(string proxyTypeName);

        /// <summary>
        /// Clear internal caches.
        /// </summary>
        void ClearCaches();

        /// <summary>
        /// Gets the layout type of a given device type.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>Type of layout</returns>
        /// <remarks>Layout can be different among different device types since different devices have different resolutions</remarks>
        Type GetDeviceLayout(Type deviceType);
    }
}
