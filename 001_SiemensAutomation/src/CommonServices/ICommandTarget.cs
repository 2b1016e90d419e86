namespace Siemens.Automation.CommonServices
{
    using Basics;
    using ComponentContracts;

    /// <summary>
    /// Responsibility for the most automatically calculated 'CommandId' .
    /// 
    /// <para>
    /// The responsibility is dependent on how a target implements the interface.
    /// Responsibility Handling in: <see cref="ICommandProcessor"/>.</para>
    /// 
    /// <para>
    /// If a command is accepted,
    /// these methods may be called.
    /// Responsibility is also used to dispatch command objects if they are supplied.</para>
    /// 
    /// <para><image url="$(ProjectDir)\_doc\CmdTarget.jpg"></image>
    /// How the command routing is realized.</para>
    /// </summary>
    [PublicImplements]
    public interface ICommandTarget
    {
        /// <summary>
        /// Determines whether the target is responsible for the command.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>True if the target is responsible, otherwise false.</returns>
        bool IsResponsible(ICommand command);

        /// <summary>
        /// Command object for updating the UI.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <param name="updateUi">Command UI updater.</param>
        /// <returns>Updated command.</returns>
        bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);

        /// <summary>
        /// Execution of updated command UI.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <returns>Updated command.</returns>
        CommandResult Execute(ICommand command);

        /// <summary>
        /// Returns undo behavior.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Undo behavior.</returns>
        TargetUndoBehavior GetUndoBehavior(ICommand command);

        /// <summary>
        /// Creates macro.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Macro.</returns>
        string CreateMacro(ICommand command);

        /// <summary>
        /// Return the Descriptions.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="simpleDescription">Simple description.</param>
        /// <param name="detailedDescription">Detailed description.</param>
        /// <param name="tooltipText">Tooltip text.</param>
        void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText);
    }
}
