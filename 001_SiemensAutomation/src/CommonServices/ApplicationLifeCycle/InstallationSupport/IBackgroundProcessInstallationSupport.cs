namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.InstallationSupport
{
	using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Defines an interface that allows use to execute installation tasks in the context of the background process.
    /// For instance, event handlers that are registered for the StartInstallation event of the install service and
    /// for the event FinishedInstallation, are executed in the context of the background process.
    /// Therefore, installation tasks that are time consuming will be delegated to the background process that will 
    /// carry them out independently from the parent process.
    /// </summary>
    [Private]
    public interface IBackgroundProcessInstallationSupport
    {
        /// <summary>
        /// Defines the entry point for the execution of installation tasks that are time consuming but
        /// apply to the AIS repository. For instance, in <class>INetworkEnvironment</class> the compress delta V2 profile
        /// samples routine is such a task.
        /// </summary>
        void StartInstallationEnsureSaveEnvironment();

        /// <summary>
        /// Defines the entry point for the execution of installation tasks that are independent from the AIS repository
        /// and may be executed parallel to parent process.
        /// For instance, in <class>Siemens.Automation.Services.AutomaticOperation.Register</class> the registry entries
        /// are cleaned up.
        /// </summary>
        void FinishedInstallationResumeActions();
    }
}
