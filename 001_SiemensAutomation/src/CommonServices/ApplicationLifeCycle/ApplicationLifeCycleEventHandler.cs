/*
 * Handler signature for background process errors, used by
 * IBackgroundAccess.BackgroundProcessErrorEvent, carrying the sender and
 * BackgroundProcessErrorEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public delegate void ApplicationLifeCycleEventHandler (
        object sender,
        BackgroundProcessErrorEventArgs e);
}
