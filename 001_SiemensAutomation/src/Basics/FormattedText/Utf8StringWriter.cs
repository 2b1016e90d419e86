namespace Siemens.Automation.Basics.FormattedText
{
    using System.IO;
    using System.Text;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This is a specialized version of StringWriter, which declares UTF8 as encoding.
    /// </summary>
    [PublicUse]
    public sealed class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Utf8StringWriter"/> class.
        /// </summary>
        /// <param name="sb">(optional) the StringBuilder to be used as underlying buffer.</param>
        public Utf8StringWriter(StringBuilder sb)
            : base(sb)
        {
        }

        /// <summary>
        /// Gets the <see cref="T:System.Text.Encoding"></see> in which the output is written.
        /// </summary>
        /// <returns>The Encoding in which the output is written.</returns>
        public override Encoding Encoding
        {
            get
            {
                // Only the declared encoding changes. An XmlWriter over this writer will then
                // write encoding="utf-8" in the declaration, while the text itself stays a .NET
                // string.
                return Encoding.UTF8;
            }
        }
    }
}
