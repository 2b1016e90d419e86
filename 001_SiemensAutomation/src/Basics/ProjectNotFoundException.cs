using System;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Project cannot be found.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class ProjectNotFoundException : ProjectBaseException
    {
        /// <summary>
        /// This defaults to an empty string, so Project is empty unless the three-argument
        /// constructor is used.
        /// </summary>
        private readonly string m_Project = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotFoundException"/> class.
        /// </summary>
        public ProjectNotFoundException()
            : base("The project can not be found")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ProjectNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ProjectNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="project">The project.</param>
        public ProjectNotFoundException(string message, Exception innerException, string project)
            : base(message, innerException)
        {
            // This is the constructor used by the folder helpers, which pass the path as it was
            // given to them.
            m_Project = project;
        }

        /// <summary>
        /// Initializes a new instance of the ProjectNotFoundException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected ProjectNotFoundException(SerializationInfo info, StreamingContext context)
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
                // This yields one parameter, the project path, which is empty when none was
                // supplied.
                yield return m_Project;
            }
        }
    }
}
