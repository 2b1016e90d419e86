/*
 * Reports whether the current application itself runs as a background process.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {

    [PublicUse]
    public interface IBackgroundDetection {
        bool IsApplicationRunnningAsBackgroundProcess { get; }
    }
}
