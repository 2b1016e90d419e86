using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// An image that is either given as an icon or loaded on first use from an embedded resource
    /// of an assembly, handed out as an icon of the size asked for.
    /// </summary>
    [PublicUse]
    public class ImageResource
    {
        #region member variables
        private readonly string m_AssemblyName;
        private readonly string m_Type;
        private readonly string m_Name;
        private Icon m_Icon;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageResource"/> class from a loaded icon.
        /// </summary>
        /// <param name="icon">The icon.</param>
        public ImageResource(Icon icon)
        {
            if (icon == null)
            {
                throw new ArgumentNullException("icon");
            }

            m_Icon = icon;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageResource"/> class for an icon embedded
        /// in an assembly; it is loaded on first use.
        /// </summary>
        /// <param name="assemblyName">The path or name of the assembly.</param>
        /// <param name="type">The full name of the type whose namespace scopes the resource name;
        /// null or empty for a resource name that is complete.</param>
        /// <param name="name">The name of the embedded resource.</param>
        public ImageResource(string assemblyName, string type, string name)
        {
            m_AssemblyName = assemblyName;
            m_Type = type;
            m_Name = name;
        }
        #endregion

        /// <summary>
        /// Gets the icon at the given size; an icon that holds no image of that size is scaled.
        /// </summary>
        /// <param name="size">The size in pixels.</param>
        /// <returns>A new icon of the given size.</returns>
        public Icon Icon(Size size)
        {
            if (m_Icon == null)
            {
                m_Icon = LoadEmbeddedIcon();
            }

            var icon = new Icon(m_Icon, size);
            if (icon.Size == size)
            {
                return icon;
            }

            icon.Dispose();
            using (var bitmap = new Bitmap(m_Icon.ToBitmap(), size))
            {
                return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            }
        }

        private Icon LoadEmbeddedIcon()
        {
            Assembly assembly = File.Exists(m_AssemblyName) ? Assembly.LoadFrom(m_AssemblyName) : Assembly.Load(m_AssemblyName);
            Stream stream = string.IsNullOrEmpty(m_Type)
                                ? assembly.GetManifestResourceStream(m_Name)
                                : assembly.GetManifestResourceStream(assembly.GetType(m_Type, true), m_Name);
            if (stream == null)
            {
                throw new InvalidOperationException(string.Format("The image {0} is not embedded in {1}.", m_Name, m_AssemblyName));
            }

            using (stream)
            {
                return new Icon(stream);
            }
        }
    }
}
