using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommandHandling
{
    /// <summary>
    /// The logic that executes a command.
    /// </summary>
    internal interface ICommandLogic
    {
        /// <summary>
        /// Updates the UI state of the command.
        /// </summary>
        bool UpdateCommandUI(ICommandUIUpdate updateUi);

        /// <summary>
        /// Executes the command.
        /// </summary>
        CommandResult Execute();

        /// <summary>
        /// Returns the undo behavior of the command.
        /// </summary>
        TargetUndoBehavior GetUndoBehavior();

        /// <summary>
        /// Returns the description of the command.
        /// </summary>
        MultiLanguageString GetDescription();
    }

    /// <summary>
    /// Creates the logic for commands it is responsible for.
    /// </summary>
    internal interface ICommandLogicFactory
    {
        /// <summary>
        /// Creates the logic for the given command.
        /// </summary>
        ICommandLogic CreateCommandLogic(ICommand command);

        /// <summary>
        /// Whether the factory is responsible for the given command.
        /// </summary>
        bool IsResponsible(ICommand command);
    }
}
