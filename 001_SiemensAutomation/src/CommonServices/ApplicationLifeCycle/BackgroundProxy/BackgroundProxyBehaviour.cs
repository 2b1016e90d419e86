/*
 * Two modes for a background proxy; Synchronous is first and therefore the zero default.
 */
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy {
    [Private]
    public enum BackgroundProxyBehaviour {
        Synchronous,
        Asynchronous
    }
}
