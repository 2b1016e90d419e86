using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// The command processor of a working context (DLC "Siemens.Automation.CommonServices.CommandProcessor").
    /// </summary>
    /// <remarks>
    /// <para>
    /// A command goes to the first responsible target: the one given with the command, then the
    /// targets registered through <see cref="ICommandRouter"/> (most specific routing level first,
    /// each only for the ids of its filter), then the dedicated frame application and object frame
    /// targets, then the command target DLCs of the registry (among them the undo manager, for
    /// "Common.Undo" and "Common.Redo").</para>
    /// <para>
    /// Before the target runs, the access control of the context is asked; a denied command and a
    /// data changing command under read-only access are blocked. An undoable command runs in a
    /// transaction of the undo manager, which is committed if the target handled the command and
    /// rolled back otherwise; the commands of a multi command share one transaction.</para>
    /// </remarks>
    [Private]
    public sealed class CommandProcessor : IDlc, ICommandProcessorInternal, ICommandProcessorTopMultiCommandEvents, ICommandRouter, ITransactionControl
    {
        private const string s_AccessControlId = "Siemens.Automation.CommonServices.AccessControl";
        private const string s_CommandTargetAccessControlId = "Siemens.Automation.CommonServices.AccessControl.CommandTargetAccessControl";
        private const string s_UndoManagerId = "Siemens.Automation.CommonServices.UndoManager";

        private IWorkingContext m_WorkingContext;
        private readonly List<RegisteredTarget> m_Targets = new List<RegisteredTarget>();
        private readonly List<ITransactionManager> m_TransactionManagers = new List<ITransactionManager>();
        private readonly Stack<MultiCommand> m_MultiCommands = new Stack<MultiCommand>();
        private DecisionTable m_DecisionTable;
        private int m_ExecutionDepth;
        private bool m_IsUpdateUiExecuting;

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
            m_Targets.Clear();
            m_TransactionManagers.Clear();
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            IDlc clone = new CommandProcessor();
            clone.Attach(workingContext);
            return clone;
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return "CommandProcessor"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #endregion IDlc

        #region ICommandProcessor

        /// <summary>
        /// Creates a command with the given id.
        /// </summary>
        public ICommand CreateCommand(string id)
        {
            return CreateCommand(id, null, null, null);
        }

        /// <summary>
        /// Creates a command with the given id and command objects.
        /// </summary>
        public ICommand CreateCommand(string id, IList commandObjects)
        {
            return CreateCommand(id, commandObjects, null, null);
        }

        /// <summary>
        /// Creates a command with the given id, command objects and arguments.
        /// </summary>
        public ICommand CreateCommand(string id, IList commandObjects, NameObjectCollection arguments)
        {
            return CreateCommand(id, commandObjects, arguments, null);
        }

        /// <summary>
        /// Creates a command for the given target; without one the command is routed on execution.
        /// </summary>
        public ICommand CreateCommand(string id, IList commandObjects, NameObjectCollection arguments, ICommandTarget commandTarget)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            return new Command(id, commandObjects, arguments, commandTarget, m_WorkingContext);
        }

        /// <summary>
        /// Creates a command whose command objects are the selection of the given provider (a list),
        /// which is also the command's context object.
        /// </summary>
        public ICommand CreateCommand(string id, object selectionProvider, NameObjectCollection arguments, ICommandTarget commandTarget)
        {
            ICommand command = CreateCommand(id, selectionProvider as IList, arguments, commandTarget);
            command.ContextObject = selectionProvider;
            return command;
        }

        /// <summary>
        /// Asks the target of the command to update the UI; without a target the command is disabled.
        /// </summary>
        public ICommand UpdateUI(ICommandUIUpdate update, ICommand command)
        {
            if (update == null)
            {
                throw new ArgumentNullException(nameof(update));
            }
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            m_IsUpdateUiExecuting = true;
            try
            {
                ICommandTarget target = FindTarget(command);
                if (target == null || !target.UpdateCommandUI(command, update))
                {
                    update.Enabled = false;
                }
            }
            finally
            {
                m_IsUpdateUiExecuting = false;
            }
            return command;
        }

        /// <summary>
        /// Executes the command at its target; the result is stored in the command.
        /// </summary>
        public ICommand Execute(ICommand cmd)
        {
            return Execute(cmd, CommandProcessingStrategy.None);
        }

        /// <summary>
        /// Executes the command at its target; the result is stored in the command. A recoverable
        /// exception of the target is returned in the result.
        /// </summary>
        public ICommand Execute(ICommand command, CommandProcessingStrategy commandProcessingStrategy)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (command.WorkingContext == null)
            {
                command.WorkingContext = m_WorkingContext;
            }

            CommandCancelEventArgs args = new CommandCancelEventArgs(command);
            Raise(Executing, args);
            if (m_MultiCommands.Count > 0)
            {
                Raise(SubCommandExecuting, args);
            }
            if (args.Cancel)
            {
                command.CommandResult = new CommandResult(CommandReturnCodes.NotHandled);
                return command;
            }

            m_ExecutionDepth++;
            try
            {
                command.CommandResult = ExecuteAtTarget(command);
            }
            finally
            {
                m_ExecutionDepth--;
                Raise(Executed, new CommandCancelEventArgs(command));
            }
            return command;
        }

        /// <summary>
        /// Starts a multi command: the commands executed until it ends share one transaction.
        /// </summary>
        public void StartMultiCommand(ICommand command, MultiLanguageString title)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (m_MultiCommands.Count == 0)
            {
                Raise(TopMulticommandExecuting, new CommandCancelEventArgs(command));
            }
            MultiCommand multiCommand = new MultiCommand(command, title);
            ITransactionManager transactionManager = GetTransactionManager();
            if (transactionManager != null && !transactionManager.IsTransactionActive)
            {
                multiCommand.Transaction = transactionManager.CreateTransaction();
            }
            m_MultiCommands.Push(multiCommand);
        }

        /// <summary>
        /// Aborts the multi command: what its commands changed is rolled back.
        /// </summary>
        public void AbortMultiCommand(ICommand command)
        {
            MultiCommand multiCommand = PopMultiCommand(command);
            if (multiCommand.Transaction != null)
            {
                multiCommand.Transaction.Rollback();
            }
            RaiseTopMultiCommandExecuted(command);
        }

        /// <summary>
        /// Ends the multi command under the title given at its start.
        /// </summary>
        public void EndMultiCommand(ICommand command)
        {
            EndMultiCommand(command, null);
        }

        /// <summary>
        /// Ends the multi command: what its commands changed becomes one undo entry with the title.
        /// </summary>
        public void EndMultiCommand(ICommand command, MultiLanguageString title)
        {
            MultiCommand multiCommand = PopMultiCommand(command);
            if (multiCommand.Transaction != null)
            {
                CommitTransaction(multiCommand.Transaction, command, title ?? multiCommand.Title);
            }
            RaiseTopMultiCommandExecuted(command);
        }

        /// <summary>
        /// Never raised: no command runs in an online process here.
        /// </summary>
        public event CommandCancelEventHandler OnlineExecuting;

        /// <summary>
        /// Never raised: no command runs in an online process here.
        /// </summary>
        public event CommandCancelEventHandler OnlineExecuted;

        /// <summary>
        /// Raised before the changes of a command are committed.
        /// </summary>
        public event CommandCancelEventHandler CommitChanges;

        /// <summary>
        /// Raised before a command is executed; a handler may cancel it.
        /// </summary>
        public event CommandCancelEventHandler Executing;

        /// <summary>
        /// Raised before a long running command is executed.
        /// </summary>
        public event CommandCancelEventHandler LongRunningExecuting;

        /// <summary>
        /// Raised after a long running command was executed.
        /// </summary>
        public event CommandCancelEventHandler LongRunningExecuted;

        /// <summary>
        /// Raised after a command was executed.
        /// </summary>
        public event CommandCancelEventHandler Executed;

        /// <summary>
        /// Raised before the topmost multi command starts.
        /// </summary>
        public event CommandCancelEventHandler TopMulticommandExecuting;

        /// <summary>
        /// Raised after the topmost multi command has ended.
        /// </summary>
        public event CommandCancelEventHandler TopMulticommandExecuted;

        /// <summary>
        /// Raised before a command of a multi command is executed.
        /// </summary>
        public event CommandCancelEventHandler SubCommandExecuting;

        /// <summary>
        /// True while a command is executed.
        /// </summary>
        public bool IsCommandBeingExecuted
        {
            get { return m_ExecutionDepth > 0; }
        }

        /// <summary>
        /// True between the start and the end of a multi command.
        /// </summary>
        public bool IsMultiCommandBeingExecuted
        {
            get { return m_MultiCommands.Count > 0; }
        }

        /// <summary>
        /// The decision table of this processor.
        /// </summary>
        public IDecisionTable DecisionTable
        {
            get
            {
                if (m_DecisionTable == null)
                {
                    m_DecisionTable = new DecisionTable();
                }
                return m_DecisionTable;
            }
        }

        /// <summary>
        /// The command info of the command, if it carries one.
        /// </summary>
        public ICommandInfo[] FindCommandInfo(ICommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            return cmd.CommandInfo == null ? new ICommandInfo[0] : new[] { cmd.CommandInfo };
        }

        /// <summary>
        /// A memberwise copy of the command, optionally under another id.
        /// </summary>
        public ICommand CloneCommand(ICommand cmd, string commandId = null)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            Command command = cmd as Command;
            if (command != null)
            {
                return command.Clone(commandId);
            }
            ICommand clone = new Command(commandId ?? cmd.CommandID, cmd.CommandObjects, cmd.Arguments, cmd.CommandTarget, cmd.WorkingContext);
            clone.ContextObject = cmd.ContextObject;
            clone.CommandInfo = cmd.CommandInfo;
            clone.CommandResult = cmd.CommandResult;
            return clone;
        }

        int ICommandProcessorInternal.SynchronizerJobId
        {
            get { return 0; }
        }

        bool ICommandProcessorInternal.IsUpdateUiExecuting
        {
            get { return m_IsUpdateUiExecuting; }
        }

        #endregion ICommandProcessor

        #region ICommandRouter

        /// <summary>
        /// Registers a target at a routing level; with a filter it is asked only for those ids.
        /// </summary>
        public void RegisterCommandTarget(CommandRoutingLevel level, ICommandTarget cmdTarget, string[] filter)
        {
            if (cmdTarget == null)
            {
                throw new ArgumentNullException(nameof(cmdTarget));
            }
            RegisteredTarget entry = new RegisteredTarget(level, cmdTarget, filter);
            int index = m_Targets.FindIndex(t => t.Level > level);
            m_Targets.Insert(index < 0 ? m_Targets.Count : index, entry);
        }

        /// <summary>
        /// Removes every registration of the target.
        /// </summary>
        public void UnregisterCommandTarget(ICommandTarget cmdTarget)
        {
            m_Targets.RemoveAll(t => ReferenceEquals(t.Target, cmdTarget));
        }

        /// <summary>
        /// Asked after the registered targets and the frame application target.
        /// </summary>
        public ICommandTarget DedicatedObjectFrameTarget { get; set; }

        /// <summary>
        /// Asked after the registered targets.
        /// </summary>
        public ICommandTarget DedicatedFrameApplicationTarget { get; set; }

        /// <summary>
        /// The focused component.
        /// </summary>
        public object FocusedComponent { get; set; }

        /// <summary>
        /// The id of the focused component.
        /// </summary>
        public string FocusedComponentId { get; set; }

        /// <summary>
        /// The active component.
        /// </summary>
        public object ActiveComponent { get; set; }

        #endregion ICommandRouter

        #region ITransactionControl

        /// <summary>
        /// A registered transaction manager is used instead of the undo manager's.
        /// </summary>
        public void Register(ITransactionManager transactionManager)
        {
            if (transactionManager == null)
            {
                throw new ArgumentNullException(nameof(transactionManager));
            }
            m_TransactionManagers.Add(transactionManager);
        }

        /// <summary>
        /// Removes a registered transaction manager.
        /// </summary>
        public void Unregister(ITransactionManager transactionManager)
        {
            m_TransactionManagers.Remove(transactionManager);
        }

        #endregion ITransactionControl

        #region Private methods

        private CommandResult ExecuteAtTarget(ICommand command)
        {
            ICommandTarget target = FindTarget(command);
            if (target == null)
            {
                return new CommandResult(CommandReturnCodes.NotHandled);
            }

            TargetUndoBehavior undoBehavior = target.GetUndoBehavior(command);
            CommandResult blocked;
            if (!IsAuthorized(command, target, undoBehavior, out blocked))
            {
                return blocked;
            }

            ITransaction transaction = null;
            if (undoBehavior == TargetUndoBehavior.CanUndo)
            {
                ITransactionManager transactionManager = GetTransactionManager();
                if (transactionManager != null && !transactionManager.IsTransactionActive)
                {
                    transaction = transactionManager.CreateTransaction();
                }
            }

            CommandResult result;
            try
            {
                result = target.Execute(command);
            }
            catch (RecoverableException exception)
            {
                transaction?.Rollback();
                return new CommandResult(CommandReturnCodes.ErrorAbort, null, exception);
            }
            catch
            {
                transaction?.Rollback();
                throw;
            }

            if (transaction != null)
            {
                if (result.ReturnCode == CommandReturnCodes.Handled)
                {
                    MultiLanguageString description;
                    MultiLanguageString detailedDescription;
                    MultiLanguageString tooltipText;
                    target.GetDescription(command, out description, out detailedDescription, out tooltipText);
                    CommitTransaction(transaction, command, description);
                }
                else
                {
                    transaction.Rollback();
                }
            }
            if (undoBehavior == TargetUndoBehavior.BreakUndo || undoBehavior == TargetUndoBehavior.BreakUndoSilently)
            {
                (LoadUndoManager() as UndoManager)?.Clear();
            }
            return result;
        }

        private bool IsAuthorized(ICommand command, ICommandTarget target, TargetUndoBehavior undoBehavior, out CommandResult blocked)
        {
            blocked = new CommandResult(CommandReturnCodes.Blocked);
            IAccessControl accessControl = m_WorkingContext.DlcManager.Load(s_AccessControlId, false) as IAccessControl;
            if (accessControl == null)
            {
                return true;
            }
            AccessControlResult result = accessControl.RequestAuthorization(command);

            ICommandTargetAccessControl targetAccessControl = ServiceProviderHelper.AccessService<ICommandTargetAccessControl>(
                m_WorkingContext.DlcManager.Load(s_CommandTargetAccessControlId, false));
            if (targetAccessControl != null)
            {
                result = new AccessControlResult(result, targetAccessControl.RequestAuthorization(command, target));
            }

            bool changesData = undoBehavior != TargetUndoBehavior.IgnoreUndo;
            if (result.Access == AccessRight.AccessDenied || (result.Access == AccessRight.ReadOnlyAccess && changesData))
            {
                if (targetAccessControl != null && result.CommandTargetAccessControlResult.Access != AccessRight.NotRequired)
                {
                    blocked.Exception = targetAccessControl.CreateUserException(command, result.CommandTargetAccessControlResult);
                }
                return false;
            }
            return true;
        }

        private void CommitTransaction(ITransaction transaction, ICommand command, MultiLanguageString description)
        {
            Raise(CommitChanges, new CommandCancelEventArgs(command));
            Transaction undoTransaction = transaction as Transaction;
            if (undoTransaction != null)
            {
                undoTransaction.Description = description;
            }
            transaction.Commit(false);
        }

        private ICommandTarget FindTarget(ICommand command)
        {
            if (command.CommandTarget != null && command.CommandTarget.IsResponsible(command))
            {
                return command.CommandTarget;
            }
            foreach (RegisteredTarget entry in m_Targets.ToArray())
            {
                if (entry.Accepts(command.CommandID) && entry.Target.IsResponsible(command))
                {
                    return entry.Target;
                }
            }
            foreach (ICommandTarget dedicated in new[] { DedicatedFrameApplicationTarget, DedicatedObjectFrameTarget })
            {
                if (dedicated != null && dedicated.IsResponsible(command))
                {
                    return dedicated;
                }
            }
            return FindTargetDlc(command);
        }

        /// <summary>
        /// The first command target among the DLCs that the registry enters for <see cref="ICommandTarget"/>
        /// (the undo manager is one of them) that is responsible for the command.
        /// </summary>
        private ICommandTarget FindTargetDlc(ICommand command)
        {
            if (m_WorkingContext == null)
            {
                return null;
            }
            IDlcManager dlcManager = m_WorkingContext.DlcManager;
            DlcLoadFilter filter = new DlcLoadFilter();
            filter.InterfaceIds = new[] { typeof(ICommandTarget).FullName };
            foreach (IDlcMetaInfo dlcMetaInfo in dlcManager.FindDlcMetaInfos(filter))
            {
                ICommandTarget target = dlcManager.Load(dlcMetaInfo.ServiceId, false) as ICommandTarget;
                if (target != null && target.IsResponsible(command))
                {
                    return target;
                }
            }
            return null;
        }

        private ITransactionManager GetTransactionManager()
        {
            if (m_TransactionManagers.Count > 0)
            {
                return m_TransactionManagers[m_TransactionManagers.Count - 1];
            }
            return LoadUndoManager() as ITransactionManager;
        }

        private IDlc LoadUndoManager()
        {
            return m_WorkingContext == null ? null : m_WorkingContext.DlcManager.Load(s_UndoManagerId, false);
        }

        private MultiCommand PopMultiCommand(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (m_MultiCommands.Count == 0 || !ReferenceEquals(m_MultiCommands.Peek().Command, command))
            {
                throw new InvalidOperationException("The command is not the running multi command.");
            }
            return m_MultiCommands.Pop();
        }

        private void RaiseTopMultiCommandExecuted(ICommand command)
        {
            if (m_MultiCommands.Count == 0)
            {
                Raise(TopMulticommandExecuted, new CommandCancelEventArgs(command));
            }
        }

        private void Raise(CommandCancelEventHandler handler, CommandCancelEventArgs args)
        {
            handler?.Invoke(this, args);
        }

        #endregion Private methods

        #region Nested types

        /// <summary>
        /// A target registered through <see cref="ICommandRouter.RegisterCommandTarget"/>.
        /// </summary>
        private sealed class RegisteredTarget
        {
            internal readonly CommandRoutingLevel Level;
            internal readonly ICommandTarget Target;
            private readonly string[] m_Filter;

            internal RegisteredTarget(CommandRoutingLevel level, ICommandTarget target, string[] filter)
            {
                Level = level;
                Target = target;
                m_Filter = filter;
            }

            internal bool Accepts(string commandId)
            {
                return m_Filter == null || m_Filter.Length == 0 || Array.IndexOf(m_Filter, commandId) >= 0;
            }
        }

        /// <summary>
        /// A running multi command and the transaction its commands share.
        /// </summary>
        private sealed class MultiCommand
        {
            internal readonly ICommand Command;
            internal readonly MultiLanguageString Title;
            internal ITransaction Transaction;

            internal MultiCommand(ICommand command, MultiLanguageString title)
            {
                Command = command;
                Title = title;
            }
        }

        #endregion Nested types
    }
}
