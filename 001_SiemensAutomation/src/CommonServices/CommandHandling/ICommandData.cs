using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommandHandling
{
    /// <summary>
    /// Data from which a command can be created.
    /// </summary>
    [Private]
    public interface ICommandData
    {
        /// <summary>
        /// Creates the command by means of the given command processor.
        /// </summary>
        /// <param name="commandProcessor">The command processor that creates the command.</param>
        /// <returns>The created command.</returns>
        ICommand CreateCommand(ICommandProcessor commandProcessor);
    }
}
