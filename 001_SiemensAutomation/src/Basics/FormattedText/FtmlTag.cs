namespace Siemens.Automation.Basics.FormattedText
{
    using System.Xml;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This class defines tag names which are defined in the Ftml Schema.
    /// </summary>
    [PublicUse]
    public static class FtmlTag
    {
        /// <summary>
        /// Field Tag
        /// </summary>
        public const string Field = "field";

        /// <summary>
        /// Paragraph Tag
        /// </summary>
        public const string P = "p";

        /// <summary>
        /// Breakline
        /// </summary>
        public const string Br = "br";

        /// <summary>
        /// Blank
        /// </summary>
        public const string Nbsp = "nbsp";

        /// <summary>
        /// Unordered Tag
        /// </summary>
        public const string Ul = "ul";

        /// <summary>
        /// List item
        /// </summary>
        public const string Li = "li";

        /// <summary>
        /// Italic
        /// </summary>
        public const string I = "i";

        /// <summary>
        /// Bold
        /// </summary>
        public const string B = "b";

        /// <summary>
        /// Underlined
        /// </summary>
        public const string U = "u";

        /// <summary>
        /// Blinking
        /// </summary>
        public const string Blink = "blink";

        /// <summary>
        /// Image
        /// </summary>
        public const string Img = "img";

        /// <summary>
        /// Anchor/Hyperlink
        /// </summary>
        public const string A = "a";

        /// <summary>
        /// Superscript
        /// </summary>
        public const string Sup = "sup";

        /// <summary>
        /// Subscript
        /// </summary>
        public const string Sub = "sub";

        /// <summary>
        /// Ordered Tag
        /// </summary>
        public const string Ol = "ol";

        /// <summary>
        /// Body
        /// </summary>
        public const string Body = "body";

        /// <summary>
        /// Content id for feature-specific content
        /// </summary>
        public const string FieldInfos = "fieldinfos";

        /// <summary>
        /// Content id for field-specific content, used within feature-specific area
        /// </summary>
        public const string FieldInfo = "fieldinfo";

        /// <summary>
        /// The project text tag
        /// </summary>
        public const string ProjectText = "ProjectText";

        /// <summary>
        /// The reference tag.
        /// </summary>
        public const string Reference = "reference";

        /// <summary>
        /// The subreference tag.
        /// </summary>
        public const string Subreference = "subreference";

        /// <summary>
        /// The domaindata tag.
        /// </summary>
        public const string Domaindata = "domaindata";

        /// <summary>
        /// The absolute tag.
        /// </summary>
        public const string Absolute = "absolute";

        /// <summary>
        /// The source tag.
        /// </summary>
        public const string Source = "source";

        /// <summary>
        /// Container for fieldinfotext elements
        /// </summary>
        public const string FieldInfoTexts = "fieldinfotexts";

        /// <summary>
        /// Container for formatted texts and their respective type, linked to current information
        /// </summary>
        public const string FieldInfoText = "fieldinfotext";

        /// <summary>
        /// The cascading tooltip tag
        /// </summary>
        public const string CascadingTooltip = "CascadingTooltip";

        /// <summary>
        /// The feedback text tag
        /// </summary>
        public const string FeedbackText = "FeedbackText";

        /// <summary>
        /// Fills the name table.
        /// </summary>
        /// <param name="nameTable">The name table.</param>
        internal static void FillNameTable(XmlNameTable nameTable)
        {
            // Only the tag names are added; nothing is removed, so calling this twice on one table
            // is harmless because NameTable returns the existing instance for a duplicate.
            if (nameTable == null)
            {
                throw new System.ArgumentNullException("nameTable");
            }

            nameTable.Add(Field);
            nameTable.Add(P);
            nameTable.Add(Br);
            nameTable.Add(Nbsp);
            nameTable.Add(Ul);
            nameTable.Add(Li);
            nameTable.Add(I);
            nameTable.Add(B);
            nameTable.Add(U);
            nameTable.Add(Blink);
            nameTable.Add(Img);
            nameTable.Add(A);
            nameTable.Add(Sup);
            nameTable.Add(Sub);
            nameTable.Add(Ol);
            nameTable.Add(Body);
            nameTable.Add(FieldInfos);
            nameTable.Add(FieldInfo);
            nameTable.Add(Reference);
            nameTable.Add(Subreference);
            nameTable.Add(Domaindata);
            nameTable.Add(Absolute);
            nameTable.Add(Source);
            nameTable.Add(FieldInfoTexts);
            nameTable.Add(FieldInfoText);
            // The root tags are added as well so that documents of these types share the atomized
            // strings of this table.
            nameTable.Add(CascadingTooltip);
            nameTable.Add(FeedbackText);
        }
    }
}
