using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// This interface is a convenience interface for implementing "FindTypeEditorStrategy"s and 
    /// for using 
    /// </summary>
    [PublicImplements]
    public interface ITypeEditorProvider
    {
        // Returns true, if an adapter "IOwner.TypeEditorProvider.DefaultAdapter" is found and invokable.
        // (s. class TypeEditorService)
        bool TryGetTypeEditor(string typeEditorId, object[] parameters, out object theTypeEditor);
    }
}
