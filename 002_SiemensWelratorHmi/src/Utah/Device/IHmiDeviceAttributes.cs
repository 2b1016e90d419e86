namespace Siemens.Welrator.Hmi.Utah.Device
{
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// The attribute set of the host type of an HMI device (HmiDeviceData).
    /// </summary>
    public interface IHmiDeviceAttributes : IAttributeSet
    {
        /// <summary>
        /// The device's certificate (PKCS#12 data), with which passwords of the device are encrypted.
        /// </summary>
        CoreBlob Certificate { get; set; }
    }
}
