namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The host hook that is running.
    /// </summary>
    public enum ActiveHookTypes
    {
        None,
        Copy
    }
}
