using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    [PublicUse]
    public struct CharacterElement : IFormattedElement, IXmlSerializable
    {
        /// <summary>
        /// The indexer creates these on demand, so a change to one never reaches the
        /// FormattedString it came from.
        /// </summary>
        public CharacterElement(char character, ElementStyles styles) : this()
        {
            Character = character;
            Styles = styles;
        }

        public char Character { get; set; }

        public ElementStyles Styles { get; set; }

        public ElementType ElementType { get { return ElementType.Character; } }

        #region IXmlSerializable Members
        /// <summary>
        /// This method is reserved and should not be used.
        /// When implementing the <see cref="T:System.Xml.Serialization.IXmlSerializable"/> interface, 
        /// you should return null (Nothing in Visual Basic) from this method, and instead, 
        /// if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/>
        /// to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation 
        /// of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> 
        /// method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
        /// </returns>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> stream from which the object is deserialized.</param>
        /// <exception cref="ArgumentNullException">reader is null.</exception>
        /// <exception cref="NotSupportedException"> Reading of single character formatted text is not supported. Use </exception>
        /// <see cref="FormattedString"/> to deserialize a character with its style.
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // A single char cannot carry its style in XML, so reading is refused instead of losing
            // the style.
            throw new NotSupportedException("It is not allowed to deserialize single character pointer. Use FormattedString serialization instead.");
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the 
        /// object is serialized.
        /// </param>
        /// <exception cref="ArgumentNullException">writer is null.</exception>
        /// <remarks>
        /// This writing does not support styles.
        /// Consider to use <see cref="FormattedString"/> instead.
        /// </remarks>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Only the char is written; style tags are produced by FormattedString around it.
            writer.WriteChars(new[] { Character }, 0, 1);
        }
        #endregion
    }
}
