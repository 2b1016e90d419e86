using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Thrown when formatted text (FTML) breaks the rules of its structure, for example a tag
    /// that is not supported at its place or a field without field info.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class InconsistentFtmlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InconsistentFtmlException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the fault.</param>
        public InconsistentFtmlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InconsistentFtmlException"/> class.
        /// </summary>
        /// <param name="message">The localizable message that describes the fault; its text in
        /// the current UI language becomes the message.</param>
        public InconsistentFtmlException(MultiLanguageString message)
            : base(message == null ? null : message.ToString())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InconsistentFtmlException"/> class.
        /// </summary>
        /// <param name="message">The localizable message that describes the fault.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public InconsistentFtmlException(MultiLanguageString message, Exception innerException)
            : base(message == null ? null : message.ToString(), innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InconsistentFtmlException"/> class from
        /// serialized data.
        /// </summary>
        protected InconsistentFtmlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
