/*
 * Checks that the undo manager, used through its ITransactionManager interface, refuses a second
 * CreateTransaction with InvalidOperationException while the first transaction is still open.
 */
using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.CommonServices.Undo;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class TransactionTests
    {
        [Fact]
        public void SecondTransactionIsRefused()
        {
            // The using block closes both contexts even when the assertion fails.
            using (var contexts = new CommonServicesContexts())
            {
                var transactions = (ITransactionManager)contexts.Load<IUndoManager>("Siemens.Automation.CommonServices.UndoManager");
                transactions.CreateTransaction();

                Assert.Throws<System.InvalidOperationException>(() => transactions.CreateTransaction());
            }
        }
    }
}
