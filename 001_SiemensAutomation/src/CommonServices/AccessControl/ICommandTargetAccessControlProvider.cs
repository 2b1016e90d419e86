/*
 * Provider-level form of the target check: it returns a provider result for a command and target,
 * and builds a UserException from that result alone, without the command.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl {
    [PublicUse]
    public interface ICommandTargetAccessControlProvider {
        CommandTargetAccessControlProviderResult RequestAuthorization(ICommand command, ICommandTarget target);
        UserException CreateUserException(CommandTargetAccessControlProviderResult reason);
    }
}
