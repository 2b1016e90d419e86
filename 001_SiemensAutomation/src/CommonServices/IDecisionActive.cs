/*
 * Single settable Active flag for use with the decision table.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [PublicUse]
    public interface IDecisionActive
    {
        bool Active { get; set; }
    }
}
