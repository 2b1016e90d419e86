using System;
using System.IO;
using System.Runtime.InteropServices;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;


namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Only static helper class, quite complex for such a small class because of the native calls to the color converter dll.
    /// </summary>
    public class PaletteUnmanaged
    {
        /// <summary>
        /// Create/manage a color palette in the native color converter dll
        /// </summary>
        /// <param name="colors">An array of colors integer values representing the palette</param>
        /// <param name="count">The colors count in the palette that matters here</param>
        /// <returns>id of the palette or -1 on failure</returns>
        [DllImport("Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll",
        CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        extern public static int CreateDevicePalette(int[] colors, int count);
        
        /// <summary>
        /// Returns the nearest palette colour as a COLORREF.
        /// </summary>
        [DllImport("Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        extern public static int GetNearestDeviceColor(int palNr, int color);
        
        [DllImport("Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        extern public static IntPtr SetSmoothingFilter(IntPtr hBitmapInput, int x, int y);
        
        /// <summary>
        /// Returns a native HBITMAP and writes the byte size needed for WriteBitmap into size.
        /// </summary>
        [DllImport("Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        extern public static IntPtr ConvertBitmap(int palNr, IntPtr hBitmap, int x, int y, int DitherType, bool AntiAliasFilter, ref UInt64 size);
        
        /// <summary>
        /// Copies the converted bitmap as file bytes into the caller's buffer of the given size.
        /// </summary>
        [DllImport("Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        extern public static bool WriteBitmap(IntPtr hBitmap, IntPtr bmpUMPuf, UInt64 size, bool AntiAliasFilter);

        #region Public methods

        /// <summary>
        /// Calls native function to add smoothing filter to image
        /// </summary>
        /// <remarks>NO PALETTE APPLIED HERE</remarks>
        /// <param name="bitmapInOut"></param>
        public static void ConvertImage(ref System.Drawing.Bitmap bitmapInOut)
        {
            // The caller's bitmap is always disposed and replaced; if the native filter returns no
            // handle it is replaced by null.
            if (bitmapInOut == null)
            {
                throw new System.ArgumentNullException("bitmapInOut");
            }
            System.Drawing.Bitmap converted = null;
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hBitmapOut = IntPtr.Zero;
            // convert to HBITMAP
            hBitmap = bitmapInOut.GetHbitmap();

            // Add Smoothing filter
            hBitmapOut = SetSmoothingFilter(hBitmap, bitmapInOut.Size.Width, bitmapInOut.Size.Height);

            // convert back to Image/Bitmap
            if (hBitmapOut != IntPtr.Zero)
            {
                // FromHbitmap copies the pixels, so the GDI handle can be deleted right after.
                converted = System.Drawing.Image.FromHbitmap(hBitmapOut);
            }
            // cleanup the handles
            if (hBitmap != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmap);
                hBitmap = IntPtr.Zero;
            }
            if (hBitmapOut != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmapOut);
                hBitmapOut = IntPtr.Zero;
            }

            // cleanup inputBitmap
            bitmapInOut.Dispose();
            bitmapInOut = converted;

            // just to be save that all is cleared.
            if (hBitmap != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmap);
                hBitmap = IntPtr.Zero;
            }
            if (hBitmapOut != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmapOut);
                hBitmapOut = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Calls native function to convert image with some or no filters
        /// </summary>
        /// <param name="bitmapInOut">image to convert</param>
        public static void ConvertImage(ref System.Drawing.Bitmap bitmapInOut, int palNr, DitherMode DitherType, bool AntiAliasFilter)
        {
            // As above, the input is disposed and replaced by the result, or by null when
            // conversion or writing fails.
            if (bitmapInOut == null)
            {
                throw new System.ArgumentNullException("bitmapInOut");
            }

            System.Drawing.Bitmap converted = null;

            IntPtr hBitmapCoreScreenShotImage = IntPtr.Zero;
            IntPtr hBitmapConverted = IntPtr.Zero;
            GCHandle hByteArray;
            hByteArray = new GCHandle();

            // create BITMAP from input image
            hBitmapCoreScreenShotImage = bitmapInOut.GetHbitmap();


            #region Convert Image to device

            // call unmanged Comop for coreScreenShotImage conversion
            // BitMapOut is the converted Bitmap and is alocated in unmanaged code
            UInt64 outSize = 0;


            // Only these three dither modes are passed to native code; any other value falls back
            // to Vertikallninked.
            if (DitherType != DitherMode.Ordered &&
                DitherType != DitherMode.Vertikallninked &&
                DitherType != DitherMode.Floyd)
            {
                // Fallback for non-existing color dither mode
                DitherType = DitherMode.Vertikallninked;
            }

            hBitmapConverted = PaletteUnmanaged.ConvertBitmap(palNr,
                                                              hBitmapCoreScreenShotImage,
                                                              bitmapInOut.Size.Width,
                                                              bitmapInOut.Size.Height,
                                                              (int)DitherType,
                                                              AntiAliasFilter,
                                                              ref outSize);

            // cleanup the unused handle
            if (hBitmapCoreScreenShotImage != IntPtr.Zero)
            {
                // The input handle is needed only by ConvertBitmap and is deleted straight after.
                Gdi32.DeleteObject(hBitmapCoreScreenShotImage);
                hBitmapCoreScreenShotImage = IntPtr.Zero;
            }

            // outSize comes from ConvertBitmap and can be zero when conversion fails.
            byte[] outByteArray = new byte[outSize];

            // The buffer is pinned so native code can write into it through a raw pointer.
            hByteArray = GCHandle.Alloc(outByteArray, GCHandleType.Pinned);

            IntPtr ptrBmp = hByteArray.AddrOfPinnedObject();

            // save out to byte[]

            if (hBitmapConverted != IntPtr.Zero)
            {
                bool bWriteBmpDone = PaletteUnmanaged.WriteBitmap(hBitmapConverted, ptrBmp, outSize, AntiAliasFilter);

                Gdi32.DeleteObject(hBitmapConverted);
                hBitmapConverted = IntPtr.Zero;

                //convert from byte[] to stream
                if (bWriteBmpDone)
                {
                    // The stream is not disposed because a Bitmap created by FromStream needs its
                    // stream for as long as it exists.
                    System.IO.MemoryStream stream = new MemoryStream(outByteArray);
                    converted = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
                    stream.Flush();
                }

            }


            #endregion

            // cleanup InputBitmap
            if (hByteArray.IsAllocated)
            {
                hByteArray.Free();
            }

            bitmapInOut.Dispose();
            bitmapInOut = converted;

            // These handles are already zero on every path, so these checks and the second Free do
            // nothing.
            if (hBitmapConverted != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmapConverted);
                hBitmapConverted = IntPtr.Zero;
            }
            if (hBitmapCoreScreenShotImage != IntPtr.Zero)
            {
                Gdi32.DeleteObject(hBitmapCoreScreenShotImage);
                hBitmapCoreScreenShotImage = IntPtr.Zero;
            }

            if (hByteArray.IsAllocated)
            {
                hByteArray.Free();
            }


        }

        #endregion //Public methods

    }
}
