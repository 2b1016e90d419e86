using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl {
    /// <summary>
    /// Each client can implement its own access control provider.
    /// </summary>
    [PublicImplements]
    public interface IAccessControlProvider {
        /// <summary>
        /// Checks a command for this provider.
        /// </summary>
        AccessControlProviderResult RequestAuthorization(ICommand command);
        /// <summary>
        /// Checks a token instead of a command.
        /// </summary>
        AccessControlProviderResult RequestAuthorization(string token);
    }
}
