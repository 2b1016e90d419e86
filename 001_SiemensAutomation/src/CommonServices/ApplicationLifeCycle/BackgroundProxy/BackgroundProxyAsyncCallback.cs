/*
 * Callback that receives the result of a background proxy call as an untyped object, which the
 * receiver casts.
 */
using Siemens.Automation.CommonTrace;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy
{
    [Private]
    public delegate void BackgroundProxyAsyncCallback(object result);
}
