/*
 * Registers and unregisters a bulk logging gate on a message list, and refreshes the list's view.
 */
namespace Siemens.Automation.CommonServices
{
    internal interface IMessageListForBulkLoggingGate
    {
        void RegisterBulkLoggingGate();
        void RefreshMessageListView();
        void UnregisterBulkLoggingGate();
    }
}
