/*
 * Returns the property sheet description for a given source object.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IPropertyViewSupport
	{
		IPropertySheetInfo GetPropertySheetInfo(object srcObject);
	}
}
