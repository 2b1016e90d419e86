using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics.ProgramVerification;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
    /// <summary>
    /// Represents an exception of the <see cref="IsNotEmpty{T}"/> type in <see cref="Conditions{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of the verified thing.</typeparam>
    [Serializable]
    internal sealed class IsNotEmptyException<T> : VerificationException where T : Conditions<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotEmptyException{T}"/> class.
        /// </summary>
        /// <param name="messageFormat">The format of the message.</param>
        /// <param name="messageParameters">The necessary objects to format the message.</param>
        public IsNotEmptyException(string messageFormat, params object[] messageParameters) : base(messageFormat, messageParameters)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotEmptyException{T}"/> class.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        private IsNotEmptyException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(string.Empty)
        {

            // Unlike the other constructors in this group, this one passes string.Empty to the
            // base and never reads serializationInfo or streamingContext. A null serializationInfo
            // therefore raises no ArgumentNullException from the base. None of the serialized
            // message, inner exception or HResult is restored either. This call is the first thing
            // a formatter reaching this private constructor meets, and any rebuild ends here with
            // the not-supported message, whatever the payload holds.
            Conditions<Warranty>.NeverReach(SR.EXCEPTION_MESSAGE_NotSupported);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotEmptyException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public IsNotEmptyException(string @string, Exception exception) : base(@string, exception)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotEmptyException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        public IsNotEmptyException(string @string) : base(@string)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotEmptyException{T}"/> class.
        /// </summary>
        public IsNotEmptyException() : base(string.Empty)
        {

        }

    }
}
