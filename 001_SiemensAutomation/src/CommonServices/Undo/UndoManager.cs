using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// The undo manager of a working context (DLC "Siemens.Automation.CommonServices.UndoManager").
    /// </summary>
    /// <remarks>
    /// Undo units are recorded in a <see cref="ITransaction"/> that the command processor opens for
    /// each undoable command; its commit puts them on the undo stack as one entry. Undo and redo run
    /// as the commands "Common.Undo" and "Common.Redo": the units of the top entry are done from the
    /// last to the first, and the units they add while doing so form the entry of the opposite stack.
    /// </remarks>
    [Private]
    public sealed class UndoManager : IDlc, IUndoManager, ITransactionManager, ICommandTarget
    {
        private const string s_UndoCommandId = "Common.Undo";
        private const string s_RedoCommandId = "Common.Redo";

        private IWorkingContext m_WorkingContext;
        private readonly Stack<TopUndoUnit> m_UndoStack = new Stack<TopUndoUnit>();
        private readonly Stack<TopUndoUnit> m_RedoStack = new Stack<TopUndoUnit>();
        private Transaction m_ActiveTransaction;
        private List<IUndoUnit> m_Recording;
        private UndoManagerState m_State = UndoManagerState.Base;
        private UndoActionPhase m_UndoActionPhase = UndoActionPhase.None;

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
            Clear();
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            IDlc clone = new UndoManager();
            clone.Attach(workingContext);
            return clone;
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return "UndoManager"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #endregion IDlc

        #region IUndoManager

        /// <summary>
        /// Adds the unit to the open transaction or the running undo/redo; outside both it becomes an
        /// entry of its own on the undo stack.
        /// </summary>
        public bool Add(IUndoUnit undoUnit)
        {
            if (undoUnit == null)
            {
                throw new ArgumentNullException(nameof(undoUnit));
            }
            if (m_Recording != null)
            {
                m_Recording.Add(undoUnit);
                return true;
            }
            m_UndoStack.Push(new TopUndoUnit(null, new List<IUndoUnit> { undoUnit }));
            m_RedoStack.Clear();
            return true;
        }

        /// <summary>
        /// Model changes are allowed unless an undo or redo is running.
        /// </summary>
        public bool ModelChangesAllowed
        {
            get { return m_State == UndoManagerState.Base || m_State == UndoManagerState.Doing; }
        }

        /// <summary>
        /// The step of the running undo or redo, None when idle.
        /// </summary>
        public UndoActionPhase UndoActionPhase
        {
            get { return m_UndoActionPhase; }
        }

        /// <summary>
        /// Raised before the units of an undo or redo are done.
        /// </summary>
        public event UndoEventHandler Executing;

        /// <summary>
        /// Raised after the units of an undo or redo are done.
        /// </summary>
        public event UndoEventHandler DataChangesExecuted;

        /// <summary>
        /// Raised when the undo or redo has ended.
        /// </summary>
        public event UndoEventHandler Executed;

        #endregion IUndoManager

        #region ITransactionManager

        /// <summary>
        /// True while a transaction is open.
        /// </summary>
        public bool IsTransactionActive
        {
            get { return m_ActiveTransaction != null; }
        }

        /// <summary>
        /// Opens a transaction that records the undo units added until it is committed or rolled back.
        /// </summary>
        /// <exception cref="InvalidOperationException">A transaction is already open.</exception>
        public ITransaction CreateTransaction()
        {
            if (m_ActiveTransaction != null)
            {
                throw new InvalidOperationException("A transaction is already active.");
            }
            m_ActiveTransaction = new Transaction(this);
            m_Recording = m_ActiveTransaction.Units;
            m_State = UndoManagerState.Doing;
            return m_ActiveTransaction;
        }

        #endregion ITransactionManager

        #region Internal methods

        /// <summary>
        /// True when there is an entry to undo.
        /// </summary>
        internal bool CanUndo
        {
            get { return m_UndoStack.Count > 0; }
        }

        /// <summary>
        /// True when there is an entry to redo.
        /// </summary>
        internal bool CanRedo
        {
            get { return m_RedoStack.Count > 0; }
        }

        /// <summary>
        /// Ends the given transaction: a commit puts its units on the undo stack (and drops the
        /// redo stack), a rollback does them at once and drops what they record.
        /// </summary>
        internal void EndTransaction(Transaction transaction, bool commit, bool isUndoOrRedo)
        {
            if (!ReferenceEquals(transaction, m_ActiveTransaction))
            {
                throw new InvalidOperationException("The transaction is not the active one.");
            }
            m_ActiveTransaction = null;
            m_Recording = null;
            m_State = UndoManagerState.Base;

            if (commit)
            {
                if (!isUndoOrRedo && transaction.Units.Count > 0)
                {
                    m_UndoStack.Push(new TopUndoUnit(transaction.Description, transaction.Units));
                    m_RedoStack.Clear();
                }
                return;
            }

            m_Recording = new List<IUndoUnit>();
            m_State = UndoManagerState.Undoing;
            try
            {
                DoUnits(transaction.Units);
            }
            finally
            {
                m_Recording = null;
                m_State = UndoManagerState.Base;
            }
        }

        /// <summary>
        /// Drops both stacks, as a command that breaks the undo chain requires.
        /// </summary>
        internal void Clear()
        {
            m_UndoStack.Clear();
            m_RedoStack.Clear();
        }

        /// <summary>
        /// Undoes the top entry of the undo stack; false if there is none.
        /// </summary>
        internal bool Undo()
        {
            if (m_UndoStack.Count == 0)
            {
                return false;
            }
            m_RedoStack.Push(Run(m_UndoStack.Pop(), UndoAction.Undo, UndoManagerState.Undoing));
            return true;
        }

        /// <summary>
        /// Redoes the top entry of the redo stack; false if there is none.
        /// </summary>
        internal bool Redo()
        {
            if (m_RedoStack.Count == 0)
            {
                return false;
            }
            m_UndoStack.Push(Run(m_RedoStack.Pop(), UndoAction.Redo, UndoManagerState.Redoing));
            return true;
        }

        #endregion Internal methods

        #region ICommandTarget

        bool ICommandTarget.IsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            return command.CommandID == s_UndoCommandId || command.CommandID == s_RedoCommandId;
        }

        bool ICommandTarget.UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }
            if (command.CommandID == s_UndoCommandId)
            {
                updateUi.Enabled = CanUndo;
                return true;
            }
            if (command.CommandID == s_RedoCommandId)
            {
                updateUi.Enabled = CanRedo;
                return true;
            }
            return false;
        }

        CommandResult ICommandTarget.Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            bool done = false;
            if (command.CommandID == s_UndoCommandId)
            {
                done = Undo();
            }
            else if (command.CommandID == s_RedoCommandId)
            {
                done = Redo();
            }
            return new CommandResult(done ? CommandReturnCodes.Handled : CommandReturnCodes.NotHandled);
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            // Undo and redo record into the opposite stack themselves, so no transaction is opened.
            return TargetUndoBehavior.IgnoreUndo;
        }

        string ICommandTarget.CreateMacro(ICommand command)
        {
            return null;
        }

        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            TopUndoUnit top = null;
            if (command != null && command.CommandID == s_UndoCommandId && m_UndoStack.Count > 0)
            {
                top = m_UndoStack.Peek();
            }
            else if (command != null && command.CommandID == s_RedoCommandId && m_RedoStack.Count > 0)
            {
                top = m_RedoStack.Peek();
            }
            simpleDescription = top == null ? null : top.Description;
            detailedDescription = null;
            tooltipText = null;
        }

        #endregion ICommandTarget

        #region Private methods

        private TopUndoUnit Run(TopUndoUnit entry, UndoAction action, UndoManagerState state)
        {
            List<IUndoUnit> recorded = new List<IUndoUnit>();
            m_State = state;
            m_UndoActionPhase = UndoActionPhase.Executing;
            m_Recording = recorded;
            try
            {
                Executing?.Invoke(this, new UndoEventArgs(action));
                DoUnits(entry.Units);
                DataChangesExecuted?.Invoke(this, new UndoEventArgs(action));
                m_UndoActionPhase = UndoActionPhase.NavigatingAfterExecution;
                Executed?.Invoke(this, new UndoEventArgs(action));
            }
            finally
            {
                m_Recording = null;
                m_UndoActionPhase = UndoActionPhase.None;
                m_State = UndoManagerState.Base;
            }
            return new TopUndoUnit(entry.Description, recorded);
        }

        private void DoUnits(List<IUndoUnit> units)
        {
            for (int i = units.Count - 1; i >= 0; i--)
            {
                if (!units[i].Do(this))
                {
                    // A failed unit leaves the model in a state the stacks no longer describe.
                    Clear();
                    throw new InvalidOperationException("An undo unit failed.");
                }
            }
        }

        #endregion Private methods
    }
}
