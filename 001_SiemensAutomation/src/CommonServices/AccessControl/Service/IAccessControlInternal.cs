/*
 * Lets an IAccessControl be registered as a delegate and removed again; UnregisterDelegation takes
 * no argument, so it names no specific delegate.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.EnhancedAssemblyLoad;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.CommonServices.AccessControl.Service {
    internal interface IAccessControlInternal {
        void RegisterDelegation(IAccessControl accessControl);
        void UnregisterDelegation();
    }
}
