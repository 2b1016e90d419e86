/*
 * P/Invoke declarations of Win32 locale and font functions, with the structs and callback types
 * they use taken from FontAPIHelper.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Native Win32 functions used for locale and font handling.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Returns the system default locale identifier as an int.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemDefaultLCID")]
        internal static extern int GetSystemDefaultLCID();

        /// <summary>
        /// Returns false when the translation fails; lpCs is then not valid.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "TranslateCharsetInfo")]
        internal static extern bool TranslateCharsetInfo(UIntPtr lpSrc, out FontAPIHelper.CHARSETINFO lpCs, uint dwFlags);

        /// <summary>
        /// CharSet.Auto selects the Unicode entry point on current Windows. The lParam struct is
        /// passed by ref to each callback call, and the callback's last return value becomes the
        /// result.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "EnumFontFamiliesEx", CharSet = CharSet.Auto)]
        internal static extern int EnumFontFamiliesEx(IntPtr hdc, ref FontAPIHelper.LOGFONT lpLogfont, FontAPIHelper.EnumFontFamExProcDelegate lpEnumFontFamExProc, ref FontAPIHelper.CheckCharSetCallbackResult lParam, uint dwFlags);
    }
}
