/*
 * Queries allowed values, disallowed integers and the current integer value per property name.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IHmiAllowedValuesService
    {
        AllowedValues GetAllowedValues(string propertyName);
        int[] GetUnAllowedValues(string propertyName);
        int GetValue(string propertyName);
    }
}
