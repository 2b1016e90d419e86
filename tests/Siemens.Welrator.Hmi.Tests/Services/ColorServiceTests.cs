using System.Drawing;
using System.Drawing.Imaging;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Services
{
    // The colour service, as the project's HMI manager context gives it, hands an image to the
    // native colour converter's smoothing filter and takes its result in the image's place. (A colour to
    // a device palette needs the device type service, IDeviceTypeService, which nothing here implements.)
    public class ColorServiceTests
    {
        [Fact]
        public void AnImageIsReplacedByTheConvertedOne()
        {
            using (var project = new ProjectContext())
            {
                var colors = (ColorService)project.Context.GetService(typeof(IColorService));
                var image = new Bitmap(3, 1, PixelFormat.Format32bppArgb);
                image.SetPixel(0, 0, Color.Black);
                image.SetPixel(1, 0, Color.White);
                image.SetPixel(2, 0, Color.Black);

                Bitmap original = image;
                Size size = image.Size;
                colors.ConvertImage(ref image);
                // The image is replaced by the converter's, of the same size.
                Assert.NotSame(original, image);
                Assert.Equal(size, image.Size);
            }
        }
    }
}
