using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.CommonServices.Undo;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class TransactionTests : System.IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private readonly IUndoManager m_UndoManager;
        private readonly ITransactionManager m_TransactionManager;
        private readonly TestCommandTarget m_Target;

        public TransactionTests()
        {
            m_UndoManager = m_Contexts.Load<IUndoManager>("Siemens.Automation.CommonServices.UndoManager");
            m_TransactionManager = (ITransactionManager)m_UndoManager;
            m_Target = new TestCommandTarget(m_UndoManager);
        }

        public void Dispose() => m_Contexts.Dispose();


        [Fact]
        public void CommittedTransactionCanBeUndone()
        {
            ITransaction transaction = m_TransactionManager.CreateTransaction();
            Assert.True(m_TransactionManager.IsTransactionActive);
            m_Target.Append("a");
            transaction.Commit(false);

            Assert.False(m_TransactionManager.IsTransactionActive);
            Assert.Equal(new[] { "a" }, m_Target.Values);
            Assert.True(((UndoManager)m_UndoManager).Undo());
            Assert.Empty(m_Target.Values);
        }

        [Fact]
        public void RolledBackTransactionLeavesNothing()
        {
            ITransaction transaction = m_TransactionManager.CreateTransaction();
            m_Target.Append("a");
            m_Target.Append("b");
            transaction.Rollback();

            Assert.Empty(m_Target.Values);
            Assert.False(((UndoManager)m_UndoManager).Undo());
        }

        [Fact]
        public void SecondTransactionIsRefused()
        {
            m_TransactionManager.CreateTransaction();

            Assert.Throws<System.InvalidOperationException>(() => m_TransactionManager.CreateTransaction());
        }
    }
}
