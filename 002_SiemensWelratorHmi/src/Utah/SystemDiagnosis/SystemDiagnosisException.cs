using System;
using System.Runtime.Serialization;

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
    /// <summary>
    /// class <code>SystemDiagnosisException</code> defines a specific exception for the diagnosis subsystem.
    /// </summary>
    [Serializable]
    public class SystemDiagnosisException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDiagnosisException"/> class.
        /// ctor The default.
        /// </summary>
        public SystemDiagnosisException() : base("Error in diagnosis subsystem occured.") { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDiagnosisException"/> class.
        /// ctor which set a specific message string.
        /// </summary>
        /// <param name="message">The message.</param>
        public SystemDiagnosisException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDiagnosisException"/> class.
        /// ctor which set a specific message string and an inner exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SystemDiagnosisException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDiagnosisException"/> class.
        /// ctor which set a specific serializationInfo and streamingContext.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The context.</param>
        protected SystemDiagnosisException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
