namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Defines the signature of a method to handle a <see cref="DeviceProxyBase.DeviceTypeChange">DeviceTypeChange</see> event.
    /// </summary>
    public delegate void DeviceTypeChangeEventHandler(object sender, DeviceTypeChangeEventArgs e);
}
