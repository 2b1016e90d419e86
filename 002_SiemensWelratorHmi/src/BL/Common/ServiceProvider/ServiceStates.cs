namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Life cycle state of a service held by a <see cref="PrimaryStartupEntry"/>.
    /// </summary>
    internal enum ServiceStates
    {
        None,
        Attached,
        PostAttaching,
        PostAttached,
        PreDetached,
        Detached
    }
}
