using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics.ProgramVerification;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
    /// <summary>
    /// Represents an exception of the <see cref="IsNull{T}"/> type in <see cref="Conditions{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of the verified thing.</typeparam>
    [Serializable]
    internal sealed class IsNullException<T> : VerificationException where T : Conditions<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullException{T}"/> class.
        /// </summary>
        /// <param name="messageFormat">The format of the message.</param>
        /// <param name="messageParameters">The necessary objects to format the message.</param>
        public IsNullException(string messageFormat, params object[] messageParameters) : base(messageFormat, messageParameters)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullException{T}"/> class.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The serializationInfo parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or System.Exception.HResult is zero (0).</exception>
        private IsNullException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

            // This private constructor is only reachable when a formatter rebuilds the exception
            // through reflection, since Exception implements ISerializable and no constructor here
            // chains to it. The base initializer taking serializationInfo and streamingContext
            // runs first. A null serializationInfo, a null class name or a zero HResult fails
            // there with the exceptions listed above before this line. A well-formed payload gets
            // here and is reported as not supported. The call is fixed on Warranty rather than T.
            Conditions<Warranty>.NeverReach(SR.EXCEPTION_MESSAGE_NotSupported);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public IsNullException(string @string, Exception exception) : base(@string, exception)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullException{T}"/> class.
        /// </summary>
        /// <param name="string">The error message.</param>
        public IsNullException(string @string) : base(@string)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IsNullException{T}"/> class.
        /// </summary>
        public IsNullException() : base(string.Empty)
        {

        }

    }
}
