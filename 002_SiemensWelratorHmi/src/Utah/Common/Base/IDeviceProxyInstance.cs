/*
 * Declares creation of a device proxy from a given HMI object.
 */
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IDeviceProxyInstance
    {
        IHmiDeviceProxy CreateProxy(IHmiObject hmiObject);
    }
}
