namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks property adapters that are initialized after they are created.
    /// </summary>
    public interface IPropertyAdapterInitialize
    {
    }
}
