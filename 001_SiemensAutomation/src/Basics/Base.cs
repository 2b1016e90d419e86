using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Utilities;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Used to instantiate either embedded, resource- or content images. 
    /// </summary>
    [Serializable]
    [PublicUse]
    public class ImageResourceLocation : ISerializable
    {
        #region string constants
        /// <summary>
        /// String constant containig the name of the Kind value used in (de-)serialization (see GetObjectData()). 
        /// </summary>
        private const string s_KindValueName = "Kind";
        /// <summary>
        /// Name of the enum value for an embedded image loaded on demand.
        /// </summary>
        private const string s_LazyEmbedded = "LazyEmbedded";
        /// <summary>
        /// String constant containig the name of the Assembly name value used in (de-)serialization (see GetObjectData()).
        /// </summary>
        private const string s_AssemblyValueName = "AssemblyName";
        /// <summary>
        /// String constant containig the name of the type value used in (de-)serialization (see GetObjectData()).
        /// </summary>
        private const string s_TypeValueName = "Type";
        /// <summary>
        /// String constant containig the name of the image name value used in (de-)serialization (see GetObjectData()).
        /// </summary>
        private const string s_NameValueName = "Name";
        #endregion
        #region member variables
        /// <summary>
        /// Member variable containing the path to a assembly. 
        /// </summary>
        private readonly string m_AssemblyName;
        /// <summary>
        /// Member variable containig the type name of the class holding a reference to the
        /// embedded resource.
        /// </summary>
        private readonly string m_Type;
        /// <summary>
        /// Member variable containig the name of the image file.
        /// </summary>
        private readonly string m_Name;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates an instance denoting a lazy load embedded image. 
        /// </summary>
        /// <param name="assemblyPath">Path of the assembly containing the embedded image.</param>
        /// <param name="type">Name of the type with which the specified assembly resource will be loaded.</param>
        /// <param name="imagePath">Path to the embedded image.</param>
        public ImageResourceLocation(string assemblyPath, string type, string imagePath)
        {
            // Only the assembly path and image path are checked; type is stored as given and may
            // be null or empty.
            if (string.IsNullOrEmpty(assemblyPath))
            {
                throw new ArgumentException(
                    "A non null and non empty path to an assembly must be provided!", "assemblyPath");
            }
            if (string.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentException(
                    "The name of the image must neither be null nor an empty string!", "imagePath");
            }

            m_AssemblyName = assemblyPath;
            m_Type = type;
            m_Name = imagePath;
        }

        /// <summary>
        /// Creates an instance from seriallized data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        /// <exception cref="SerializationException">If the deserialization failed.</exception>
        public ImageResourceLocation(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Only the "LazyEmbedded" kind is accepted, matching the single kind that
            // GetObjectData writes.
            var kind = info.GetString(s_KindValueName);
            if (kind != s_LazyEmbedded)
            {
                throw new SerializationException(string.Format("Unexpected type of image: {0}", kind));
            }

            // These keys must stay in step with the names written in GetObjectData, or
            // deserialization throws for a missing value.
            m_AssemblyName = info.GetString(s_AssemblyValueName);
            m_Type = info.GetString(s_TypeValueName);
            m_Name = info.GetString(s_NameValueName);
        }
        #endregion


        /// <summary>
        /// Creates a ImageResource object for embedded images that get's seriallized lazy.
        /// </summary>
        /// <returns>An instance of an embedded image.</returns>
        public ImageResource CreateImageResource()
        {
            return new ImageResource(m_AssemblyName, m_Type, m_Name);
        }

        /// <summary>
        /// Returns the object data to be serialized.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="info"/> is null.</exception>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Kind is always written as "LazyEmbedded" so the deserializing constructor can reject
            // data of any other kind.
            info.AddValue(s_KindValueName, s_LazyEmbedded);
            info.AddValue(s_AssemblyValueName, m_AssemblyName);
            info.AddValue(s_TypeValueName, m_Type);
            info.AddValue(s_NameValueName, m_Name);
        }

        /// <summary>
        /// Gets a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // The doubled braces emit literal braces, e.g. "LazyEmbedded: {a.dll, T, img.png}".
            return string.Format("{0}: {{{1}, {2}, {3}}}", s_LazyEmbedded, m_AssemblyName, m_Type, m_Name);
        }
    }

    /// <summary>
    /// Used to support image string streaming between AS and GPA
    /// </summary>
    [PublicUse]
    public static class ImageStreamer
    {
        #region public methods
        /// <summary>
        /// From image to base64 string
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public static string ConvertImageToBase64Stream(object data, int width, int height)
        {
            Icon ico = null;
            Image normalImage = null;
            // Icon is tested first; any Image, including Bitmap, takes the resize branch.
            if (data is Icon)
            {
                ico = (Icon)data;
            }
            else if ((data is Bitmap) || (data is Image))
            {
                normalImage = (Image)data;
            }

            if ((ico == null) && (normalImage != null))
            {
                // A resized copy is drawn at width x height; the caller's image is only read and
                // is not disposed here.
                using (Bitmap bitmap = new Bitmap(normalImage, new System.Drawing.Size(width, height)))
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        System.Drawing.Imaging.ImageFormat format = normalImage.RawFormat;
                        // MemoryBmp has no encoder, so saving in that format fails; in-memory
                        // bitmaps are written as plain BMP instead.
                        if (normalImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
                        {
                            format = System.Drawing.Imaging.ImageFormat.Bmp;
                        }
                        bitmap.Save(stream, format);

                        // ToArray returns the whole buffer regardless of the stream position.
                        // InsertLineBreaks wraps the output every 76 characters.
                        return System.Convert.ToBase64String(stream.ToArray(), System.Base64FormattingOptions.InsertLineBreaks);
                    }
                }
            }
            else
            {
                // The Icon constructor picks the icon image closest to the requested size. Icons
                // are always encoded as PNG, whatever their source format.
                using (Bitmap bitmap = new Icon(ico, new System.Drawing.Size(width, height)).ToBitmap())
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        return System.Convert.ToBase64String(stream.ToArray(), System.Base64FormattingOptions.InsertLineBreaks);
                    }
                }
            }
        }
        #endregion
    }
}
