namespace Siemens.Automation.Basics.Performance
{
    using Siemens.Automation.ComponentContracts;

    #region Class GUIResourcesLimitEventHandler

    /// <summary>
    ///     Represents the method that will be called for <c>GUIResourcesLimit</c> events.
    /// </summary>
    /// <param name="sender">sender of the event.</param>
    /// <param name="e"><see cref="GUIResourcesLimitEventArgs"/></param>
    [PublicUse]
    public delegate void GUIResourcesLimitEventHandler(object sender, GUIResourcesLimitEventArgs e);

    #endregion Class GUIResourcesLimitEventHandler
}
