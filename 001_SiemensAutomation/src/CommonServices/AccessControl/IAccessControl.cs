/*
 * Asks for authorization either for a command or again from an earlier AccessControlResult, and
 * each call returns a new AccessControlResult.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl {
    [PublicUse]
    public interface IAccessControl {

        AccessControlResult RequestAuthorization(ICommand command);
        AccessControlResult RequestAuthorization(AccessControlResult previousResult);
    }
}
