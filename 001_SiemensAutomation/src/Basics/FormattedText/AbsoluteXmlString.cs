using Siemens.Automation.ComponentContracts;
namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Contains an xml string.
    /// </summary>
    [PublicUse]
    public sealed class AbsoluteXmlString
    {
        /// <summary>
        /// Initalizes a new instance of the <see cref="AbsoluteXmlString" /> class.
        /// </summary>
        public AbsoluteXmlString(string value)
        {
            // Stored as given; nothing checks that it is well-formed XML or that it is non-null.
            Value = value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value { get; private set; }
    }
}
