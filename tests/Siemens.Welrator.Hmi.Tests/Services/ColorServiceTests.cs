using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Device;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Services
{
    // The colour service, as the project's HMI manager context gives it, hands an image to the
    // native colour converter's smoothing filter and takes its result in the image's place. (A colour to
    // a device palette needs the device type service, IDeviceTypeService, which nothing here implements;
    // the test stands in for it and for the device.)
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

        [Fact]
        public void AColourOfADeviceWithoutDeviceTypeProxyIsMappedToTheNearestDefaultColour()
        {
            using (var project = new ProjectContext())
            {
                // The device type service knows no proxy, so the palette is the default colours.
                project.Context.AddServiceDynamic(typeof(IDeviceTypeService), new Answer(typeof(IDeviceTypeService)).GetTransparentProxy());
                var colors = (ColorService)project.Context.GetService(typeof(IColorService));
                var device = (IHmiObject)new Answer(typeof(IHmiObject)).GetTransparentProxy();
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), colors.GetNearestColor(Color.FromArgb(250, 10, 5), device).ToArgb());
            }
        }

        // Answers null to every call, but the device type (GetDeviceType) with a type of its own.
        private sealed class Answer : RealProxy
        {
            public Answer(Type type) : base(type) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodName == "GetDeviceType" ? typeof(Answer) : null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
