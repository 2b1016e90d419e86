/*
 * An internal, serializable exception derived from NonRecoverableException; each constructor only
 * passes its message, inner exception or serialization data on to the matching base constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.DeploymentFiles.Private
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    internal class DeploymentFileException : NonRecoverableException
    {
        internal DeploymentFileException() { }
        internal DeploymentFileException(string message) : base(message) { }
        internal DeploymentFileException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Called during deserialization; the base class restores all state, because this type adds
        /// no fields of its own.
        /// </summary>
        protected DeploymentFileException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
