namespace Siemens.Automation.Basics.FormattedText
{
    using System;
    using System.Xml;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Utilities;

    /// <summary>
    /// A name table for FTML with all predefined and standard Ftml names.
    /// </summary>
    [PublicUse]
    public sealed class FtmlNameTable : NameTable
    {
        /// <summary>
        /// NamspaceAlias sed in all FTML documents.
        /// </summary>
        public const string NamspaceAlias = "ft";

        /// <summary>
        /// Standard namespace sed in all FTML documents.
        /// </summary>
        public const string Namespace = "http://www.siemens.com/Industry/2009/10/01/Automation/FormattedText";

        /// <summary>
        /// The namespace of the FTML elements; the same as <see cref="Namespace"/>.
        /// </summary>
        public const string NS_COMMON = Namespace;

        /// <summary>
        /// Lazy according to .Net guidelines.
        /// </summary>
        private static readonly Lazy<FtmlNameTable> s_Instance = Lazy.Create(() => new FtmlNameTable(), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Initializes a new instance of the <see cref="FtmlNameTable"/> class.
        /// </summary>
        public FtmlNameTable()
        {
            // The namespace is added first so that documents parsed with this table reuse the same
            // string instance for it as for the tag and attribute names added next.
            Add(Namespace);
            FtmlTag.FillNameTable(this);
            FtmlAttribute.FillNameTable(this);
            this.NamespaceManager = new XmlNamespaceManager(this);
            // Mapping both the empty prefix and the alias to the same namespace lets XPath written
            // with or without the prefix resolve against this manager.
            this.NamespaceManager.AddNamespace(string.Empty, Namespace);
            this.NamespaceManager.AddNamespace(NamspaceAlias, Namespace);
        }

        /// <summary>
        /// Gets the singleton instance of this type
        /// </summary>
        /// <value>The instance.</value>
        public static FtmlNameTable Instance => s_Instance.Value;

        /// <summary>
        /// The NamepaceManager with resolution for the both namespace aliases "" and "ft".
        /// </summary>
        /// <value>The namespace manager.</value>
        public XmlNamespaceManager NamespaceManager { get; private set; }
    }
}
