using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// ITypeEditorService
    /// </summary>
    [PublicUse]
    public interface ITypeEditorService
    {
        /// <summary>
        /// Find IBrowableType editor
        /// </summary>
        /// <param name="typeEditorId"></param>
        /// <param name="parameters"></param>
        /// <param name="theTypeEditor"></param>
        /// <returns></returns>
        bool TryGetTypeEditor(string typeEditorId, object[] parameters, out object theTypeEditor);
    }

    // Internal interface for the UI part of the service...
    internal interface ITypeEditorServiceRegistrar
    {
        /// <summary>
        /// Lets the UI layer plug in its own ITypeEditorService. Unregistering takes no argument,
        /// so there is a single counterpart slot.
        /// </summary>
        void RegisterUiCounterpart(ITypeEditorService uiCounterpart);
        void UnregisterUiCounterpart();
    }
}
