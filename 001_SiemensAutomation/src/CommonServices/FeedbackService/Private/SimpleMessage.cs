/*
 * Holds the two resource ids a feedback message is shown with: a core text and a detailed text.
 * Derived types such as ProgressInfo and SuccessMessage pass them to the internal constructor, or
 * set them later through the protected setters.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    [InternalUse]
    public class SimpleMessage
    {
        public string CoreText
        {
            get { return m_CoreText; }
            protected set { m_CoreText = value; }
        }

        public string DetailedText
        {
            get { return m_DetailedText; }
            protected set { m_DetailedText = value; }
        }

        /// <summary>
        /// The simple message ctor
        /// </summary>
        [SuppressMessage("Microsoft.Security","CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Constructor")]
        protected internal SimpleMessage()
        {
        }

        /// <summary>
        /// Stores the ids as given without checks; ProgressInfo supplies its own defaults for empty
        /// ids before they get here.
        /// </summary>
        internal SimpleMessage(string coreTextId, string detailedTextId)
        {
            m_CoreText = coreTextId;
            m_DetailedText = detailedTextId;
        }

        private string m_CoreText;
        private string m_DetailedText;
    }
}
