namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Notifications for service compare.
    /// </summary>
    [ComponentContracts.PublicUse]
    public enum CompareNotification
    {
        /// <summary>
        /// Notification to start compare.
        /// </summary>
        StartCompare,

        /// <summary>
        /// Notification to end compare.
        /// </summary>
        EndCompare
    }
}
