using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Provides methods and properties for calculating drag image information.
    /// </summary>
    public class DragImageHelper
    {
        #region Fields

        /// <summary>
        /// Keeps RGB unchanged, multiplies alpha by 0.4, and adds 0.1 to each color channel.
        /// Example: an opaque pure-red pixel (1, 0, 0, 1) becomes roughly (1, 0.1, 0.1, 0.4), which
        /// is lighter and about 40% opaque.
        /// </summary>
        private static float[][] colorMatrixElements = {
            new float[] {1.0f,  0.0f,  0.0f,  0.0f, 0.0f},        // red scaling factor of 1
            new float[] {0.0f,  1.0f,  0.0f,  0.0f, 0.0f},        // green scaling factor of 1
            new float[] {0.0f,  0.0f,  1.0f,  0.0f, 0.0f},        // blue scaling factor of 1
            new float[] {0.0f,  0.0f,  0.0f,  0.4f, 0.0f},        // alpha scaling factor of 0.4
            new float[] {0.1f,  0.1f,  0.1f,  0.0f, 1.0f}};       // three translations of 0.1

        #endregion

        #region Public methods

        /// <summary>
        /// Changes the image to be semi transparent. Use this for creating drag images with transparency.
        /// </summary>
        /// <param name="image">The image to set a color matrix to.</param>
        /// <param name="imageAttributes">The image attributes to use, if null, the default attributes are used.</param>
        /// <returns>The image with color matrix.</returns>
        public static Image MakeImageTransparent(Image image, ImageAttributes imageAttributes)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            // Draws into a new bitmap, so the source image is left unchanged. The caller owns the
            // returned bitmap. The new bitmap's default format supports alpha, so the reduced
            // alpha survives.
            Bitmap bmp = new Bitmap(image.Width, image.Height);
            Graphics graphics = System.Drawing.Graphics.FromImage(bmp);
            // A null imageAttributes draws an unchanged copy, with no transparency applied.
            graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
            return bmp;
        }

        /// <summary>
        /// Changes the image to be semi transparent. Use this for creating drag images with transparency.
        /// </summary>
        /// <param name="image">The image to set a color matrix to.</param>
        /// <returns>The image with color matrix.</returns>
        public static Image MakeImageTransparent(Image image)
        {
            return DragImageHelper.MakeImageTransparent(image, GetDefaultImageAttributes());
        }

        /// <summary>
        /// Gets a default ImageAttributes object for drag image creation.
        /// </summary>
        /// <returns></returns>
        public static ImageAttributes GetDefaultImageAttributes()
        {
            ImageAttributes imageAttributes = new ImageAttributes();
            ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
            // Applies to bitmap drawing only. ColorMatrixFlag.Default also adjusts gray shades.
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            return imageAttributes;
        }

        #endregion
    }
}
