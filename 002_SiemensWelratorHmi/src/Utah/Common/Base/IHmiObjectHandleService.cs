namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The handles around an HMI object: its own, its parent's, container's, environment's, device's
    /// and those of the type and instance it is associated with.
    /// </summary>
    public interface IHmiObjectHandleService
    {
        IHmiObjectHandle Handle { get; }

        IHmiObjectHandle Parent { get; }

        IHmiObjectHandle Container { get; }

        HmiObjectHandle Environment { get; }

        IHmiObjectHandle AssociatedTypeObject { get; }

        IHmiObjectHandle AssociatedInstance { get; }

        IHmiObjectHandle DeviceHandle { get; }
    }
}
