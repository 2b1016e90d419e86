using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Names shared by the formatted text classes.
    /// </summary>
    [InternalUse]
    internal static class Common
    {
        /// <summary>
        /// The XML namespace of formatted text (FTML).
        /// </summary>
        public const string TextNamespace = FtmlNameTable.Namespace;
    }
}
