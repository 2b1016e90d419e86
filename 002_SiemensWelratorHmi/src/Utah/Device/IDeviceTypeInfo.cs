using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Device;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Provides the information about a device type.
    /// </summary>    
    public interface IDeviceTypeInfo
    {
        /// <summary>
        /// Gets the list of device categories for grouping in the device list.
        /// </summary>
        List<DeviceCategoryInfo> Categories { get; }

        /// <summary>
        /// Gets the type of the device. This type is used to list all HMI types which are allowed on this device.
        /// </summary>
        /// <value>The type of the device.</value>
        /// <remarks>If the DeviceType is null it can not be determined which HMI types are allowed. Therefore the device
        /// should not be used.</remarks>
        Type DeviceType { get; }

        /// <summary>
        /// Gets a value indicating whether [show MLFB number].
        /// </summary>
        /// <value><c>true</c> if [show MLFB number]; otherwise, <c>false</c>.</value>
        /// <remarks></remarks>
        bool ShowMLFBNumber { get; }

        /// <summary>
        /// Gets the MLFB number.
        /// </summary>
        /// <value>The MLFB number.</value>
        /// <remarks>Defines string to show in UI to user - without , but with ordering number dots.</remarks>
        string MLFBNumber { get; }

        /// <summary>
        /// Gets the delivery version.
        /// </summary>
        /// <value>The delivery version.</value>
        /// <remarks></remarks>
        string DeliveryVersion { get; }

        /// <summary>
        /// Gets the device position in device list.
        /// <value>The device position.</value>
        /// <remarks>The devices should appear in ascending order in the device list. A value of 0 means position is unknown
        /// and in such case devices are appended at the end.</remarks>
        /// </summary>
        int DevicePosition { get; }

        /// <summary>
        /// Gets the offical name of the device.
        /// </summary>
        /// <value>The name of the offical device.</value>
        /// <remarks>NULL if no offical device name is available. Example: TP277 4" 6AV6 643-8CD01-0AX0</remarks>
        string OfficalDeviceName { get; }

        /// <summary>
        /// Gets the offical version.
        /// </summary>
        /// <value>The offical version.</value>
        /// <remarks>Offical device version at 2005: It can be e.g. 1.0</remarks>
        string OfficalVersion { get; }

        /// <summary>
        /// Gets the internal version.
        /// </summary>
        /// <value>The internal version.</value>
        /// <remarks>Internal version used to determine if project needs update.</remarks>
        int InternalVersion { get; }
        
        /// <summary>
        /// Gets the name of the internal.
        /// </summary>
        /// <value>The name of the internal.</value>
        /// <remarks>Internal version name. This property has to be used for to determine if a project needs update.</remarks>
        string InternalName { get; }

        /// <summary>
        /// Gets the internal version string.
        /// </summary>
        /// <value>The internal version string.</value>
        string InternalVersionString { get; }

        /// <summary>
        /// Gets the internal version and name.
        /// </summary>
        /// <value>The internal version and name.</value>
        string InternalVersionAndName { get; }

        /// <summary>
        /// Gets the device image preview.
        /// </summary>
        /// <value>The device image preview.</value>
        Image DeviceImagePreview { get; }

    }
}
