/*
 * Registers and unregisters transaction managers with the implementing transaction control.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Transactions
{
    [Private]
    public interface ITransactionControl
    {
        void Register(ITransactionManager transactionManager);

        void Unregister(ITransactionManager transactionManager);
    }
}
