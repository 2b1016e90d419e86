using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// Implementation of <see cref="INotificationHandler"/> which checks the gui resources limit.
    /// </summary>
    [InternalUse]
    internal class GUIResourceLimitNotificationHandler : INotificationHandler
    {
        void INotificationHandler.PerformNotificationHandler()
        {
            // The "Application" thread-name check applies inside, so alerts fire only when this
            // runs on that thread.
            SystemResourceManager.CheckGDIUsage();
        }
    }
}
