namespace Siemens.Automation.Basics
{
    /// <summary>
    /// the exception which is thorwn when an unknown commandline option was found and if the parser is configured to throw an exception
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicUse]
    public class UnknownCommandLineOptionException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the UnknownCommandLineOptionException class. 
        /// </summary>
        public UnknownCommandLineOptionException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the UnknownCommandLineOptionException class 
        /// with a specified error message. 
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public UnknownCommandLineOptionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the UnknownCommandLineOptionException class
        /// with a specified error message and a reference to the inner exception that 
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If 
        /// the innerException parameter is not a null reference, the current exception 
        /// is raised in a catch block that handles the inner exception.</param>
        public UnknownCommandLineOptionException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the UnknownCommandLineOptionException class
        /// with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The object that holds the serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected UnknownCommandLineOptionException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
