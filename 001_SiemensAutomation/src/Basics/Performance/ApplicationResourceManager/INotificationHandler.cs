using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// Is notified by the resource manager when a supervised resource reaches the threshold it
    /// was registered with.
    /// </summary>
    [PublicUse]
    public interface INotificationHandler
    {
        /// <summary>
        /// Handles the notification.
        /// </summary>
        void PerformNotificationHandler();
    }
}
