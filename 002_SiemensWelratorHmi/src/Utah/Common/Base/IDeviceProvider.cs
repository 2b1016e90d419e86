/*
 * Declares one method that returns the HMI object for a device.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IDeviceProvider
    {
        IHmiObject GetDevice();
    }
}
