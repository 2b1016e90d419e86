using Siemens.Automation.Basics.Multilingual;
using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.FileService.Robustness.Private;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable
{
    /// <summary>
    /// The base class for robust file service's recoverable exceptions.
    /// </summary>
    [Serializable]
    [PublicUse]
    public abstract class RobustFileServiceException : RecoverableException
    {
        #region Member Variables

        /// <summary>
        /// This stays null when the instance is built without a path. It is set only in
        /// constructors.
        /// </summary>
        private readonly string m_Path;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes an empty instance of <see cref="RobustFileServiceException"/>
        /// </summary>
        protected RobustFileServiceException()
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="RobustFileServiceException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        protected RobustFileServiceException(string message)
            : base(message)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="RobustFileServiceException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        ///<param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference
        ///(Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        protected RobustFileServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RobustFileServiceException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which the exception occurred</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        protected RobustFileServiceException(string path, string message)
            : base(message)
        {
            // The path is not passed to the base, so Message contains it only if the caller put it
            // in the message text.
            m_Path = path;
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RobustFileServiceException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which the exception occurred</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="innerException">The exception that caused this exception.</param>
        protected RobustFileServiceException(string path, string message, Exception innerException)
            : base(message, innerException)
        {
            m_Path = path;
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="RobustFileServiceException"/> class.
        ///</summary>
        ///
        ///<param name="serializationInfo">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        ///<param name="streamingContext">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected RobustFileServiceException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // The key must match the one written in GetObjectData. Renaming either one breaks
            // deserialization of the path.
            m_Path = serializationInfo.GetString("Path");
        }
        #endregion

        #region Basic Exception Overrides

        /// <summary>
        /// Overriden to support serialization of this exception.
        /// </summary>
        /// <param name="info">The info that the exception should populate</param>
        /// <param name="context">source and destination context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The null check runs before AddValue so a null info fails with a clear argument
            // error.
            if (info == null)
                throw new ArgumentNullException("info");
            // A null path is stored as null and read back as null.
            info.AddValue("Path", m_Path);

            base.GetObjectData(info, context);
        }
        #endregion

        #region Public Members

        /// <summary>
        /// The resource id of the reason for this exception
        /// </summary>
        protected virtual string ReasonResourceId
        {
            get
            {
                // This is the fallback reason id for any subclass that does not override it,
                // including the CouldNot exceptions here.
                return "DefaultReasonForFileAccessFailure";
            }
        }
       
        /// <summary>
        /// Returns the reason for the exception.
        /// </summary>
        /// <returns>The reason for the failure</returns>
        public MultilingualText GetReason()
        {
            // ReasonResourceId is virtual, so the subclass id is used. The lookup type is always
            // RobustFileServiceException, not the runtime type, and the path is passed in as the
            // text argument.
            return MultilingualTextFactory.CreateResourceBased(ReasonResourceId, typeof(RobustFileServiceException), (MultilingualText)m_Path);
        }

        /// <summary>
        /// The path on which this exception occurred
        /// </summary>
        public string Path
        {
            get
            {
                // This is null for exceptions built without a path.
                return m_Path;
            }
        }
        #endregion
    }
}
