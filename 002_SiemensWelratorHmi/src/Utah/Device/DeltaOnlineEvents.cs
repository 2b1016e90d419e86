namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// The kinds of change that may need an online load of a device.
    /// </summary>
    public enum DeltaOnlineEvents
    {
        AddObject,
        ChangeObject,
        DeleteObject
    }
}
