namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks a property adapter that stands in for a property of an HMI object and writes it
    /// through the object's property access.
    /// </summary>
    public interface IReplacementAdapter
    {
    }
}
