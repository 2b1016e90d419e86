namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Defines how a device proxy instance is used.
    /// </summary>
    public enum DeviceProxyInstanceType
    {
        /// <summary>
        /// Proxy of an object instance.
        /// </summary>
        Instance = 0,
        /// <summary>
        /// Static proxy.
        /// </summary>
        Static = 1,
        /// <summary>
        /// Proxy of an object instance used by storage defaults.
        /// </summary>
        InstanceStorageDefault = 2,
        /// <summary>
        /// Proxy used by storage defaults.
        /// </summary>
        StorageDefault = 3
    }
}
