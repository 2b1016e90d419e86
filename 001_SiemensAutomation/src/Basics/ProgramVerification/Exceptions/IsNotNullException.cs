using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics.ProgramVerification;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
    /// <summary>
    /// Represents an exception of the <see cref="IsNotNull{T}"/> type in <see cref="Conditions{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of the verified thing.</typeparam>
    [Serializable]
    internal sealed class IsNotNullException<T> : VerificationException where T : Conditions<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotNullException{T}"/> class.
        /// </summary>
        /// <param name="messageFormat">The format of the message.</param>
        /// <param name="messageParameters">The necessary objects to format the message.</param>
        public IsNotNullException(string messageFormat, params object[] messageParameters) : base(messageFormat, messageParameters)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotNullException{T}"/> class.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The serializationInfo parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or System.Exception.HResult is zero (0).</exception>
        private IsNotNullException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

            // Because Exception implements ISerializable, a formatter rebuilding this type calls
            // this private constructor through reflection; nothing else in this class reaches it.
            // The base(serializationInfo, streamingContext) call completes before this body. A
            // null serializationInfo throws ArgumentNullException there, and a missing class name
            // or zero HResult throws SerializationException there, so this line only sees a
            // restored base state. The check is made through Conditions<Warranty>, independent of
            // the type argument T.
            Conditions<Warranty>.NeverReach(SR.EXCEPTION_MESSAGE_NotSupported);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotNullException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public IsNotNullException(string @string, Exception exception) : base(@string, exception)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotNullException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        public IsNotNullException(string @string) : base(@string)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNotNullException{T}"/> class.
        /// </summary>
        public IsNotNullException() : base(string.Empty)
        {

        }

    }
}
