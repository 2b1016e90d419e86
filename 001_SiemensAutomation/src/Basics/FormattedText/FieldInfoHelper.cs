using Siemens.Automation.ComponentContracts;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// This class is used to make a FTML document consistent,
    /// everytime a FTML document is obtained from storage.
    /// </summary>
    [PublicUse]
    public static class FieldInfoHelper
    {
        internal static XmlNode[] ToArray(XmlNodeList nodeList)
        {
            if (nodeList == null) throw new ArgumentNullException("nodeList");
            XmlNode[] nodes = new XmlNode[nodeList.Count];
            for (int i = 0; i < nodeList.Count; i++)
            {
                nodes[i] = nodeList[i];
            }
            return nodes;
        }

        /// <summary>
        /// Both arrays must be sorted with the same invariant-culture comparer, because the merge
        /// walk in EnsureConsistency only works on two lists in matching sort order.
        /// </summary>
        internal static XmlNode[] ToArraySortedByName(XmlNodeList nodeList)
        {
            XmlNode[] nodes = ToArray(nodeList);
            Array.Sort(nodes, ComparisonByName);
            return nodes;
        }

        internal static XmlNode[] ToArraySortedByRef(XmlNodeList nodeList)
        {
            XmlNode[] nodes = ToArray(nodeList);
            Array.Sort(nodes, ComparisonRef);
            return nodes;
        }

        private static int XmlNodeComparisonByAttribute(XmlNode x, XmlNode y, String attribute)
        {
            // Throws ArgumentException when a node lacks the attribute, so sorting fails on any
            // field without "ref" or fieldinfo without "name".
            return StringComparer.InvariantCulture.Compare(GetAttributevalue(x, attribute), GetAttributevalue(y, attribute));
        }

        private static int ComparisonByName(XmlNode x, XmlNode y)
        {
            return XmlNodeComparisonByAttribute(x, y, "name");
        }

        private static int ComparisonRef(XmlNode x, XmlNode y)
        {
            return XmlNodeComparisonByAttribute(x, y, "ref");
        }

        /// <summary>
        /// Get the value of an attribute
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static String GetAttributevalue(XmlNode node, String attributeName)
        {
            // Null nodes throw here rather than sorting first or last.
            if (node == null) throw new ArgumentNullException("node", String.Format(CultureInfo.InvariantCulture, "Unable to compare null nodes."));
            XmlAttribute attribute = node.Attributes[attributeName];
            if (attribute == null) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Node [{0}] does not have attribute [{1}] needed to compare it.", node.Name, attributeName));
            return attribute.Value;
        }

        /// <summary>
        /// Ensures that XML document has unique fieldinfo names, all field refs have unique names and all refs correspond to 1 fieldinfo
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <exception cref="InconsistentFtmlException"></exception>
        public static void EnsureConsistency(XmlDocument xmlDocument)
        {
            XmlNode[] fieldinfos;
            EnsureXmlHasFieldInfo(xmlDocument, out fieldinfos);
        }

        /// <summary>
        /// Ensures that XML document has unique fieldinfo names, all field refs have unique names and all refs correspond to 1 fieldinfo
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns>true if xmldocument is consistent</returns>
        public static bool IsConsistent(XmlDocument xmlDocument)
        {
            XmlNode[] fieldinfos;
            try
            {
                EnsureXmlHasFieldInfo(xmlDocument, out fieldinfos);
            }
            catch (InconsistentFtmlException)
            {
                return false;
            }
            // Any inconsistency returns false above. A document without fieldinfo elements and
            // without field refs is consistent.
            return true;
        }

        private static void EnsureXmlHasFieldInfo(XmlDocument xmlDocument, out XmlNode[] infos)
        {
            if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

            XmlNodeList fieldRefList = null;
            XmlNodeList fieldInfoList = null;

            try
            {
                // A missing document element or a blank or whitespace xmlns throws. Documents
                // without a schema namespace are rejected before any field checks.
                XmlAttribute xmlns = xmlDocument.DocumentElement?.Attributes["xmlns"];
                if (string.IsNullOrWhiteSpace(xmlns?.Value)) throw new InconsistentFtmlException("No namespace for schema validation found");

                fieldRefList = xmlDocument.GetElementsByTagName("field");
                XmlNode[] refs = ToArraySortedByRef(fieldRefList);
                fieldInfoList = xmlDocument.GetElementsByTagName("fieldinfo");
                infos = ToArraySortedByName(fieldInfoList);

                // The arrays are already sorted, so duplicates sit next to each other and one pass
                // comparing neighbours finds them.
                EnsureUniqueness(infos, "name");
                EnsureUniqueness(refs, "ref");

                // Both arrays must be sorted and free of duplicates here. Otherwise the one-to-one
                // merge below would skip or mismatch entries.
                EnsureConsistency(refs, infos);
            }
            finally
            {
                // The node lists are disposed in finally, so they are released even when
                // validation throws.
                if (fieldRefList != null) ((IDisposable)fieldRefList).Dispose();
                if (fieldInfoList != null) ((IDisposable)fieldInfoList).Dispose();
            }
        }

        private static void EnsureUniqueness(XmlNode[] nodes, String attributeName)
        {
            // With null as the start value, the first element never counts as a duplicate.
            String lastValue = null;
            for (int i = 0; i < nodes.Length; i++)
            {
                String current = GetAttributevalue(nodes[i], attributeName);
                // Equality here is ordinal, while sorting used the invariant culture. Values the
                // culture comparer treats as equal but that differ in characters are not reported.
                if (current.Equals(lastValue))
                {
                    ThrowDublicateFieldInfoException(current);
                }
                lastValue = current;
            }
        }

        // All field and fieldinfo xml objects lists have to be consistent.
        private static void EnsureConsistency(XmlNode[] refs, XmlNode[] infos)
        {
            // This is a merge walk over two sorted arrays. For example, with refs [a, b] and infos
            // [a, c], "a" matches and both pointers advance. Then "b" < "c" shows that no info
            // named "b" exists, so it throws.
            Int32 refPointer = 0;
            Int32 infoPointer = 0;

            // Document is e.g. <project><field ref="a"/><field ref="b"/></project>
            while (refPointer < refs.Length && infoPointer < infos.Length)
            {
                String refVal = GetAttributevalue(refs[refPointer], "ref");
                String infoVal = GetAttributevalue(infos[infoPointer], "name");
                int c = StringComparer.InvariantCulture.Compare(refVal, infoVal);
                if (c == 0)
                {
                    refPointer++;
                    infoPointer++;
                }
                else if (c < 0)
                {
                    ThrowMissingFieldInfoException(refVal);
                }
                else
                {
                    // An info below the current ref has no ref. Unused infos are allowed and
                    // skipped.
                    infoPointer++;
                }
            }

            // Remaining field refs have no corresponding field info.
            while (refPointer < refs.Length)
            {
                ThrowMissingFieldInfoException(GetAttributevalue(refs[refPointer], "ref"));
            }

            // Due to the specification additional field infos do not cause problems and are silently cleaned by ftml renderer.
            while (infoPointer < infos.Length)
            {
                infoPointer++;
            }
        }

        internal static void ThrowMissingFieldInfoException(string fieldName)
        {
            throw new InconsistentFtmlException(new MultiLanguageString("MessageFieldInfoMissing", typeof(FieldInfoHelper), fieldName));
        }

        /// <summary>
        /// Passes no inner exception.
        /// </summary>
        internal static void ThrowDublicateFieldInfoException(string fieldName)
        {
            ThrowDublicateFieldInfoException(fieldName, null);
        }

        internal static void ThrowDublicateFieldInfoException(string fieldName, Exception exception)
        {
            throw new InconsistentFtmlException(new MultiLanguageString("MessageDublicateFieldInfoName", typeof(FieldInfoHelper), fieldName), exception);
        }
    }
}
