namespace Siemens.Automation.CommonServices.ApplicationResourceLimits
{
    using Siemens.Automation.ComponentContracts;

    #region Class VirtualMemoryLimitEventHandler

    /// <summary>
    ///     Represents the method that will be called for <c>VirtualMemoryLimit</c> events.
    /// </summary>
    /// <param name="sender">sender of the event.</param>
    /// <param name="e"><see cref="VirtualMemoryLimitEventArgs"/></param>
    [PublicUse]
    public delegate void VirtualMemoryLimitEventHandler(object sender, VirtualMemoryLimitEventArgs e);

    #endregion Class VirtualMemoryLimitEventHandler
}
