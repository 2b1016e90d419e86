namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.SupportPackages {
    using System;

    using Siemens.Automation.CommonTrace;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.Browsing;

    /// <summary>
    /// The SupportPackageInstaller declaration.
    /// 
    /// We redeclare the delegate for the event.
    /// </summary>
    [Private]
    public delegate void SupportPackageInstallerEventHandler(object sender, System.EventArgs e);

    /// <summary>
    /// The interface is to be implemented by classes that manage support packages
    /// by which new functionality may be added to STEP 7.
    /// </summary>
    [Private]
    public interface ISupportPackageInstaller {

        /// <summary>
        /// Raised when installing support packages has finished.
        /// </summary>
        event Siemens.Automation.CommonServices.ApplicationLifeCycle.SupportPackages.SupportPackageInstallerEventHandler SupportPackageInstallationHasFinishedEvent;
        
        /// <summary>
        /// Returns the SupportPackages of the actual installation registered with
        /// the InstallationRegistry.
        /// </summary>
        /// <remarks>
        /// For our purposes we are not interested in the matching with a certain project.
        /// Therefore we cannot call DataModel.GetIndividualItems(). We have to work
        /// with the SupportPackages of the InstallationRegistry instead. 
        /// </remarks>
        /// <returns>The collection with the SupportPackages.</returns>
        IBrowsableCollection GetAllSupportPackages();
        /// <summary>
        /// Support packages used in the project, unlike GetAllSupportPackages which reads the
        /// installation registry.
        /// </summary>
        IBrowsableCollection GetAllSupportPackagesInProject();
    }
}
