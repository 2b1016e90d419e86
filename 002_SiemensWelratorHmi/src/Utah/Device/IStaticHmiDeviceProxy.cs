namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Interface for static device proxy class.
    /// </summary>
    public interface IStaticHmiDeviceProxy : IHmiDeviceProxy
    {
        /// <summary>
        /// Value to define whether the static proxy is referenced in HMI objects or in HMI proxy.
        /// </summary>
        DeviceProxyInstanceType InstanceType { get; set; }
        
        /// <summary>
        /// Creates a new HMI object and sets the old reference to null/empty.
        /// </summary>
        /// <returns>If true creation was successful otherwise false.</returns>
        bool ResetObjectOfStaticProxy();
    }
}
