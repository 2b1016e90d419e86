/*
 * Transaction contract with a one-step Commit, a Rollback, and a two-step commit in which
 * BeginCommit returns a CommitToken that is later passed to CompleteCommit or AbortCommit.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Transactions
{
    [Private]
    public interface ITransaction
    {
        void Commit(bool isUndoOrRedo);

        void Rollback();

        CommitToken BeginCommit(bool isUndoRedo);

        void CompleteCommit(CommitToken commitToken);

        void AbortCommit(CommitToken commitToken);
    }
}
