/*
 * Callback that receives the IBackgroundJobResult of a finished job; it is registered through
 * IBackgroundJob.RegisterForJobFinished.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices.ApplicationLifeCycle;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {    
    [Private]
    public delegate void BackgroundJobFinishedCallBack(IBackgroundJobResult result);
}
