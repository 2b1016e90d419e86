using System;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>Project is not complete (e.g. one or more Files are deleted).</summary>
    [Serializable]
    [PublicUse]
    public class ProjectPartiallyDeletedException : ProjectBaseException
    {
        /// <summary>
        /// This defaults to an empty string, so MessageParameters never yields null for the default
        /// constructors.
        /// </summary>
        private readonly string m_Project = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPartiallyDeletedException"/> class.
        /// </summary>
        public ProjectPartiallyDeletedException()
            : base("The project was partially deleted")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPartiallyDeletedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ProjectPartiallyDeletedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPartiallyDeletedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ProjectPartiallyDeletedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPartiallyDeletedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="project">The project.</param>
        public ProjectPartiallyDeletedException(string message, Exception innerException, string project)
            : base(message, innerException)
        {
            // This is set by the folder helpers when a FileNotFoundException shows that project
            // files are missing.
            m_Project = project;
        }

        /// <summary>
        /// Initializes a new instance of the ProjectPartiallyDeletedException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected ProjectPartiallyDeletedException(SerializationInfo info, StreamingContext context)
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
                // This yields one parameter, the project path, for building the localized message.
                yield return m_Project;
            }
        }
    }
}
