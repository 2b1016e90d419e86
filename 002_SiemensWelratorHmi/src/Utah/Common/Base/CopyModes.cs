namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a referenced object goes along when its referrer is copied.
    /// </summary>
    public enum CopyModes
    {
        Undefined,
        Default,
        Flat,
        Deep,
        OpenReference
    }
}
