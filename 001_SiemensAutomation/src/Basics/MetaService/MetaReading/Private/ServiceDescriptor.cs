using System;
using System.Xml;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
    /// <summary>
    /// Represents a service descriptor. 
    /// This class implements <see cref="IServiceDescriptor"/>.
    /// </summary>
    internal class ServiceDescriptor : MergableDescriptor<string>, IServiceDescriptor
    {
        /// <summary>
        /// The service meta content, which includes all nested meta content.
        /// </summary>
        private IServiceMetaContent m_ServiceMetaContent;

        /// <summary>
        /// Creates a new instance of a <see cref="ServiceDescriptor"/>.
        /// </summary>
        internal ServiceDescriptor()
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="ServiceDescriptor"/> for the specified service node key and meta content.
        /// </summary>
        /// <param name="nodeKey">The service node key, which is used to identify the service.</param>
        /// <param name="serviceMetaContent">The service meta content.</param>
        internal ServiceDescriptor(string nodeKey, IServiceMetaContent serviceMetaContent)
        {
            m_ServiceMetaContent = serviceMetaContent;
            this.Key = nodeKey;
        }

        /// <summary>
        /// Stays null after the parameterless constructor until FromXml has run.
        /// </summary>
        internal IServiceMetaContent Content
        {
            get
            {
                return m_ServiceMetaContent;
            }
        }

        /// <summary>
        /// The element's local name is both the descriptor key and the lookup for the
        /// service-specific reader registered in the settings. That reader parses the element's
        /// content.
        /// </summary>
        internal override void FromXml(MetaReaderSettings settings, XmlReader reader)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            string key = reader.LocalName;
            this.Key = key;
            var serviceInfo = settings.GetServiceInfo(key).ServiceMetaReader;
            m_ServiceMetaContent = serviceInfo.FromXml(reader);
        }

        /// <summary>
        /// Merging is delegated to the content and passes allowReplace through unchanged. The keys
        /// of the two descriptors are not compared here, and only a ServiceDescriptor can extend
        /// this one.
        /// </summary>
        internal override void Extend(MergableDescriptor<string> other, bool allowReplace)
        {
            var otherServiceDescriptor = other as ServiceDescriptor;
            if (otherServiceDescriptor == null)
            {
                throw new ArgumentException("A service descriptor cannot be extended by a descriptor of another type", "other");
            }
            this.m_ServiceMetaContent.Extend(otherServiceDescriptor.Content, allowReplace);
        }

        #region IServiceDescriptor Members

        /// <summary>
        /// The interface name is the key, which is the element's local name when the descriptor was
        /// read from XML.
        /// </summary>
        string IServiceDescriptor.Name
        {
            get
            {
                return Key;
            }
        }

        IServiceMetaContent IServiceDescriptor.ServiceMetaContent
        {
            get
            {
                return m_ServiceMetaContent;
            }
        }

        #endregion
    }
}
