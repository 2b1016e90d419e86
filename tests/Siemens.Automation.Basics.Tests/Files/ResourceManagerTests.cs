using Siemens.Automation.Basics.Performance;
using Siemens.Automation.Basics.Performance.ApplicationResourceManager;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class ResourceManagerTests
    {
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
    }
}
