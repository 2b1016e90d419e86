/*
 * Holds FTML attribute names as string constants and lets callers pre-register them in an
 * XmlNameTable, which atomizes each name for XML reading.
 */
using Siemens.Automation.ComponentContracts;
using System;
using System.Xml;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Definition of names for FTML attributes
    /// </summary>
    [PublicUse]
    public static class FtmlAttribute
    {
        /// <summary>
        /// Ref and Name equal the "ref" and "name" literals that FieldInfoHelper reads from field
        /// and fieldinfo nodes.
        /// </summary>
        public const String Ref = "ref";
        public const String Src = "src";
        public const String Href = "href";
        public const String Index = "index";
        [Obsolete("This tag supports backwards compatibility with inline displayformat. Will be removed to 10.x.", false)]
        public const String Attribute = "attribute";
        public const String Valuetype = "valuetype";
        public const String Name = "name";
        public const String Domaintype = "domaintype";
        public const String Culture = "culture";

        /// <summary>
        /// Adds every constant except the obsolete Attribute name; adding a string already in the
        /// table returns the existing entry, so repeated calls do not duplicate it.
        /// </summary>
        internal static void FillNameTable(XmlNameTable nameTable)
        {
            if (nameTable == null) throw new ArgumentNullException("nameTable");
            nameTable.Add(Ref);
            nameTable.Add(Src);
            nameTable.Add(Href);
            nameTable.Add(Index);
            nameTable.Add(Valuetype);
            nameTable.Add(Name);
            nameTable.Add(Domaintype);
            nameTable.Add(Culture);
        }
    }
}
