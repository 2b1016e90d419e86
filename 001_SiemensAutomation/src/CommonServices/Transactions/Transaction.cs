using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Transactions
{
    /// <summary>
    /// A transaction of the <see cref="UndoManager"/>: it collects the undo units that are added
    /// while it is open. Commit hands them to the undo stack as one entry, Rollback undoes them at once.
    /// </summary>
    [Private]
    internal sealed class Transaction : ITransaction
    {
        private readonly UndoManager m_UndoManager;
        private readonly List<IUndoUnit> m_Units = new List<IUndoUnit>();
        private MultiLanguageString m_Description;
        private CommitToken m_CommitToken;
        private bool m_IsUndoRedo;
        private bool m_IsClosed;

        internal Transaction(UndoManager undoManager)
        {
            m_UndoManager = undoManager;
        }

        /// <summary>
        /// The units added while the transaction is open, in the order they were added.
        /// </summary>
        internal List<IUndoUnit> Units
        {
            get { return m_Units; }
        }

        /// <summary>
        /// The description under which the committed units appear on the undo stack.
        /// </summary>
        internal MultiLanguageString Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Ends the transaction and puts its units on the undo stack, unless it ran for an undo or redo.
        /// </summary>
        public void Commit(bool isUndoOrRedo)
        {
            CheckOpen();
            m_IsClosed = true;
            m_UndoManager.EndTransaction(this, true, isUndoOrRedo);
        }

        /// <summary>
        /// Ends the transaction and undoes every unit it collected.
        /// </summary>
        public void Rollback()
        {
            CheckOpen();
            m_IsClosed = true;
            m_UndoManager.EndTransaction(this, false, false);
        }

        /// <summary>
        /// First step of a two-step commit; the returned token completes or aborts it.
        /// </summary>
        public CommitToken BeginCommit(bool isUndoRedo)
        {
            CheckOpen();
            if (m_CommitToken != null)
            {
                throw new InvalidOperationException("The commit of this transaction has already begun.");
            }
            m_IsUndoRedo = isUndoRedo;
            m_CommitToken = new CommitToken();
            return m_CommitToken;
        }

        /// <summary>
        /// Completes the commit begun with <see cref="BeginCommit"/>.
        /// </summary>
        public void CompleteCommit(CommitToken commitToken)
        {
            CheckToken(commitToken);
            Commit(m_IsUndoRedo);
        }

        /// <summary>
        /// Aborts the commit begun with <see cref="BeginCommit"/>; the transaction is rolled back.
        /// </summary>
        public void AbortCommit(CommitToken commitToken)
        {
            CheckToken(commitToken);
            Rollback();
        }

        private void CheckToken(CommitToken commitToken)
        {
            if (commitToken == null || !ReferenceEquals(commitToken, m_CommitToken))
            {
                throw new ArgumentException("The token does not belong to this transaction.", nameof(commitToken));
            }
        }

        private void CheckOpen()
        {
            if (m_IsClosed)
            {
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            }
        }
    }
}
