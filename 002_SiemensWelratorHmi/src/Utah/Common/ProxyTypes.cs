namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// Which device proxy a manager puts in front of its objects.
    /// </summary>
    public enum ProxyTypes
    {
        None,
        Type,
        Instance
    }
}
