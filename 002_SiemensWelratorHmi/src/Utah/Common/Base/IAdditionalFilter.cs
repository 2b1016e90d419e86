namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks HMI objects that member selectors filter further.
    /// </summary>
    public interface IAdditionalFilter
    {
    }
}
