/*
 * Supplies the multi-language display name of the context that ITopUndoUnit.DisplayContext
 * returns.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    [InternalUse]
    public interface IUndoDisplayContext
    {
        MultiLanguageString DisplayName { get; }
    }
}
