/*
 * Initializes process information from a ProcessInfo value through its single Init method.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {

    [Private]
    internal interface IParentProcessInfoProviderInitializer {

        void Init (ProcessInfo processInfo);
    }
}
