/*
 * Creates a proxy for a service id and a list of interface types; the result comes back as object,
 * so callers cast it before use.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy {
    [Private]
    public interface IBackgroundProxyAccess {
        object CreateBackgroundProxy(string serviceId, params Type[] supportedInterfaces);
    }
}
