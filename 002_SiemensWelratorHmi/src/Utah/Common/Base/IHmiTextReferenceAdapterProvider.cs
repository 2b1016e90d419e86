namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Gives the property adapter of a text property of an HMI object.
    /// </summary>
    public interface IHmiTextReferenceAdapterProvider
    {
        object GetHmiTextReferenceAdapter(IHmiObject hmiObject, string propertyName);
    }
}
