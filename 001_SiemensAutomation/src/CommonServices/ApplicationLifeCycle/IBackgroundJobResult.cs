/*
 * Wraps the CommandResult delivered to BackgroundJobFinishedCallBack.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public interface IBackgroundJobResult {
        CommandResult Result {get;}
    }
}
