/*
 * Parameterless notification passed to IBackgroundJob.RegisterForStateChange; the new state must
 * be read from the job.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
    [Private]
    public delegate void BackgroundJobStateChangedCallBack();
}
