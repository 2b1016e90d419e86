using System.Drawing;
using System.Drawing.Text;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Globalization
{
    // Fonts: a font is stored as a font id and made again from it; whether a family is installed
    // is asked of the machine's fonts (GDI+ families, then the charsets the system's font enumeration gives).
    public class FontGeneratorTests
    {
        [Fact]
        public void AFontOfThisMachineComesBackFromItsFontId()
        {
            string family;
            using (var installed = new InstalledFontCollection()) { family = installed.Families[0].Name; }
            using (var font = new Font(family, 12f, FontStyle.Bold, GraphicsUnit.Point))
            {
                string fontId = FontGenerator.CreateFontId(font);
                Assert.StartsWith(family + ":", fontId);

                using (Font back = FontGenerator.CreateFontFromFontId(fontId))
                {
                    Assert.Equal(family, back.FontFamily.Name);
                    Assert.Equal(GraphicsUnit.Pixel, back.Unit);
                    Assert.Equal(HmiFontListHelper.PointToPixel(12f), back.Size);
                    Assert.True(back.Bold);
                    Assert.Equal(fontId, FontGenerator.CreateFontId(back));
                }
            }
        }

        [Fact]
        public void AnUnknownFamilyIsNotInstalledAndFallsBack()
        {
            Assert.False(FontGenerator.IsFontFamilyInstalled("No Such Family 4711"));

            Assert.Null(FontGenerator.TryCreateFontFamily("No Such Family 4711"));
            using (Font fallback = FontGenerator.CreateFontFromFontId("No Such Family 4711:20:0:2:1:0"))
            {
                Assert.NotEqual("No Such Family 4711", fallback.FontFamily.Name);
                Assert.Equal(20f, fallback.Size);
            }
        }
    }
}
