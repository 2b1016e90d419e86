using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Thrown when a data structure is found in a state that breaks its own invariants.
    /// </summary>
    [PublicUse]
    [Serializable]
    public class DataCorruptedException : NonRecoverableException
    {
        /// <summary>
        /// Initializes a new instance with the message that tells what is corrupted.
        /// </summary>
        public DataCorruptedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance from serialized data.
        /// </summary>
        protected DataCorruptedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
