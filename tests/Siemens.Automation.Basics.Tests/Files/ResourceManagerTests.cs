using Siemens.Automation.Basics.Performance;
using Siemens.Automation.Basics.Performance.ApplicationResourceManager;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class ResourceManagerTests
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
        public void Memory_pressure_is_the_private_bytes_against_the_configured_share_of_the_installed_RAM()
        {
            double ratio = SystemResourceManager.GetMemoryPressureRatio();
            Assert.InRange(ratio, 0.00001, 0.99);
            Assert.False(SystemResourceManager.IsPrivateBytesLimitExceeded());

            // The limit is 60 % of the RAM (Siemens.Automation.Basics.dll.config): adding it as
            // overhead crosses the limit by exactly the current ratio.
            double limit = 0.6 * InstalledRAMInfo.InstalledRAM;
            Assert.InRange(SystemResourceManager.GetMemoryPressureRatio(limit), 1 + ratio * 0.5, 1 + ratio * 2 + 0.01);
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
                var resourceManager = (ResourceManagerDlc)manager;
                Assert.False(resourceManager.AddSupervisionStrategyAndNotificationHandler(SupervisionStrategies.MemorySupervision, handler, 0));
                Assert.True(resourceManager.AddSupervisionStrategyAndNotificationHandler(SupervisionStrategies.MemorySupervision, handler, 100));

                ((IResourceManagerDlcInternal)resourceManager).PerformSupervisionStrategies();
                Assert.Equal(0, handler.Calls);
            }
            finally
            {
                if (!context.IsDetached && !context.IsDetaching)
                {
                    context.Close();
                }
            }
        }
    }
}
