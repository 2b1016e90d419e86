/*
 * Entry point for starting a background process and observing it: a running flag, an error event,
 * and four StartBackgroundProcess overloads that each return an IBackgroundProcess. The two
 * overloads that take an IBackgroundProcessInstallationSupport are the current ones; the other two
 * are marked obsolete and point to the two-argument form.
 */
using System;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices.ApplicationLifeCycle.InstallationSupport;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {

    [PublicUse]
    public interface IBackgroundAccess {
        bool IsBackgroundRunning { get; }

        /// <summary>
        /// Raised through ApplicationLifeCycleEventHandler with BackgroundProcessErrorEventArgs.
        /// </summary>
        event ApplicationLifeCycleEventHandler BackgroundProcessErrorEvent;

        IBackgroundProcess StartBackgroundProcess(BackgroundProcessConfiguration configuration, IBackgroundProcessInstallationSupport installationSupport);
        IBackgroundProcess StartBackgroundProcess(IBackgroundProcessInstallationSupport installationSupport);

        [Obsolete("Please use StartBackgroundProcess(BackgroundProcessConfiguration configuration, IBackgroundProcessInstallationSupport installationSupport) instead.")]
        IBackgroundProcess StartBackgroundProcess(BackgroundProcessConfiguration configuration);

        [Obsolete("Please use StartBackgroundProcess(BackgroundProcessConfiguration configuration, IBackgroundProcessInstallationSupport installationSupport) instead.")]
        IBackgroundProcess StartBackgroundProcess();
    }
}
