/*
 * Reports whether a transaction is active and creates new ITransaction instances.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Transactions
{
    [Private]
    public interface ITransactionManager
    {
        bool IsTransactionActive { get; }

        ITransaction CreateTransaction();
    }
}
