namespace Siemens.Automation.Basics.FormattedText.Model
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Siemens.Automation.Basics.Xml;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Provides convenience extensions to simplify IXmlSerializable usage.
    /// </summary>
    [PublicUse]
    public static class XmlSerializableExtensions
    {
        /// <summary>
        /// Extension method that converts the IXmlSerializable instance to XML string
        /// </summary>
        /// <param name="serializable">The IXmlSerializable input.</param>
        /// <returns>An XML string representation of the IXmlSerializable instance.</returns>
        public static string WriteXml(this IXmlSerializable serializable)
        {
            if (serializable == null)
            {
                throw new ArgumentNullException("serializable");
            }

            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter writer = new StringWriter(stringBuilder))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // The inner writer is disposed before the builder is read, which flushes all
                // output to the builder.
                using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
                {
                    serializable.WriteXml(xmlWriter);
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Extension method that initializes the IXmlSerializable instance from the provided XML.
        /// </summary>
        /// <typeparam name="TResult">The type result.</typeparam>
        /// <param name="instance">The IXmlSerializable instance</param>
        /// <param name="sourceXml">The source XML string.</param>
        /// <returns>Initialized IXmlSerializable instance.</returns>
        public static TResult ReadXml<TResult>(this TResult instance, string sourceXml) where TResult : IXmlSerializable
        {
            using (StringReader reader = new StringReader(sourceXml))
            {
                var readerSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();
                // Whitespace is kept because text positions count whitespace nodes, and dropping
                // them would shift node() indexes.
                readerSettings.IgnoreWhitespace = false;

                using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                {
                    instance.ReadXml(xmlReader);
                }
            }

            return instance;
        }

        /// <summary>
        /// Extension method that creates a new instance of the IXmlSerializable from the provided XML reader.
        /// </summary>
        /// <typeparam name="TResult">The type result.</typeparam>
        /// <param name="reader">The XmlReader input.</param>
        /// <returns>Initialized IXmlSerializable instance.</returns>
        public static TResult CreateFromXml<TResult>(this XmlReader reader) where TResult : IXmlSerializable, new()
        {
            TResult instance = new TResult();
            instance.ReadXml(reader);

            return instance;
        }

        /// <summary>
        /// Extension method that creates a new instance of the IXmlSerializable from the provided XML.
        /// </summary>
        /// <typeparam name="TResult">The type result.</typeparam>
        /// <param name="sourceXml">The source XML string.</param>
        /// <returns>Initialized IXmlSerializable instance.</returns>
        public static TResult CreateFromXml<TResult>(string sourceXml) where TResult : IXmlSerializable, new()
        {
            using (StringReader reader = new StringReader(sourceXml))
            {
                // This overload uses default reader settings rather than the secure settings used
                // by ReadXml, and it keeps whitespace by default.
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    return CreateFromXml<TResult>(xmlReader);
                }
            }
        }
    }
}
