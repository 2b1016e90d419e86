// Stand-in for the host's Siemens.Automation.Utilities.ImageResource: an image that is either
// given as an icon or loaded on demand from an embedded resource of an assembly, and handed
// out as an icon of the size asked for.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Siemens.Automation.Utilities
{
    /// <summary>An icon, given or embedded, handed out at any size.</summary>
    public class ImageResource
    {
        private readonly string m_AssemblyName;
        private readonly string m_TypeName;
        private readonly string m_ResourceName;
        private Icon m_Icon;

        /// <summary>Wraps a loaded icon.</summary>
        public ImageResource(Icon icon)
        {
            m_Icon = icon ?? throw new ArgumentNullException(nameof(icon));
        }

        /// <summary>Names an icon embedded in an assembly; it is loaded on first use.</summary>
        /// <param name="assemblyName">Path or name of the assembly.</param>
        /// <param name="typeName">Type whose namespace scopes the resource name; may be empty.</param>
        /// <param name="resourceName">Name of the embedded resource.</param>
        public ImageResource(string assemblyName, string typeName, string resourceName)
        {
            m_AssemblyName = assemblyName;
            m_TypeName = typeName;
            m_ResourceName = resourceName;
        }

        /// <summary>Gets the icon at the given size, scaled if the source has no image of that size.</summary>
        public Icon Icon(Size size)
        {
            Icon source = m_Icon ?? (m_Icon = LoadEmbeddedIcon());
            var icon = new Icon(source, size);
            if (icon.Size == size)
            {
                return icon;
            }

            using (var bitmap = new Bitmap(source.ToBitmap(), size))
            {
                icon.Dispose();
                return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            }
        }

        private Icon LoadEmbeddedIcon()
        {
            Assembly assembly = File.Exists(m_AssemblyName) ? Assembly.LoadFrom(m_AssemblyName) : Assembly.Load(m_AssemblyName);
            Type type = string.IsNullOrEmpty(m_TypeName) ? null : assembly.GetType(m_TypeName, true);
            Stream stream = type == null ? assembly.GetManifestResourceStream(m_ResourceName) : assembly.GetManifestResourceStream(type, m_ResourceName);
            if (stream == null)
            {
                throw new InvalidOperationException("Embedded image not found: " + m_ResourceName + " in " + m_AssemblyName);
            }

            using (stream)
            {
                return new Icon(stream);
            }
        }
    }
}
