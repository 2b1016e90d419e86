namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a back reference is kept when a reference value is set.
    /// </summary>
    public enum BackRefHandling
    {
        None,
        Property
    }
}
