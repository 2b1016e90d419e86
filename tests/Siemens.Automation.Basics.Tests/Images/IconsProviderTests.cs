/*
 * The close icon must come back at the device size of 16x16 logical pixels and be the same
 * instance on a second request. "ICO_PE_AddElement" gives null, and the copilot icon scales from
 * 27x16.
 */
using System.Drawing;
using Siemens.Automation.UI.Dpi;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Images
{
    public class IconsProviderTests
    {
        [Fact]
        public void IconsAreScaledToTheScreenAndTheFrequentOnesKept()
        {
            Icon close = IconsProvider.GetScaledIconForHDPI("ICO_PE_WmCloseDark");

            Assert.Equal(DpiAwarenessHelper.LogicalToDeviceSize(new Size(16, 16)), close.Size);
            Assert.Same(close, IconsProvider.GetScaledIconForHDPI("ICO_PE_WmCloseDark"));
            Assert.Null(IconsProvider.GetScaledIconForHDPI("ICO_PE_AddElement"));
            Assert.Equal(DpiAwarenessHelper.LogicalToDeviceSize(new Size(27, 16)), IconsProvider.ICO_PE_Industrial_Copilot.Size);
        }
    }
}
