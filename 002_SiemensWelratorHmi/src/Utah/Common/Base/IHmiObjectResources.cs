namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Display texts of an HMI object.
    /// </summary>
    public interface IHmiObjectResources
    {
        string HmiTypeName { get; }

        string GetUndefinedString(string propertyName);
    }
}
