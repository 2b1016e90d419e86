namespace Siemens.Automation.CommonServices.ApplicationResourceLimits
{
    using Siemens.Automation.Basics.Performance;
    using Siemens.Automation.Basics.Performance.ApplicationResourceLimits;
    using Siemens.Automation.ComponentContracts;

    #region Class IApplicationResourceLimits

    /// <summary>
    ///     Defines the contract for application resource limits.
    /// </summary>
    [PublicUse]
    public interface IApplicationResourceLimits
    {
        /// <summary>
        ///     Checks if all VirtualMemoryLimit are reached.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if VirtualMemoryLimit is reached.
        ///     <c>false</c> if VirtualMemoryLimit is not reached.
        /// </returns>
        bool IsVirtualMemoryLimitExeeded();

        /// <summary>
        ///     Checks if all GUIResourceCriticelLimit are reached.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if any GUIResourceCriticelLimit is reached.
        ///     <c>false</c> if any GUIResourceCriticelLimit is not reached.
        /// </returns>
        bool IsGuiResourceCriticalLimitReached();

        /// <summary>
        ///     Frees GUI resources if limits are reaching.
        /// </summary>
        void FreeGuiResourcesIfReachingLimits();

        /// <summary>
        ///     Gets the Current GUI Resource Utilization Data.
        /// </summary>
        /// <returns>
        ///     The instance <see cref="GUIResourceUtilizationData"/>
        /// </returns>
        GUIResourceUtilizationData GetCurrentGUIResourceUtilizationData();


        /// <summary>
        ///     Gets the installed RAM type.
        /// </summary>
        /// <returns>
        ///     The instance <see cref="InstalledRAMType"/>
        /// </returns>
        InstalledRAMType GetInstalledRAMType();

        /// <summary>
        ///     This event is raised if VirtualMemory is about to get exhausted. Registered
        ///     Eventhandler will be called. suggested handling is, that all editor components are closed.
        /// </summary>

        event VirtualMemoryLimitEventHandler VirtualMemoryLimitAlert;
    }

    #endregion Class IApplicationResourceLimits
}
