/*
 * Tells whether a named property is a dynamic text category.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface ISupportsDynamicTextCategory
    {
        bool IsDynamicTextCategory(string propertyName);
    }
}
