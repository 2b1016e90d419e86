/*
 * Extends the provider contract with a callback that receives a command whose access was denied.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl {
    [PublicImplements]
    public interface IAccessControlProviderFeedback : IAccessControlProvider {
        void NotifyAccessDenied(ICommand command);
    }
}
