/*
 * Read-only view of a domain context: its parent, representation and properties browsables, its
 * type info, two content collections, and two named argument collections, one of them for macro
 * recording.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IDomainContext
    {
        IBrowsable ModelParent { get; }
        IBrowsable ModelRepresentation { get; }
        IBrowsable ModelProperties { get; }
        IBrowsableTypeInfo BrowsableType { get; }
        IBrowsableCollection ModelContent { get; }
        IBrowsableCollection AdditionalModelContent { get; }
        NameObjectCollection Arguments { get; }
        NameObjectCollection MacroRecordingArguments { get;  }

    }
}
