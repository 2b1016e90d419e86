using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Contains events for the beginning and the end of a top level MultiCommand. NOTE: The handler has to 
    /// test whether the invoking command is a multicommand by channing ICommand to IMultiCommand !!
    /// </summary>
    [PublicUse]
    public interface ICommandProcessorTopMultiCommandEvents : ICommandProcessor
    {
        /// <summary>
        /// Event that is raised before a topmost multicommand is executed.
        /// </summary>
        event CommandCancelEventHandler TopMulticommandExecuting;

        /// <summary>
        /// Event that is raised after the topmost multicommand has been executed.
        /// </summary>
        event CommandCancelEventHandler TopMulticommandExecuted;
    }
}
