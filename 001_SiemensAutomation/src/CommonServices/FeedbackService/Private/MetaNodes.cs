/*
 * Names used in the feedback message metadata. The nesting of the classes follows the nesting of
 * the nodes: each upper-case constant names a child node, and the nested class of the same name
 * holds the names used inside that node. Node names are written in Pascal case, and the names
 * under Progress are written in camel case.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    /// <summary>
    /// Names of the nodes and attributes of the feedback message meta data.
    /// </summary>
    [Private]
    internal static class MetaNodes
    {
        internal const string FEEDBACKMESSAGES = "FeedbackMessages";
        /// <summary>
        /// Its value equals the name of the nested Service class that holds the names for this
        /// node.
        /// </summary>
        internal const string SERVICE = "Service";

        internal static class Service
        {
            internal const string ServiceNumber = "ServiceNumber";
            internal const string Assembly = "Assembly";
            internal const string ResourceBaseName = "ResourceBaseName";
            /// <summary>
            /// Names the Progress child node of Service. Its contents are listed in the nested
            /// Progress class below.
            /// </summary>
            internal const string PROGRESS = "Progress";

            internal static class Progress
            {
                internal const string MessageId = "messageId";
                internal const string DialogTitle = "dialogTitle";
                /// <summary>
                /// coreText and detailedText appear in Progress, AlternateMessage and
                /// SuccessMessage with the same strings, so the enclosing node decides which one is
                /// meant.
                /// </summary>
                internal const string CoreText = "coreText";
                internal const string DetailedText = "detailedText";
                internal const string Type = "type";
                internal const string Interruptable = "interruptable";
                internal const string SUCCESSMESSAGE = "SuccessMessage";
                /// <summary>
                /// The nested AlternateMessage class adds a name to distinguish one alternate
                /// message from another.
                /// </summary>
                internal const string ALTERNATEMESSAGE = "AlternateMessage";

                internal static class AlternateMessage
                {
                    internal const string Name = "name";
                    internal const string CoreText = "coreText";
                    internal const string DetailedText = "detailedText";
                }

                internal static class SuccessMessage
                {
                    internal const string CoreText = "coreText";
                    internal const string DetailedText = "detailedText";
                    internal const string ShowAgainCheckBox = "showAgainCheckBox";
                }
            }
        }
    }
}
