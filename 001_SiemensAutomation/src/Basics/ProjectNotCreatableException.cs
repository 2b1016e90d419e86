using System;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>Project can not be created. </summary>
    /// <remarks>(e.g. permission problems, UnauthorizedAccessException).</remarks>
    [Serializable]
    [PublicUse]
    public class ProjectNotCreatableException : ProjectBaseException
    {
        /// <summary>
        /// This defaults to an empty string, so MessageParameters yields an empty entry, not null,
        /// when no project is given.
        /// </summary>
        private readonly string m_Project = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotCreatableException"/> class.
        /// </summary>
        public ProjectNotCreatableException()
            : base("The project couldn't be created")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotCreatableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ProjectNotCreatableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotCreatableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ProjectNotCreatableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotCreatableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="project">The project.</param>
        public ProjectNotCreatableException(string message, Exception innerException, string project)
            : base(message, innerException)
        {
            // Only this constructor records the project. All other constructors leave Project
            // empty.
            m_Project = project;
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNotCreatableException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected ProjectNotCreatableException(SerializationInfo info, StreamingContext context)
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
                // The single message parameter is the project path, converted implicitly to
                // MultilingualText.
                yield return m_Project;
            }
        }
    }
}
