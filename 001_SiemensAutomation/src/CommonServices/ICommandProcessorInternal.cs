/*
 * Internal command processor extension that adds top-level multicommand and subcommand events, a
 * synchronizer job id, and a flag for UpdateUI in progress.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [InternalUse]
    internal interface ICommandProcessorInternal : ICommandProcessor
    {
        event CommandCancelEventHandler TopMulticommandExecuting;

        event CommandCancelEventHandler TopMulticommandExecuted;

        event CommandCancelEventHandler SubCommandExecuting;

        int SynchronizerJobId { get; }

        bool IsUpdateUiExecuting { get; }
    }
}
