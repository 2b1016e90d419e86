using System;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>Project can not be deleted. </summary>
    /// <remarks>(e.g. locked/InUse, readonly).</remarks>
    [Serializable]
    [PublicUse]
    public class ProjectNotDeletableException : ProjectBaseException
    {
        /// <summary>
        /// This defaults to an empty string, so Project and MessageParameters are never null unless
        /// null is passed in.
        /// </summary>
        private readonly string m_Project = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotDeletableException"/> class.
        /// </summary>
        public ProjectNotDeletableException()
            : base("The project couldn't be deleted")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotDeletableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ProjectNotDeletableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotDeletableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ProjectNotDeletableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotDeletableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="project">The project.</param>
        public ProjectNotDeletableException(string message, Exception innerException, string project)
            : base(message, innerException)
        {
            // Only this constructor records the project. The parameterless form used by
            // IsProjectDeletable leaves Project empty.
            m_Project = project;
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNotDeletableException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected ProjectNotDeletableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        public string Project
        {
            get { return m_Project; }
        }

        /// <summary>
        /// Gets message parameters which are sent for the error message construction.
        /// </summary>
        /// <value>The message parameters.</value>
        public override IEnumerable<MultilingualText> MessageParameters
        {
            get
            {
                // This yields exactly one parameter, the project path, for building the localized
                // message.
                yield return m_Project;
            }
        }
    }
}
