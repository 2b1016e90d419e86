/*
 * Authorizes a command against one specific target, then turns the returned
 * CommandTargetAccessControlResult into a UserException that carries the reason for the given
 * command.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl {
    internal interface ICommandTargetAccessControl {
        CommandTargetAccessControlResult RequestAuthorization(ICommand command, ICommandTarget target);
        UserException CreateUserException(ICommand command, CommandTargetAccessControlResult reason);
    }
}
