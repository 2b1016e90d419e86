namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Win32 font structures and the font enumeration of the system (gdi32), used to find out which
    /// charsets an installed font family supports.
    /// </summary>
    public static class FontAPIHelper
    {
        #region Constants

        /// <summary>
        /// TranslateCharsetInfo flag: the source is a charset value.
        /// </summary>
        private const uint TCI_SRCCHARSET = 1;

        /// <summary>
        /// Maximum length of a face name, terminating zero included.
        /// </summary>
        private const int LF_FACESIZE = 32;

        #endregion Constants

        #region Fields

        /// <summary>
        /// The enumeration callback; held in a field so it is not collected while the system calls it.
        /// </summary>
        private static readonly EnumFontFamExProcDelegate s_CheckCharSetCallback = CheckCharSetCallback;

        #endregion Fields

        #region Types

        /// <summary>
        /// Called for each font that the font enumeration finds.
        /// </summary>
        /// <param name="lpelfe">The logical font of the font found.</param>
        /// <param name="lpntme">The text metrics of the font found.</param>
        /// <param name="fontType">The type of the font found.</param>
        /// <param name="lParam">The data the enumeration was started with.</param>
        /// <returns>Nonzero to go on with the enumeration, zero to stop it.</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public delegate int EnumFontFamExProcDelegate(ref LOGFONT lpelfe, IntPtr lpntme, uint fontType, ref CheckCharSetCallbackResult lParam);

        /// <summary>
        /// The font signature of a charset: the Unicode subranges and code pages it covers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FONTSIGNATURE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] fsUsb;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public uint[] fsCsb;
        }

        /// <summary>
        /// A charset, its code page and its font signature.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CHARSETINFO
        {
            public uint ciCharset;
            public uint ciACP;
            public FONTSIGNATURE fs;
        }

        /// <summary>
        /// A logical font.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LF_FACESIZE)]
            public string lfFaceName;
        }

        /// <summary>
        /// The charset asked for, and whether a font of the family supports it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CheckCharSetCallbackResult
        {
            public int CharSet;
            public int IsSupported;
        }

        #endregion Types

        #region Methods

        /// <summary>
        /// Returns TRUE if a font of the given family is installed that supports the given charset.
        /// </summary>
        /// <param name="fontFamilyName">Name of the font family.</param>
        /// <param name="charSet">The GDI charset (e.g. 0 for ANSI).</param>
        public static bool IsCharSetSupportedByFontFamily(string fontFamilyName, byte charSet)
        {
            if (string.IsNullOrEmpty(fontFamilyName))
            {
                return false;
            }

            // A charset that the system cannot translate (e.g. DEFAULT_CHARSET) names no fonts.
            CHARSETINFO charSetInfo;
            if (!NativeMethods.TranslateCharsetInfo(new UIntPtr(charSet), out charSetInfo, TCI_SRCCHARSET))
            {
                return false;
            }

            LOGFONT logFont = new LOGFONT();
            logFont.lfCharSet = (byte)charSetInfo.ciCharset;
            logFont.lfFaceName = fontFamilyName.Length < LF_FACESIZE ? fontFamilyName : fontFamilyName.Substring(0, LF_FACESIZE - 1);

            CheckCharSetCallbackResult result = new CheckCharSetCallbackResult();
            result.CharSet = logFont.lfCharSet;

            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                IntPtr hdc = graphics.GetHdc();
                try
                {
                    NativeMethods.EnumFontFamiliesEx(hdc, ref logFont, s_CheckCharSetCallback, ref result, 0);
                }
                finally
                {
                    graphics.ReleaseHdc(hdc);
                }
            }

            return result.IsSupported != 0;
        }

        /// <summary>
        /// Marks the charset as supported when a font of it is found, and stops the enumeration then.
        /// </summary>
        private static int CheckCharSetCallback(ref LOGFONT lpelfe, IntPtr lpntme, uint fontType, ref CheckCharSetCallbackResult lParam)
        {
            if (lpelfe.lfCharSet == lParam.CharSet)
            {
                lParam.IsSupported = 1;
                return 0;
            }

            return 1;
        }

        #endregion Methods
    }
}
