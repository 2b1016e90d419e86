using System.IO;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests
{
    // The HMI part's tests run from out/bin; its services read Data/Hmi/Services below out/.
    public class InstallTreeTests
    {
        [Fact]
        public void TheTestsRunInsideTheInstallTree()
        {
            string bin = Path.GetDirectoryName(typeof(InstallTreeTests).Assembly.Location);
            Assert.True(File.Exists(Path.Combine(bin, "Siemens.Welrator.Hmi.Common.dll")));
            Assert.True(Directory.Exists(Path.Combine(bin, "..", "Meta", "DlcManager")));
        }
    }
}
