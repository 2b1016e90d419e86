// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.Gdi32, the host's wrapper of the Win32
// GDI library: DeleteObject, BitBlt and OffsetViewportOrgEx only. Under Mono a bitmap handle
// (Bitmap.GetHbitmap) is a GDI+ image of libgdiplus, so deleting it disposes that image, and a device
// context (Graphics.GetHdc) is the libgdiplus graphics itself, so the viewport shift is a translation of
// its transform. Mono has no device context to read pixels from, so BitBlt fails as GDI does for such a DC.
using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public static class Gdi32
    {
        [DllImport("gdiplus.dll")]
        private static extern int GdipDisposeImage(IntPtr image);

        /// <summary>Deletes the bitmap handle; true if it was deleted.</summary>
        public static bool DeleteObject(IntPtr hObject)
        {
            return hObject != IntPtr.Zero && GdipDisposeImage(hObject) == 0;
        }

        [DllImport("gdiplus.dll")]
        private static extern int GdipTranslateWorldTransform(IntPtr graphics, float dx, float dy, int order);

        /// <summary>Copies a block of pixels between device contexts; under Mono there are no readable
        /// device contexts, so it copies nothing and returns false, as GDI does on failure.</summary>
        public static bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, RasterOps rop)
        {
            return false;
        }

        /// <summary>Moves the viewport origin of the device context by (x, y); true if it was moved.
        /// The previous origin is not reported (point must be IntPtr.Zero).</summary>
        public static bool OffsetViewportOrgEx(IntPtr hdc, int x, int y, IntPtr point)
        {
            // MatrixOrder.Append: the shift applies in device space, after the world transform.
            return hdc != IntPtr.Zero && point == IntPtr.Zero && GdipTranslateWorldTransform(hdc, x, y, 1) == 0;
        }
    }
}
