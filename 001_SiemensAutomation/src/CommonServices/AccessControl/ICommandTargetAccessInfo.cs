/*
 * Exposes one flag telling whether access to a command target is restricted.
 */
using Siemens.Automation.ComponentContracts;
namespace Siemens.Automation.CommonServices.AccessControl {
    [PublicUse]
    public interface ICommandTargetAccessInfo {

        bool IsRestricted { get; }
    }
}
