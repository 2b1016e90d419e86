using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// Base class for user level exceptions. This exception class is supposed to
    /// be caught by a user interface, e. g. an exception display window.
    /// </summary>
    [PublicImplements]
    public abstract class UserExceptionBase : RecoverableException {
        /// <summary>
        /// The service ID for the exception translation.
        /// </summary>
        public abstract string ServiceId {
            // Derived classes supply ServiceId, MessageId and MessageParameters so that a display
            // can look up translated text. The string passed to the constructors only sets
            // Message.
            get;
        }
        /// <summary>
        /// The message ID for the exception translation.
        /// </summary>
        public abstract string MessageId {
            get;
        }
        /// <summary>
        /// The message parameters for the exception translation.
        /// </summary>
        public abstract IEnumerable<MultilingualText> MessageParameters {
            // Parameters are MultilingualText rather than plain strings, so each value inserted
            // into the message can carry its own translations.
            get;
        }

        /// <summary>
        /// Constructor with no message fills the Message property of this
        /// exception with a default message.
        /// </summary>
        protected UserExceptionBase()
            : base() {
        }
        /// <summary>
        /// Constructor with message sets the Message property of this exception
        /// to message.
        /// </summary>
        /// <param name="message"></param>
        protected UserExceptionBase(string message)
            : base(message) {
        }
        /// <summary>
        /// Constructor with message and innerException sets the Message property
        /// of this exception to message and the InnerException property to
        /// innerException.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        protected UserExceptionBase(string message, Exception innerException)
            : base(message, innerException) {
        }
        /// <summary>
        /// Initializes an instance of this type from serialized object data.
        /// </summary>
        /// <param name="serializationInfo">
        /// The serialized object data.
        /// </param>
        /// <param name="streamingContext">
        /// The source and destination for the serialized stream.
        /// </param>
        protected UserExceptionBase(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) {
            // no members to read from serializationInfo
        }
    }
}
