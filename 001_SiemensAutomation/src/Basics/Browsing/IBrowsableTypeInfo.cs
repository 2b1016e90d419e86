/*
 * Describes a browsable type: its name, its base types, the name of its naming attribute,
 * localized type and attribute names, and its icon.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableTypeInfo
    {
        string TypeName { get; }
        IBrowsableTypeInfo[] GetBaseTypes();
        string GetNameOfNameAttribute();
        MultiLanguageString GetLocalizedTypeName(bool plural);
        MultiLanguageString GetLocalizedAttributeName(string attributeName);
        ImageResource GetIcon();
    }
}
