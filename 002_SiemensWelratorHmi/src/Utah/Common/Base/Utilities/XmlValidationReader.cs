using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities
{
    /// <summary>
    /// Encapsulation of the XML validation reader.
    /// It has to be constructed using schema file, so the schema can not be changed after loading.
    /// Idea is to avoid readers with loaded schema.
    /// </summary>
    public class XmlValidationReader : XmlReader
    {
        /// <summary>
        /// Stays null until SetFile runs; until then every member throws or reports Closed.
        /// </summary>
        private XmlReader m_xmlReader = null;
        private XmlSchema m_xmlSchema = null;

        /// <summary>
        /// Constructor with xml schema location.
        /// </summary>
        public XmlValidationReader(Assembly assembly, string schema)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            if (schema == null)
            {
                throw new ArgumentNullException("schema");
            }

            // The schema argument is a manifest resource name in the assembly, not a file path.
            using (Stream stream = assembly.GetManifestResourceStream(schema))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("No schema stream available.");
                }

                // With no handler passed, schema errors throw XmlSchemaException here, so the
                // schema is known to load before any file is read.
                m_xmlSchema = XmlSchema.Read(stream, null);
            }
        }

        /// <summary>
        /// Gets the number of attributes on the current node.
        /// </summary>
        public override int AttributeCount
        {
            get
            {
                // Every member uses this guard, so use before SetFile or after Close fails with
                // the same message.
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.AttributeCount;
            }
        }

        /// <summary>
        /// Gets the base URI of the current node.
        /// </summary>
        public override string BaseURI
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.BaseURI;
            }
        }

        /// <summary>
        /// Gets the depth of the current node in the XML document.
        /// </summary>
        public override int Depth
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.Depth;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the reader is positioned at the end of the stream.
        /// </summary>
        public override bool EOF
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.EOF;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current node is an empty element (for example, "/>").
        /// </summary>
        public override bool IsEmptyElement
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.IsEmptyElement;
            }
        }

        /// <summary>
        /// Gets the local name of the current node.
        /// </summary>
        public override string LocalName
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.LocalName;
            }
        }

        /// <summary>
        /// Gets the System.Xml.XmlNameTable associated with this implementation.
        /// </summary>
        public override XmlNameTable NameTable
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.NameTable;
            }
        }

        /// <summary>
        /// Gets the namespace URI (as defined in the W3C Namespace specification) of the node on the current position.
        /// </summary>
        public override string NamespaceURI
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.NamespaceURI;
            }
        }

        /// <summary>
        /// Gets the type of the current node.
        /// </summary>
        public override XmlNodeType NodeType
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.NodeType;
            }
        }

        /// <summary>
        /// Gets the namespace prefix associated with the current node.
        /// </summary>
        public override string Prefix
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.Prefix;
            }
        }

        /// <summary>
        /// Gets the state of the reader.
        /// </summary>
        public override ReadState ReadState
        {
            get
            {
                if (m_xmlReader == null)
                {
                    // Reporting Closed before SetFile lets the shared guard cover both the unset
                    // and the closed state.
                    return ReadState.Closed;
                }

                return m_xmlReader.ReadState;
            }
        }

        /// <summary>
        /// Gets the text value of the current node.
        /// </summary>
        public override string Value
        {
            get
            {
                if (m_xmlReader == null || this.ReadState == ReadState.Closed)
                {
                    throw new InvalidOperationException("Reader already closed.");
                }

                return m_xmlReader.Value;
            }
        }

        /// <summary>
        /// Changes the System.Xml.XmlReader.ReadState to System.Xml.ReadState.Closed.
        /// </summary>
        public override void Close()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                // A second Close throws instead of returning silently.
                throw new InvalidOperationException("Reader already closed.");
            }

            m_xmlReader.Close();
        }

        /// <summary>
        /// Gets the value of the attribute with the specified index.
        /// </summary>
        /// <param name="i">The index of the attribute.</param>
        /// <returns></returns>
        public override string GetAttribute(int i)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.GetAttribute(i);
        }

        /// <summary>
        /// Gets the value of the attribute with the specified LocalName and NamespaceURI.
        /// </summary>
        /// <param name="name">The local name of the attribute.</param>
        /// <param name="namespaceUri">The namespace URI of the attribute.</param>
        /// <returns></returns>
        public override string GetAttribute(string name, string namespaceUri)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.GetAttribute(name, namespaceUri);
        }

        /// <summary>
        /// Gets the value of the attribute with the specified LocalName and NamespaceURI.
        /// </summary>
        /// <param name="name">The local name of the attribute.</param>
        /// <returns></returns>
        public override string GetAttribute(string name)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.GetAttribute(name);
        }

        /// <summary>
        /// Returns the namespace URI (as defined in the W3C Namespace specification) mapped to the specified prefix.
        /// </summary>
        /// <param name="prefix">The prefix whose namespace URI you wish to find.</param>
        /// <returns></returns>
        public override string LookupNamespace(string prefix)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.LookupNamespace(prefix);
        }

        /// <summary>
        /// Moves to the attribute with the specified LocalName and NamespaceURI.
        /// </summary>
        /// <param name="name">The local name of the attribute.</param>
        /// <param name="ns">The namespace URI of the attribute.</param>
        /// <returns></returns>
        public override bool MoveToAttribute(string name, string ns)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.MoveToAttribute(name, ns);
        }

        /// <summary>
        /// Moves to the attribute with the specified LocalName and NamespaceURI.
        /// </summary>
        /// <param name="name">The local name of the attribute.</param>
        /// <returns></returns>
        public override bool MoveToAttribute(string name)
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.MoveToAttribute(name);
        }

        /// <summary>
        /// Moves to the element that contains the current attribute node.
        /// </summary>
        /// <returns></returns>
        public override bool MoveToElement()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.MoveToElement();
        }

        /// <summary>
        /// Moves to the first attribute.
        /// </summary>
        /// <returns></returns>
        public override bool MoveToFirstAttribute()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.MoveToFirstAttribute();
        }

        /// <summary>
        /// Moves to the next attribute.
        /// </summary>
        /// <returns></returns>
        public override bool MoveToNextAttribute()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.MoveToNextAttribute();
        }

        /// <summary>
        /// Reads the next node from the stream.
        /// </summary>
        /// <returns></returns>
        public override bool Read()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.Read();
        }

        /// <summary>
        /// Parses the attribute value into one or more Text, EntityReference, or EndEntity nodes.
        /// </summary>
        /// <returns></returns>
        public override bool ReadAttributeValue()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            return m_xmlReader.ReadAttributeValue();
        }

        /// <summary>
        /// Resolves the entity reference for EntityReference nodes.
        /// </summary>
        public override void ResolveEntity()
        {
            if (m_xmlReader == null || this.ReadState == ReadState.Closed)
            {
                throw new InvalidOperationException("Reader already closed.");
            }

            m_xmlReader.ResolveEntity();
        }


        /// <summary>
        /// Sets the file that have to be parsed.
        /// </summary>
        public void SetFile(FilePath xmlFile)
        {
            // Existence is checked first, so a missing file leaves any current reader in place.
            if (!FileServiceFacade.FileService.ExistsFile(xmlFile))
            {
                throw new InvalidOperationException(string.Format("The specified file <{0}> does not exist!", xmlFile));
            }

            XmlReaderSettings xmlSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();
            // Each call builds a new schema set from the schema loaded once in the constructor, so
            // the schema cannot change between files.
            XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
            xmlSchemaSet.Add(m_xmlSchema);
            xmlSettings.Schemas = xmlSchemaSet;
            xmlSettings.ValidationType = ValidationType.Schema;
            // Every validation error or warning throws, so reading stops at the first problem.
            xmlSettings.ValidationEventHandler += OnValidatingXml;
            // Warnings are also reported, so they throw too.
            xmlSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            Stream xmlStream = FileServiceFacade.FileService.ReadFile(xmlFile);

            // The previous reader is disposed before it is replaced, so one instance can read
            // several files in turn.
            if (m_xmlReader != null)
            {
                ((IDisposable) m_xmlReader).Dispose();
            }

            m_xmlReader = SecureXmlReader.Create(xmlStream, xmlSettings);
        }


        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        /// <param name="disposing">If true, disposes all managed and unmanaged resources; otherwise only unmanaged.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // will clean the managed resources
                if (m_xmlReader != null)
                {
                    ((IDisposable) m_xmlReader).Dispose();
                    // Clearing the field makes ReadState report Closed after disposal.
                    m_xmlReader = null;
                }
                m_xmlSchema = null;
            }
        }

        private void OnValidatingXml(object sender, ValidationEventArgs e)
        {
            // Throwing from the handler makes the exception propagate out of the Read call that
            // found the problem.
            throw new XmlSchemaValidationException(e.Message);
        }
    }
}
