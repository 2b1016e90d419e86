using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
        /// <summary>
        /// Serializable together with the protected serialization constructor lets runtime
        /// formatters rebuild this exception; dropping either makes deserialization fail. The class
        /// adds no fields, so the base constructor restores all of its state.
        /// </summary>
        [Serializable]
        [Private]
        public class SettingsTreeException : Exception
        {
                /// <summary>
                /// Default constructor.
                /// </summary>
                public SettingsTreeException()
                {
                }
                /// <summary>
                /// Constructor that takes a message.
                /// </summary>
                public SettingsTreeException(string message)
                        : base(message)
                {
                }
                /// <summary>
                /// Constructor that takes a message and an inner exception.
                /// </summary>
                public SettingsTreeException(string message, Exception innerException)
                        : base(message, innerException)
                {
                }
                /// <summary>
                /// Constructor that takes serialization info and an exceptions context.
                /// </summary>
                protected SettingsTreeException(System.Runtime.Serialization.SerializationInfo info,
                   System.Runtime.Serialization.StreamingContext context) : base(info, context)
                {
                }
        }
}
