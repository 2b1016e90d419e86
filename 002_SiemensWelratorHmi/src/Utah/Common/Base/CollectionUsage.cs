namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// What a collection of a manager is used for.
    /// </summary>
    public enum CollectionUsage
    {
        Default
    }
}
