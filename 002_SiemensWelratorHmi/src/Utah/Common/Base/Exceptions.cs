/*
 * Defines event arguments for a deleted HMI object and two exceptions that carry failure context:
 * a missing property's name, or the source and clone objects of a cloning problem. The event
 * arguments only pass their inputs to the HmiObjectEventArgs base, and each exception keeps its
 * extra data in a private field exposed through a read-only property.
 */
#region Using Directives
using System;
using System.Runtime.Serialization;
using System.Resources;
#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class ObjectDeletedEventArgs : HmiObjectEventArgs
    {
        public ObjectDeletedEventArgs(IHmiObject obj, Siemens.Automation.ObjectFrame.Events.CoreObjectEventArgs coreArgs) : base(obj, coreArgs)
        {
        }

        public ObjectDeletedEventArgs(HmiObjectHandle handle) : base(handle)
        {
        }
    }

    public class PropertyNotExistException : Exception
    {
        private string propertyName;

        public PropertyNotExistException(string propertyName)
        {
            this.propertyName = propertyName;
        }

        /// <summary>
        /// The first string is the property name and the second is the message; in the (string,
        /// Exception) overload below, the single string is the message, so PropertyName stays null
        /// there.
        /// </summary>
        public PropertyNotExistException(string propertyName, string message) : base(message)
        {
            this.propertyName = propertyName;
        }

        public PropertyNotExistException(string propertyName, string message, Exception innerException) : base(message, innerException)
        {
            this.propertyName = propertyName;
        }

        public PropertyNotExistException()
        {
        }

        public PropertyNotExistException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Only base exception state is restored here; propertyName is not read from info, so
        /// PropertyName is null after deserialization.
        /// </summary>
        protected PropertyNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string PropertyName => this.propertyName;
    }

    public class CloneReferenceTypeException : Exception
    {
        private object m_Source;

        private object m_Clone;

        /// <summary>
        /// Leaves the default exception message; every other constructor leaves TheSource and
        /// TheClone null.
        /// </summary>
        public CloneReferenceTypeException(object source, object clone)
        {
            this.m_Source = source;
            this.m_Clone = clone;
        }

        public CloneReferenceTypeException()
        {
        }

        public CloneReferenceTypeException(string message) : base(message)
        {
        }

        public CloneReferenceTypeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CloneReferenceTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public object TheSource => this.m_Source;

        public object TheClone => this.m_Clone;
    }
}
