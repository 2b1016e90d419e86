/*
 * Loads the application resource manager DLC into a fresh application context and registers a
 * counting notification handler for memory supervision. A threshold of 0 is refused and 100 is
 * accepted. One run of the supervision strategies is then expected not to call the handler while
 * the virtual memory limit is reported as not exceeded. The finally block closes the context
 * unless it is already detached or detaching.
 */
using Siemens.Automation.Basics.Performance.ApplicationResourceManager;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class ResourceManagerDlcTests
    {
        private sealed class CountingHandler : INotificationHandler
        {
            public int Calls;

            public void PerformNotificationHandler()
            {
                Calls++;
            }
        }

        [Fact]
        public void The_resource_manager_dlc_accepts_handlers_with_a_threshold_of_1_to_100()
        {
            var context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            try
            {
                var manager = (IResourceManagerDlc)context.DlcManager.Load("Siemens.Automation.Basics.Performance.ApplicationResourceManager", true);
                Assert.False(manager.IsVirtualMemoryLimitExeeded());

                var handler = new CountingHandler();
                // The add method and the run method are reached through the concrete class and an
                // internal interface, not through the loaded interface.
                var resourceManager = (ResourceManagerDlc)manager;
                Assert.False(resourceManager.AddSupervisionStrategyAndNotificationHandler(SupervisionStrategies.MemorySupervision, handler, 0));
                Assert.True(resourceManager.AddSupervisionStrategyAndNotificationHandler(SupervisionStrategies.MemorySupervision, handler, 100));

                ((IResourceManagerDlcInternal)resourceManager).PerformSupervisionStrategies();
                Assert.Equal(0, handler.Calls);
            }
            finally
            {
                // Close is skipped for a context that is already detached or on its way there.
                if (!context.IsDetached && !context.IsDetaching)
                {
                    context.Close();
                }
            }
        }
    }
}
