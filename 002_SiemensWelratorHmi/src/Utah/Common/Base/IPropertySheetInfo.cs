/*
 * Describes a property sheet's categories and whether events and animations are shown.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IPropertySheetInfo
	{
		PropertySheetCategoryInfo[] GetSheetInfo();
        bool ShowEvents { get; }
        bool ShowAnimations { get; }
	}
}
