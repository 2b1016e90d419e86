namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A yes/no answer that may not be known yet.
    /// </summary>
    public enum BoolOrUndefined
    {
        Undefined,
        False,
        True,
        NotSet
    }
}
