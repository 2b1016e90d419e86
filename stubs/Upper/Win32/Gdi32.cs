// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.Gdi32, the host's wrapper of the Win32
// GDI library: DeleteObject only. Under Mono a bitmap handle (Bitmap.GetHbitmap) is a GDI+ image of
// libgdiplus, so deleting it disposes that image.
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
    }
}
