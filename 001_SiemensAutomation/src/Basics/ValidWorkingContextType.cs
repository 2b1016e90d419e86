/*
 * The working context kinds that DLC meta info can list as valid: view, business logic, or all.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum ValidWorkingContextType
    {
        ViewContext,
        BusinessLogicContext,
        AllContexts
    }
}
