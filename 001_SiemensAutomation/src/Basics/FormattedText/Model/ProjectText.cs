/*
 * A formatted text restricted to exactly one ProjectString paragraph, followed in XML by an
 * optional fieldinfos section and an optional source section. Reading lets the base class read the
 * body, then scans the remaining children up to the root end tag. The fieldinfos section goes to
 * FieldInfosSerializer for the paragraph, and the source section is kept as a SourceItem. Writing
 * emits the body, the field infos and the source, in that order.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Use Project Text to specify HMI project's texts(tags, etc.).
    /// </summary>
    [PublicUse]
    public sealed class ProjectText : FormattedText
    {
        /// <summary>
        /// Holds its default value until a source is read or copied; its null InnerXml then
        /// suppresses the source section on write.
        /// </summary>
        private SourceItem m_Source;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectText"/> class.
        /// </summary>
        public ProjectText()
        {
        }


        /// <summary>
        /// Gets the ProjectString.
        /// </summary>
        /// <value>The ProjectString.</value>
        public ProjectString Text
        {
            get
            {
                // A new, empty text gets its paragraph created here on first access; any other
                // shape than one ProjectString throws.
                EnsureOneAndOnlyOneParagraph();
                return (ProjectString)this[0];
            }
        }



        protected override string GetRootTagName()
        {
            return "ProjectText";
        }



        public override void ReadXml([NotNull] XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            base.ReadXml(reader);

            // Returns the reader from an attribute to its element node, if it was left on one,
            // before the section names are compared.
            reader.MoveToElement();


            bool fieldInfoSectionFound = false;
            while (reader.Name != GetRootTagName())
            {
                switch (reader.Name)
                {
                    case "fieldinfos":
                        ((IXmlSerializable)new FieldInfosSerializer(Text)).ReadXml(reader);
                        fieldInfoSectionFound = true;
                        break;
                    case "source":
                        m_Source = reader.CreateFromXml<SourceItem>();
                        break;
                    default:
                        reader.Read();
                        break;
                }
            }

            // Throws unless the text now holds exactly one ProjectString.
            CheckOneAndOnlyOneParagraph();

            // A missing field info section is accepted only when the paragraph has no fields,
            // mirroring WriteFieldInfosXml, which writes nothing in that case.
            if (!fieldInfoSectionFound)
            {
                if (Text.GetFields().Any())
                {
                    throw new InconsistentFtmlException("Project text has fields, but no field infos section was found.");
                }
            }                

            reader.ReadEndElement();
        }

        private void EnsureOneAndOnlyOneParagraph()
        {
            if (Count == 0)
            {
                var projectString = new ProjectString();
                Add(projectString);
                return;
            }
            CheckOneAndOnlyOneParagraph();
        }

        private void CheckOneAndOnlyOneParagraph()
        {
            if (Count == 1 && this[0] is ProjectString)
            {
                return;
            }

            throw new InconsistentFtmlException("Project text must have one and only one paragraph (<p> Tag)");
        }



        protected override IFormattedItem CreateItemByTag(string tagName)
        {
            // Only p is allowed, so a ul or ol in the body fails the read.
            if (tagName == "p")
            {
                return new ProjectString();
            }
            throw new InconsistentFtmlException(string.Format("Tag [{0}] is not supported item.", tagName));
        }



        protected override void WriteContentXml([NotNull] XmlWriter writer)
        {
            base.WriteContentXml(writer);
            WriteFieldInfosXml(writer);
            WriteSourceXml(writer);
        }


        public override FormattedTextType FormattedTextType
        {
            get
            {
                return FormattedTextType.ProjectText;
            }
        }



        public void CopySourceFrom([NotNull] ProjectText originalText)
        {
            if (originalText == null)
            {
                throw new ArgumentNullException("originalText");
            }

            // SourceItem is a struct, so its fields are copied, but both texts then share the same
            // Attributes dictionary.
            m_Source = originalText.m_Source;
        }



        private void WriteFieldInfosXml([NotNull] XmlWriter writer)
        {
            ((IXmlSerializable)new FieldInfosSerializer(Text)).WriteXml(writer);
        }

        private void WriteSourceXml([NotNull] XmlWriter writer)
        {
            // A source without inner XML is not written, even when it had attributes.
            if (!string.IsNullOrEmpty(m_Source.InnerXml))
            {
                ((IXmlSerializable)m_Source).WriteXml(writer);
            }
        }
    }
}
