/*
 * Attaches field infos read from a fieldinfos element to the field elements of one ProjectString,
 * and writes those infos back out. On read, a map from field id to index is built first, and each
 * read FieldInfo is matched to a field by name and stored into it. Any field left without an info
 * raises InconsistentFtmlException. On write, the section is emitted only when the string has
 * fields; ProjectText creates one instance for each read or write, passing its single paragraph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    internal class FieldInfosSerializer : IXmlSerializable
    {
        private readonly ProjectString m_ProjectString;

        public FieldInfosSerializer([NotNull] ProjectString projectString)
        {
            m_ProjectString = projectString;
        }



        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }



        void IXmlSerializable.ReadXml([NotNull] System.Xml.XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // An empty fieldinfos element is consumed without building the field map, so it
            // assigns no infos and raises no missing-info error.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("fieldinfos");
                return;
            }

            reader.ReadStartElement("fieldinfos");
            // Built before reading, so a duplicate field id fails before any info is assigned.
            Dictionary<string, int> fieldIndicesByName = GetFieldIndicesByName(m_ProjectString);

            foreach (FieldInfo fieldInfo in ReadFieldInfos(reader))
            {
                int fieldIndex;
                // An info whose name matches no field, or whose name was already matched and
                // removed below, is ignored.
                if (!fieldIndicesByName.TryGetValue(fieldInfo.Name, out fieldIndex))
                {
                    continue;
                }

                // The element is read out, given the info and stored back through the indexer so
                // the change reaches the string.
                var fieldElement = (FieldElement)m_ProjectString[fieldIndex];
                fieldElement.FieldInfo = fieldInfo;
                m_ProjectString[fieldIndex] = fieldElement;

                fieldIndicesByName.Remove(fieldInfo.Name);
            }

            // Every name still in the map is a field without an info; e.g. fields A and B with
            // only an info for A report "B".
            if (fieldIndicesByName.Count != 0)
            {
                ThrowMessageFieldInfoMissingExceotion(fieldIndicesByName.Keys);
            }

            reader.ReadEndElement();
        }

        [NotNull]
        private static IEnumerable<FieldInfo> ReadFieldInfos([NotNull] System.Xml.XmlReader reader)
        {
            // Lazily yields each fieldinfo element as the foreach in ReadXml pulls it, skipping
            // other nodes, until the reader reaches the closing fieldinfos tag or the end of
            // input; ReadXml then consumes that closing tag.
            while (reader.Name != "fieldinfos" && !reader.EOF)
            {
                if (reader.Name == "fieldinfo")
                {
                    yield return reader.CreateFromXml<FieldInfo>();
                }
                else
                {
                    reader.Read();
                }
            }
        }

        private static void ThrowMessageFieldInfoMissingExceotion([NotNull] IEnumerable<string> unassigned)
        {
            string fieldNames = string.Join(", ", unassigned.ToArray());
            throw new InconsistentFtmlException(new MultiLanguageString("MessageFieldInfoMissing",
                                                                        typeof(FieldInfosSerializer),
                                                                        new object[] { fieldNames }));
        }

        [NotNull]
        private static Dictionary<string, int> GetFieldIndicesByName([NotNull] ProjectString projectString)
        {
            var fieldIndicesByName = new Dictionary<string, int>();
            foreach (int index in projectString.GetFieldIndices())
            {
                var fieldElement = (FieldElement)projectString[index];
                // Field ids are the map keys, so two fields with the same id are rejected.
                if (fieldIndicesByName.ContainsKey(fieldElement.Id))
                {
                    throw new InconsistentFtmlException(new MultiLanguageString("MessageDublicateFieldInfoName",
                                                                                typeof(FieldInfosSerializer),
                                                                                new object[] { fieldElement.Id }));
                }

                fieldIndicesByName.Add(fieldElement.Id, index);
            }

            return fieldIndicesByName;
        }



        void IXmlSerializable.WriteXml([NotNull] System.Xml.XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The start tag is written on the first field, so a string without fields writes no
            // section; ProjectText accepts a missing section only when there are no fields.
            bool fieldInfoSectionStarted = false;
            foreach (var fieldElement in m_ProjectString.GetFields())
            {
                if (!fieldInfoSectionStarted)
                {
                    writer.WriteStartElement("fieldinfos");
                    fieldInfoSectionStarted = true;
                }

                ((IXmlSerializable)fieldElement.FieldInfo).WriteXml(writer);
            }

            if (fieldInfoSectionStarted)
            {
                writer.WriteEndElement();
            }
        }
    }
}
