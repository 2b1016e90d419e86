/*
 * Combines the access results of the parts of a split command into one
 * CommandTargetAccessControlResult; the input is any enumerable sequence of per-part results.
 */
using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.AccessControl {
    [PublicUse]
    public interface ICommandTargetAccessControlResultMerger {
        CommandTargetAccessControlResult MergeResultsFromSplitCommand(IEnumerable<CommandTargetAccessControlResult> results);
    }
}
