/*
 * Raises StackChangedEvent and holds a default and a prioritized location navigator provider. Each
 * provider is registered by passing it in and removed by a parameterless unregister call that
 * names no provider.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    [InternalUse]
    public interface IUndoUISupport
    {
        event StackChangedEventHandler StackChangedEvent;

        void RegisterDefaultLocationNavigatorProvider(IUndoLocationNavigatorProvider provider);
        void UnregisterDefaultLocationNavigatorProvider();

        void RegisterPriorizedLocationNavigatorProvider(IUndoLocationNavigatorProvider provider);
        void UnregisterPriorizedLocationNavigatorProvider();
    }
}
