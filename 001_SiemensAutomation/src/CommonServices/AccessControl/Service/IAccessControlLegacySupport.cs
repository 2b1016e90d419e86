/*
 * Splits authorization into two steps: legacy providers are asked first and return an array of
 * results, which is then passed, with the same command, to the non-legacy step that yields the
 * overall AccessControlResult.
 */
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl.Service {
    internal interface IAccessControlLegacySupport {
        AccessControlProviderResult[] RequestAuthorizationFromLegacyProviders(ICommand command);
        AccessControlResult RequestAuthorizationFromNonLegacyProviders(AccessControlProviderResult[] legacyProviderResults, ICommand command);

    }
}
