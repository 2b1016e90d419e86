using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    using Basics;

    /// <summary>
    /// Allocates functionality for the generation and execution of commands.
    /// 
    /// <para>
    /// Can start both standard commands and these which are composed
    /// out of a series of such.</para>
    /// 
    /// <para>
    /// Commands delegated by the <see cref="ICommandProcessor"/> are executed in a UI process.
    /// Commands executed in an online process are handled specially:
    /// Instead of calling the command target (e.g. the command logic component) directly the
    /// command processor notices which command target is responsible for the command-id and
    /// then builts a call structure and puts it on the router for usage of some external
    /// mechanism which e.g. can transform it into a remote call.</para>
    /// </summary>
    [PublicUse]
    [DlcServiceId("Siemens.Automation.CommonServices.CommandProcessor")]
    public interface ICommandProcessor
    {
        /// <summary>
        /// Creates a command on the basis of an ICommand object.
        /// 
        /// <para>
        /// If the target is not given, it can be derived from the id by a name convention.</para>
        /// </summary>
        /// <param name="id">ID of command to be created.</param>
        /// <returns>Created command.</returns>
        ICommand CreateCommand(string id);

        /// <summary>
        /// Creates a command on the basis of an ICommand object.
        /// 
        /// <para>
        /// If the target is not given, it can be derived from the id by a name convention.</para>
        /// </summary>
        /// <param name="id">ID of command to be created.</param>
        /// <param name="commandObjects">Command objects to be processed by command.</param>
        /// <returns>Created command.</returns>
        ICommand CreateCommand(string id, IList commandObjects);

        /// <summary>
        /// Creates a command on the basis of an ICommand object.
        /// 
        /// <para>
        /// If the target is not given, it can be derived from the id by a name convention.</para>
        /// </summary>
        /// <param name="id">ID of command to be created.</param>
        /// <param name="commandObjects">Command objects to be processed by command.</param>
        /// <param name="arguments">Command arguments.</param>
        /// <returns>Created command.</returns>
        ICommand CreateCommand(string id, IList commandObjects, NameObjectCollection arguments);

        /// <summary>
        /// Creates a command on the basis of an ICommand object.
        /// 
        /// <para>
        /// If the target is not given, it can be derived from the id by
        /// a name convention.</para>
        /// </summary>
        /// <param name="id">ID of command to be created.</param>
        /// <param name="commandObjects">Command objects to be processed bycommand.</param>
        /// <param name="arguments">Command arguments.</param>
        /// <param name="commandTarget">Targeted command cmp.</param>
        /// <returns>Created command.</returns>
        ICommand CreateCommand(string id, IList commandObjects, NameObjectCollection arguments, ICommandTarget commandTarget);

        /// <summary>
        /// Creates a command on the basis of an ICommand object.
        /// 
        /// <para>
        /// If the target is not given, it can be derived from the id by
        /// a name convention.</para>
        /// </summary>
        /// <param name="id">ID of command to be created.</param>
        /// <param name="selectionProvider">Selection provider. </param>
        /// <param name="arguments">Command arguments.</param>
        /// <param name="commandTarget">Targeted command cmp.</param>
        /// <returns>Created command.</returns>
        ICommand CreateCommand(string id, object selectionProvider, NameObjectCollection arguments, ICommandTarget commandTarget);

        /// <summary>
        /// Updates the user interface e.g. enabled/disabled for the commands
        /// that are associated with the commands in the given list and stores
        /// them in the list.
        /// </summary>
        /// <param name="update">Update helper.</param>
        /// <param name="command">Command.</param>
        /// <returns>Updated command.</returns>
        ICommand UpdateUI(ICommandUIUpdate update, ICommand command);

        /// <summary>
        /// Determines the targets of the command and asks them to execute
        /// the command and stores the results in the given commands.
        /// </summary>
        /// <exception cref="System.ApplicationException"> Show standard exception dialog with standard message.</exception>
        /// <exception cref="System.OperationCanceledException">Show standard exception dialog with standard message.</exception>
        /// <exception cref="Siemens.Automation.Basics.RecoverableException">If thrown, exception dialog would show Siemens.Automation.Basics.RecoverableException.ToString().</exception>
        /// <exception cref="System.SystemException"> Show standard exception dialog with standard message.</exception>
        /// <param name="cmd">Command.</param>
        /// <returns>Executed command.</returns>
        ICommand Execute(ICommand cmd);

        /// <summary>
        /// Determines the targets of the command and asks them to execute
        /// the command and stores the results in the given commands.
        /// </summary>
        /// <exception cref="System.ApplicationException"> Show standard exception dialog with standard message.</exception>
        /// <exception cref="System.OperationCanceledException">Show standard exception dialog with standard message.</exception>
        /// <exception cref="Siemens.Automation.Basics.RecoverableException">If thrown, exception dialog would show Siemens.Automation.Basics.RecoverableException.ToString().</exception>
        /// <exception cref="System.SystemException"> Show standard exception dialog with standard message.</exception>
        /// <param name="command">Command.</param>
        /// <param name="commandProcessingStrategy">Command processing strategy.</param>
        /// <returns>Executed command.</returns>
        ICommand Execute(ICommand command, CommandProcessingStrategy commandProcessingStrategy);

        /// <summary>
        /// The CommandProcessor composes a MemberwiseClone of the generated multicommand. For that reason
        /// we cannot hand over the transaction state with the following command to the CommandProcessor.
        /// Therefore we hand it over with a call to this function.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="title">Multicommand title.</param>
        void StartMultiCommand(ICommand command, MultiLanguageString title);

        /// <summary>
        /// Aborts an already started multicommand. See also EndMultiCommand.
        /// </summary>
        /// <param name="command">Multicommand.</param>
        void AbortMultiCommand(ICommand command);

        /// <summary>
        /// In case you start a MultiCommand on your own without the CommandProcessor, use this call to finish your company.
        /// </summary>
        /// <param name="command">Multicommand.</param>
        void EndMultiCommand(ICommand command);

        /// <summary>
        /// In case you start a MultiCommand on your own without the CommandProcessor, and you did not use the
        /// StartMultiCommand function to transfer the title, use this call to finish your company.
        /// </summary>
        /// <param name="command">Multicommand.</param>
        /// <param name="title">Multicommand title.</param>
        void EndMultiCommand(ICommand command, MultiLanguageString title);

        /// <summary>
        /// Event that is raised before a command is executed in online process.
        /// </summary>
        event CommandCancelEventHandler OnlineExecuting;

        /// <summary>
        /// Event that is raised directly after a command has been executed in online process.
        /// </summary>
        /// <remarks>
        /// This event is not as relevant as others because it is designed for command that will
        /// eventually be replaced by some specialized interfaces.
        /// </remarks>
        event CommandCancelEventHandler OnlineExecuted;

        /// <summary>
        /// Event that is raised before data is stored.
        /// </summary>
        event CommandCancelEventHandler CommitChanges;

        /// <summary>
        /// Event that is raised before a command is executed.
        /// </summary>
        event CommandCancelEventHandler Executing;

        /// <summary>
        /// Event that is raised before long running commands are executed.
        /// </summary>
        event CommandCancelEventHandler LongRunningExecuting;

        /// <summary>
        /// Event that is raised after long running commands were executed.
        /// </summary>
        event CommandCancelEventHandler LongRunningExecuted;

        /// <summary>
        /// Event that is raised after a command was executed.
        /// </summary>
        event CommandCancelEventHandler Executed;

        /// <summary>
        /// Contains whether command is being executed or not.
        /// </summary>
        bool IsCommandBeingExecuted { get; }

        /// <summary>
        /// Contains whether multicommand is being executed or not.
        /// </summary>
        bool IsMultiCommandBeingExecuted { get; }

        /// <summary>
        /// Gets decision table.
        /// </summary>
        IDecisionTable DecisionTable { get; }

        /// <summary>
        /// Finds all command info's having the ID of the parameter cmd.
        /// </summary>
        /// <param name="cmd">Identifying command.</param>
        /// <returns>Array of command info's.</returns>
        ICommandInfo[] FindCommandInfo(ICommand cmd);

        /// <summary>
        /// Clones command that is handed over as parameter. To avoid sideeffects of the change
        /// of transaction state of the single commands in a multicommand, the CommandProcessor
        /// does compose a MemberwiseClone of the command. With this you can avoid that the
        /// contents of the command change with changes of the transaction situation.
        /// </summary>
        /// <param name="cmd">Command.</param>
        /// <param name="commandId">Command id of cloned command.</param>
        /// <returns>Cloned command.</returns>
        ICommand CloneCommand(ICommand cmd, string commandId = null);
    }
}
