using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils
{
    /// <summary>
    /// Specifies the supported image formats.
    /// </summary>
    [Flags]
    public enum ImageFormats
    {
        /// <summary>
        /// No image format.
        /// </summary>
        None = 0,
        /// <summary>
        /// Bitmap format.
        /// </summary>
        Bmp = 1,
        /// <summary>
        /// PNG format.
        /// </summary>
        Png = 2,
        /// <summary>
        /// JPEG format.
        /// </summary>
        Jpeg = 4,
        /// <summary>
        /// Icon format.
        /// </summary>
        Icon = 8,
        /// <summary>
        /// GIF format.
        /// </summary>
        Gif = 16,
        /// <summary>
        /// TIFF format.
        /// </summary>
        Tiff = 32,
        /// <summary>
        /// Metafile format.
        /// </summary>
        Metafile = 64,
        /// <summary>
        /// All image formats.
        /// </summary>
        All = 127
    }
}
