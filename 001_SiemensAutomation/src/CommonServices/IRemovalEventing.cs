/*
 * Handlers for removing a single message or clearing the whole list; they are installed through
 * IMessageListInternal.SetRemovalHandlers.
 */
namespace Siemens.Automation.CommonServices
{
    interface IRemovalEventing
    {
        void OnRemove(IMessageCell message);
        void OnClear();
    }
}
