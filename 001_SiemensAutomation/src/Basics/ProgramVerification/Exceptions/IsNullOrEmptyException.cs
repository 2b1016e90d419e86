using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics.ProgramVerification;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
    /// <summary>
    /// Represents an exception of the <see cref="IsNullOrEmpty{T}"/> type in <see cref="Conditions{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of the verified thing.</typeparam>
    [Serializable]
    internal sealed class IsNullOrEmptyException<T> : VerificationException where T : Conditions<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullOrEmptyException{T}"/> class.
        /// </summary>
        /// <param name="messageFormat">The format of the message.</param>
        /// <param name="messageParameters">The necessary objects to format the message.</param>
        public IsNullOrEmptyException(string messageFormat, params object[] messageParameters) : base(messageFormat, messageParameters)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullOrEmptyException{T}"/> class.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The serializationInfo parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or System.Exception.HResult is zero (0).</exception>
        private IsNullOrEmptyException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

            // A formatter rebuilding this exception reaches this private constructor by
            // reflection, because Exception implements ISerializable; no other constructor in this
            // class calls it. The base(serializationInfo, streamingContext) initializer runs
            // before this body. A null serializationInfo throws ArgumentNullException there, and a
            // null class name or zero HResult throws SerializationException, so this line is
            // reached only with a restored base state. Conditions is closed over Warranty here, so
            // the call does not vary with T.
            Conditions<Warranty>.NeverReach(SR.EXCEPTION_MESSAGE_NotSupported);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullOrEmptyException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public IsNullOrEmptyException(string @string, Exception exception) : base(@string, exception)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullOrEmptyException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        public IsNullOrEmptyException(string @string) : base(@string)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullOrEmptyException{T}"/> class.
        /// </summary>
        public IsNullOrEmptyException() : base(string.Empty)
        {

        }

    }
}
