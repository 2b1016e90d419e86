using System;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Project name is to long for the current OS.<para></para>
    /// (e.g. max path for 98 = 260, and for XP = 248)
    /// </summary>
    [Serializable]
    [PublicUse]
    public class ProjectNameTooLongException : ProjectNotCreatableException
    {
        /// <summary>
        /// This defaults to an empty string, so FileName is never null unless a null is passed in
        /// explicitly.
        /// </summary>
        private readonly string m_FileName = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNameTooLongException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ProjectNameTooLongException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNameTooLongException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="fileName">Name of the file.</param>
        public ProjectNameTooLongException(string message, string fileName)
            : base(message)
        {
            m_FileName = fileName;
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNameTooLongException class with default parameter.
        /// </summary>
        public ProjectNameTooLongException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNameTooLongException class.
        /// </summary>
        /// <param name="message">Message to store in exception.</param>
        /// <param name="innerException">InnerException which caused the exception to get thrown.</param>
        public ProjectNameTooLongException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNameTooLongException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected ProjectNameTooLongException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // This reads back the "FileName" entry written by GetObjectData. The key must match on
            // both sides, or deserialisation throws.
            m_FileName = info.GetString("FileName");
        }

        /// <summary>
        /// Name of the file which is too long.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_FileName;
            }
        }

        /// <summary>
        /// When overridden in a derived class, sets the System.Runtime.Serialization.SerializationInfo with information about the exception.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The file name is added before the base data. The base class does not know about this
            // field, so omitting this line would lose it across serialisation.
            info.AddValue("FileName", m_FileName);
            base.GetObjectData(info, context);
        }
    }
}
