using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.FileService.Private
{
	/// <summary>
	/// Summary description for InstallationFileServiceException.
	/// </summary>
    [Serializable]
	internal class InstallationFileServiceException :   NonRecoverableException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InstallationFileServiceException"/> class.
		/// </summary>
		public InstallationFileServiceException()  	{}

		/// <summary>
		/// Initializes a new instance of the <see cref="InstallationFileServiceException"/> class.
		/// </summary>
		public InstallationFileServiceException(string message)
			:base(message){}

		/// <summary>
		/// Initializes a new instance of the <see cref="InstallationFileServiceException"/> class.
		/// </summary>
		public InstallationFileServiceException(string message, Exception innerException)
			:base(message, innerException){}

        /// <summary>
		/// Initializes a new instance of the <see cref="InstallationFileServiceException"/> class.
		/// </summary>
        protected InstallationFileServiceException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
	}
}
