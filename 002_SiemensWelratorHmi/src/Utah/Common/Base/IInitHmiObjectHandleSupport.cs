namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A handle that is told the device it was made for.
    /// </summary>
    public interface IInitHmiObjectHandleSupport
    {
        void InitializeAssociatedDevice(IHmiObject device);
    }
}
