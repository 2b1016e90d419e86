namespace Siemens.Automation.Basics.FormattedText
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml.Schema;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Utilities;

    /// <summary>
    /// This class provides access methods to all embedded ftml schema files.
    /// </summary>
    [PublicUse]
    public static class SchemaProvider
    {
        /// <summary>
        /// Each embedded schema resource name must be prefixed with this type in this assembly.
        /// </summary>
        internal const string ResourceIdPrefix = "Siemens.Automation._Schema.FormattedText.";

        /// <summary>
        /// The name of the Formatted Text schema.
        /// </summary>
        internal const string FormattedTextSchemaName = "Automation-2009-FormattedText.xsd";

        /// <summary>
        /// The name of the Project Text schema.
        /// </summary>
        internal const string ProjectTextSchemaName = "Automation-2009-ProjectText.xsd";

        /// <summary>
        /// The name of the Cascading Tooltip schema.
        /// </summary>
        internal const string CascadingTooltipSchemaName = "Automation-2009-CascadingTooltip.xsd";

        /// <summary>
        /// The name of the Feedback Text schema.
        /// </summary>
        internal const string FeedbackTextSchemaName = "Automation-2009-FeedbackText.xsd";

        /// <summary>
        /// projectText-Printing
        /// </summary>
        internal const string ProjectTextPrintingSchemaName = "Automation-2009-ProjectText-Printing.xsd";

        /// <summary>
        /// The EOM Formatted Text Schema name
        /// </summary>
        internal const string EomFormattedTextSchemaName = "Automation-2012-FormattedText-Eom.xsd";

        /// <summary>
        /// Lazy.
        /// </summary>
        private static readonly Lazy<XmlSchema> s_FormattedTextSchema = Lazy.Create(() => GetSchema(FormattedTextSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Lazy
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_ProjectTextSchemaSet = Lazy.Create(() => GetSchemaSet(ProjectTextSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Lazy
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_ProjectTextPrintingSchemaSet = Lazy.Create(() => GetSchemaSet(ProjectTextPrintingSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Lazy
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_CascadingTooltipSchemaSet = Lazy.Create(() => GetSchemaSet(CascadingTooltipSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Lazy
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_FeedbackTextSchemaSet = Lazy.Create(() => GetSchemaSet(FeedbackTextSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Lazy
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_EomFormattedTextSchema = Lazy.Create(() => GetSchemaSet(EomFormattedTextSchemaName), System.Threading.LazyThreadSafetyMode.None);

        /// <summary>
        /// Gets the Ftml schema.
        /// </summary>
        public static XmlSchema FormattedTextSchema
        {
            get
            {
                return s_FormattedTextSchema.Value;
            }
        }

        /// <summary>
        /// Gets the Ftml schema set for Project texts.
        /// </summary>
        public static XmlSchemaSet ProjectTextSchemaSet
        {
            get
            {
                return s_ProjectTextSchemaSet.Value;
            }
        }

        /// <summary>
        /// Gets the Ftml schema set for printing Project texts.
        /// </summary>
        public static XmlSchemaSet ProjectTextPrintingSchemaSet
        {
            get
            {
                return s_ProjectTextPrintingSchemaSet.Value;
            }
        }

        /// <summary>
        /// Gets the Ftml schema set for CascadingTooltips.
        /// </summary>
        public static XmlSchemaSet CascadingTooltipSchemaSet
        {
            get
            {
                return s_CascadingTooltipSchemaSet.Value;
            }
        }

        /// <summary>
        /// Gets the Ftml schema set for FeedbackTexts.
        /// </summary>
        public static XmlSchemaSet FeedbackTextSchemaSet
        {
            get
            {
                return s_FeedbackTextSchemaSet.Value;
            }
        }

        /// <summary>
        /// Gets the EOM FormattedText
        /// </summary>
        public static XmlSchemaSet EomFormattedTextSchemaSet
        {
            get
            {
                return s_EomFormattedTextSchema.Value;
            }
        }

        /// <summary>
        /// Gets the schema stream.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns>Stream.</returns>
        /// <exception cref="System.InvalidOperationException">Unable to read schema from embedded resource.</exception>
        internal static Stream GetSchemaStream(string schemaName)
        {
            // Resource names are the prefix plus the file name, so a schema added to the assembly
            // must keep this prefix to be found.
            var resourceName = ResourceIdPrefix + schemaName;
            var stream = typeof(SchemaProvider).Assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Unable to read schema from embedded resource {0}", resourceName));
            }

            return stream;
        }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns>XmlSchema</returns>
        private static XmlSchema GetSchema(string schemaName)
        {
            // XmlSchema.Read reads the whole stream before returning, so the stream can be
            // disposed here.
            using (var schemaStream = GetSchemaStream(schemaName))
            {
                return XmlSchema.Read(schemaStream, null);
            }
        }

        /// <summary>
        /// Gets the schema set.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns>XmlSchemaSet</returns>
        private static XmlSchemaSet GetSchemaSet(string schemaName)
        {
            // The resolver lets include and import directives inside the schema load sibling
            // schemas from embedded resources rather than from the file system or network.
            var result = new XmlSchemaSet
            {
                XmlResolver = new ResourceUriResolver()
            };
            // The set is not compiled here, so compilation happens when it is first used for
            // validation.
            result.Add(GetSchema(schemaName));

            return result;
        }
    }
}
