using System.Drawing;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Images
{
    // Job 21: icons scaled from their blank placeholders.
    public class IconsProviderTests
    {
        [Fact]
        public void Icons_AreScaledFromTheirPlaceholders()
        {
            Icon icon = IconsProvider.ICO_PE_AddElement;
            Icon wide = IconsProvider.GetScaledIconForHDPI(Icons.ICO_PE_gTbHelp, new Size(27, 16));

            Assert.Equal(Icons.ICO_PE_AddElement.Size, icon.Size);
            Assert.Equal(16, wide.Height);
            Assert.True(wide.Width > wide.Height);
        }
    }
}
