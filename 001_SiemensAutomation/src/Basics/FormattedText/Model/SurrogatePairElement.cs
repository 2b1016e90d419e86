using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// A character outside the basic plane, kept as one position of a
    /// <see cref="FormattedString"/> although it is two chars long.
    /// </summary>
    [PublicUse]
    public struct SurrogatePairElement : IFormattedElement, IXmlSerializable
    {
        private readonly char m_HighSurrogate;
        private readonly char m_LowSurrogate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SurrogatePairElement"/> struct.
        /// </summary>
        /// <param name="highSurrogate">The high surrogate.</param>
        /// <param name="lowSurrogate">The low surrogate.</param>
        /// <param name="styles">The styles.</param>
        public SurrogatePairElement(char highSurrogate, char lowSurrogate, ElementStyles styles)
            : this()
        {
            m_HighSurrogate = highSurrogate;
            m_LowSurrogate = lowSurrogate;
            Styles = styles;
        }

        #region FormattedElement Members
        /// <summary>
        /// Gets the high surrogate, which stands for the pair in the text buffer; writes are
        /// ignored.
        /// </summary>
        public char Character
        {
            get { return m_HighSurrogate; }
            set { }
        }

        public ElementStyles Styles { get; set; }

        public ElementType ElementType { get { return ElementType.SurrogatePair; } }
        #endregion

        /// <summary>
        /// Returns both chars of the pair.
        /// </summary>
        public override string ToString()
        {
            return new string(new[] { m_HighSurrogate, m_LowSurrogate });
        }

        #region IXmlSerializable Members
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reading a single pair is not supported; it is read as text by
        /// <see cref="FormattedString"/>.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            throw new NotSupportedException("It is not allowed to deserialize a single surrogate pair. Use FormattedString serialization instead.");
        }

        /// <summary>
        /// Writes both chars of the pair as text.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteSurrogateCharEntity(m_LowSurrogate, m_HighSurrogate);
        }
        #endregion
    }
}
