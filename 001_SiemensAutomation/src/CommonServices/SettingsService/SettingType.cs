/*
 * Public setting value types with explicit, non-contiguous numbers. default(SettingType) is
 * String, and casting an integer such as 2 yields an unnamed value.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    [PublicUse]
    public enum SettingType
    {
        String = 0,
        Bool = 1,
        Int = 4,
        Long = 5,
        Double = 6,
        MultiLanguageString = 8,
        MultiLanguageIcon = 9,
        Color = 10,
        StringArray = 16,
        Binary = 18,
        MultiLanguageStringEnum = 32,
        Path = 48
    }
}
