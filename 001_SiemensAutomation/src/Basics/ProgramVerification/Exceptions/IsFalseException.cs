using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics.ProgramVerification;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
    /// <summary>
    /// Represents an exception of the <see cref="IsFalse{T}"/> type in <see cref="Conditions{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of the verified thing.</typeparam>
    [Serializable]
    internal sealed class IsFalseException<T> : VerificationException where T : Conditions<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsFalseException{T}"/> class.
        /// </summary>
        /// <param name="messageFormat">The format of the message.</param>
        /// <param name="messageParameters">The necessary objects to format the message.</param>
        public IsFalseException(string messageFormat, params object[] messageParameters) : base(messageFormat, messageParameters)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsFalseException{T}"/> class.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The serializationInfo parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or System.Exception.HResult is zero (0).</exception>
        private IsFalseException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

            // A formatter rebuilding this exception reaches this private constructor through
            // reflection, because Exception implements ISerializable; no constructor in this class
            // chains to it. The base initializer with serializationInfo and streamingContext runs
            // before this body. A null serializationInfo, a null class name or a zero HResult
            // therefore throws there before this line is reached. Only a well-formed payload gets
            // here, where the rebuild is reported as not supported. Conditions is closed over
            // Warranty, not T.
            Conditions<Warranty>.NeverReach(SR.EXCEPTION_MESSAGE_NotSupported);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsFalseException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public IsFalseException(string @string, Exception exception) : base(@string, exception)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsFalseException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        public IsFalseException(string @string) : base(@string)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsFalseException{T}"/> class.
        /// </summary>
        public IsFalseException() : base(string.Empty)
        {

        }

    }
}
