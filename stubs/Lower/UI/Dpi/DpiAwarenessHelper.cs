// Stand-in for the host's Siemens.Automation.UI.Dpi.DpiAwarenessHelper: converts logical sizes
// (96 dots per inch) to device pixels with the DPI of the screen.
using System;
using System.Drawing;

namespace Siemens.Automation.UI.Dpi
{
    /// <summary>Scales logical sizes to the screen's DPI.</summary>
    public static class DpiAwarenessHelper
    {
        private const float LogicalDpi = 96f;

        /// <summary>Converts a logical size to device pixels.</summary>
        public static Size LogicalToDeviceSize(Size logicalSize)
        {
            SizeF scale = GetScaleFactor();
            return new Size((int)Math.Round(logicalSize.Width * scale.Width), (int)Math.Round(logicalSize.Height * scale.Height));
        }

        /// <summary>Scales a logical value (a font size, for example) by the given factor, rounded to whole units.</summary>
        public static int GetScaledValue(int value, float scaleFactor)
        {
            return (int)Math.Round(value * scaleFactor);
        }

        private static SizeF GetScaleFactor()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new SizeF(graphics.DpiX / LogicalDpi, graphics.DpiY / LogicalDpi);
            }
        }
    }
}
