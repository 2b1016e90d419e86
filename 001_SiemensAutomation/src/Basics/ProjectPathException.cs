using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
	/// <summary>
	/// Represents an exception that is thrown when a project could not be created.
	///  </summary>
	[Serializable]
	[PublicUse]
	public class ProjectPathException : ProjectBaseException
	{
		// Member fields
		private ProjectPathErrorCode m_PathErrorCode;
		private string m_ProjectName;
		private string m_Path;
        private string m_Extension;
        private string m_ExpectedExtension;
		private int m_CurrentPathLength;
		private int m_MaxPathLength;
		private int m_CurrentProjectNameLength;
		private int m_MaxProjectNameLength;
		/// <summary>
		/// These two names tell the resource factory where the reason keys are looked up. Each key
		/// string passed in the Create methods must exist there.
		/// </summary>
		private const string s_ResourceAssemblyName = "Siemens.Automation.ProjectManager.Impl";
		private const string s_ResourceTypeName = "Siemens.Automation.ProjectManager.ProjectPathFailedExceptionReasonFactory";

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class
		/// </summary>
		public ProjectPathException()
		{
			// No additional implementation needed.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified error message
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		public ProjectPathException(
			string message) : 
			base(message)
		{
			// No additional implementation needed.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
		/// (for example, because the project file does not exist). </param>
		/// <param name="path">The path where the project was searched.</param>
		public ProjectPathException(string message, 
			ProjectPathErrorCode errorCode, 
			string path) : 
			base(message)
		{
			// Lengths passed as -1 mean "not supplied". The strings are positional and share one
			// type, so swapping path, projectName, extension or expectedExtension still compiles
			// but fills the wrong field.
			this.SetPathErrorInfoInternal(errorCode, 
				path, 
				null, 
				null, 
                null,
				-1, 
				-1, 
				-1, 
				-1);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
        /// (for example, because the project file does not exist). </param>
        /// <param name="extension">The extension.</param>
        /// <param name="expectedExtension">The expected extension.</param>
        public ProjectPathException(string message,
            ProjectPathErrorCode errorCode,
            string extension,
            string expectedExtension) :
            base(message)
        {
            // Path and project name stay null here, so any reason text that shows the path gets an
            // empty string. Only the extension-case reason uses the two extension values.
            this.SetPathErrorInfoInternal(errorCode,
                null,
                null,
                extension,
                expectedExtension,
                -1,
                -1,
                -1,
                -1);
        }

		/// <overloads>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class
		/// </overloads>
		///
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified error 
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public ProjectPathException(string message,
			Exception innerException) : 
			base(message, innerException)
		{
			// No additional implementation needed.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		/// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
		/// (for example, because the project file does not exist). </param>
		/// <param name="path">The path where the project was searched.</param>
		public ProjectPathException(string message,
			Exception innerException,
			ProjectPathErrorCode errorCode, 
			string path) : 
			base(message, 
			innerException)
		{
			// Same sentinel values as the constructor without an inner exception, so Reason does
			// not depend on whether a cause was given.
			this.SetPathErrorInfoInternal(errorCode, 
				path, 
				null, 
				null,
                null,
				-1, 
				-1, 
				-1, 
				-1);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        /// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
        /// (for example, because the project file does not exist). </param>
        /// <param name="extension">The extension.</param>
        /// <param name="expectedExtension">The expected extension.</param>
        public ProjectPathException(string message,
            Exception innerException,
            ProjectPathErrorCode errorCode,
            string extension,
            string expectedExtension) :
            base(message,
            innerException)
        {
            // Path is null, so a code other than the extension-case code produces reason text with
            // an empty path.
            this.SetPathErrorInfoInternal(errorCode,
                null,
                null,
                extension,
                expectedExtension,
                -1,
                -1,
                -1,
                -1);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason, as well as
		/// the current and maximal path length.
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		/// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
		/// (for example, because the project file does not exist). </param>
		/// <param name="path">The path where the project was searched.</param>
		/// <param name="currentPathLength">The current path length.</param>
		/// <param name="maxPathLength">The current maximal path length.</param>
		public ProjectPathException(string message,
			Exception innerException,
			ProjectPathErrorCode errorCode, 
			string path, 
			int currentPathLength, 
			int maxPathLength) : 
			base(message, 
			innerException)
		{
			// No project name is given, so the access-denied and not-found reasons fall back to
			// the path.
			this.SetPathErrorInfoInternal(errorCode, 
				path, 
				null, 
                null,
                null,
				currentPathLength, 
				maxPathLength, 
				-1, 
				-1);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified message, error pathCode and path reason, aswell as
		/// the result of the project name and path length checks.
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		/// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
		/// (for example, because the project file does not exist). </param>
		/// <param name="path">The path where the project was searched.</param>
		/// <param name="projectName">The name the project had when validating the path.</param>
		/// <param name="currentPathLength">The current path length.</param>
		/// <param name="maxPathLength">The current maximal path length.</param>
		/// <param name="currentProjectNameLength">The current project name length.</param>
		/// <param name="maxProjectNameLength"> The current maximal project name length.</param>
		public ProjectPathException(string message,
			Exception innerException,
			ProjectPathErrorCode errorCode, 
			string path, 
			string projectName, 
			int currentPathLength, 
			int maxPathLength, 
			int currentProjectNameLength, 
			int maxProjectNameLength) : 
			base(message, 
			innerException)
		{
			// This is the only public constructor that sets the project name and its limits.
			// Name-based reasons raised through other constructors show an empty name and a
			// maximum of -1.
			this.SetPathErrorInfoInternal(errorCode, 
				path, 
				projectName, 
                null,
                null,
				currentPathLength, 
				maxPathLength, 
				currentProjectNameLength, 
				maxProjectNameLength);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPathException"/> class with the specified serialization info and context.
		/// This constructor required by serialization.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected ProjectPathException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			// Every key read here must be written by GetObjectData under the same name. A key that
			// is absent makes SerializationInfo throw, so a new field must be added in both
			// places. GetString returns null for a value that was stored as null.
			this.SetPathErrorInfoInternal(
				(ProjectPathErrorCode)info.GetValue("PathErrorCode", typeof(ProjectPathErrorCode)),
				info.GetString("Path"),
				info.GetString("ProjectName"),
                info.GetString("Extension"),
                info.GetString("ExpectedExtension"),
				info.GetInt32("CurrentPathLength"),
				info.GetInt32("MaxPathLength"),
				info.GetInt32("CurrentProjectNameLength"),
				info.GetInt32("MaxProjectNameLength"));
		}

		// Properties 
		/// <summary>
		/// Gets the localized message describing this exception.
		/// </summary>
		public MultilingualText Reason
		{
			get
			{
				// The reason is rebuilt on every read and not cached, so setting PathErrorCode
				// afterwards changes the text returned here.
				return this.DeriveReasonFromErrorCode();
			}
		}

		/// <summary>
		/// Gets or sets the path error code.
		/// This value specifies the reason why the project is invalid (for example, because the project file does not exist)
		/// 
		/// This property was possible read-only until now.
		/// Thus, every deserializable exception had to provide custom serialization support.
		/// To avoid this an additional serialization field "PathErrorCode" was introduced, which allows to provide writing access to this property.
		/// </summary>
		public ProjectPathErrorCode PathErrorCode
		{
			get {return this.m_PathErrorCode;} 
			// Writing the code changes which reason text is produced. It does not touch the path,
			// name or length fields, which may then not fit the new code.
			set {this.m_PathErrorCode = value;}
		}

		/// <summary>
		/// Gets the name of the project.
		/// </summary>
		public string ProjectName
		{
			get
			{
				return this.m_ProjectName;
			}
		}

		/// <summary>
		/// Gets the extension of project.
		/// </summary>
        public string Extension
        {
            get
            {
                return this.m_Extension;
            }
        }

        /// <summary>
        /// Gets the expected extension of project.
        /// </summary>
        public string ExpectedExtension
        {
            get
            {
                return this.m_ExpectedExtension;
            }
        }

        /// <summary>
        /// Gets the path where the project was searched.
        /// </summary>
        public string Path
        {
            get
            {
                return this.m_Path;
            }
        }

		/// <summary>
		/// Gets the current project name length.
		/// </summary>
		public int CurrentProjectNameLength
		{
			get
			{
				return this.m_CurrentProjectNameLength;
			}
		}

		/// <summary>
		/// Gets the maximal project name length.
		/// </summary>
		public int MaxProjectNameLength
		{
			get
			{
				return this.m_MaxProjectNameLength;
			}
		}
		
		/// <summary>
		/// Gets the current path length.
		/// </summary>
		public int CurrentPathLength
		{
			get
			{
				return this.m_CurrentPathLength;
			}
		}

		/// <summary>
		/// Gets the maximal path length.
		/// </summary>
		public int MaxPathLength
		{
			get
			{
				return this.m_MaxPathLength;
			}
		}

		// Methods
		/// <summary>
		/// Sets the <see cref="SerializationInfo"/> with information about the exception. This overridden method also invokes the GetObjectData
		/// of the base class.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// The key names are the serialized form. Renaming one breaks the round trip through
			// the protected constructor.
			info.AddValue("PathErrorCode", this.PathErrorCode, typeof(ProjectPathErrorCode));
			info.AddValue("Path", this.Path);
			info.AddValue("ProjectName", this.ProjectName);
            // Null extensions are stored as null and come back as null.
            info.AddValue("Extension", this.Extension);
            info.AddValue("ExpectedExtension", this.ExpectedExtension);
			info.AddValue("CurrentPathLength", this.CurrentPathLength);
			info.AddValue("MaxPathLength", this.MaxPathLength);
			info.AddValue("CurrentProjectNameLength", this.CurrentProjectNameLength);
			info.AddValue("MaxProjectNameLength", this.MaxProjectNameLength);
		}

		/// <summary>
		/// Sets the pathError object
		/// </summary>
		/// <param name="errorCode">The error code. This value specifies the reason why the project path is invalid
		/// (for example, because the project file does not exist). </param>
		/// <param name="path">The path where the project was searched.</param>
		/// <param name="projectName">The name the project had when validating the path.</param>
		/// <param name="currentPathLength">The current path length.</param>
		/// <param name="maxPathLength">The current maximal path length.</param>
		/// <param name="currentProjectNameLength">Current number of project name characters.</param>
		/// <param name="maxProjectNameLength">Max number of project name characters.</param>
		private void SetPathErrorInfoInternal(
			ProjectPathErrorCode errorCode, 
			string path, 
			string projectName, 
            string extension,
            string expectedExtension,
			int currentPathLength, 
			int maxPathLength, 
			int currentProjectNameLength, 
			int maxProjectNameLength)
		{
			// Every field is assigned in one place so no constructor that calls this can leave one
			// out. The parameterless, message-only and message-with-inner constructors skip this
			// call, so their lengths stay 0 rather than -1 and their strings stay null.
			this.m_PathErrorCode = errorCode;
			this.m_Path = path;
            this.m_Extension = extension;
            this.m_ExpectedExtension = expectedExtension;
			this.m_ProjectName = projectName;
			this.m_CurrentPathLength = currentPathLength;
			this.m_MaxPathLength = maxPathLength;
			this.m_CurrentProjectNameLength = currentProjectNameLength;
			this.m_MaxProjectNameLength = maxProjectNameLength;
		}

		/// <summary>
		/// Derives the reason based on the pathError code.
		/// </summary>
		private MultilingualText DeriveReasonFromErrorCode()
		{
			// Each code chooses a resource key and its arguments. The resource text's placeholders
			// rely on the number and order of the arguments each Create method passes.
			switch(this.m_PathErrorCode)
			{
				// Codes not listed below, including any added to the enum later, fall back to the
				// generic path-failed text. Case order has no effect in a C# switch.
				default:
					return this.CreateProjectPathFailedReason();

				case ProjectPathErrorCode.SaveInExistingProjectDirectoryNotAllowed:
					return this.CreateSaveInExistingProjectDirectoryNotAllowedReason();

				// Unknown gives the same PathNotRooted text as PathNotAbsolute, not the generic
				// fallback.
				case ProjectPathErrorCode.Unknown:
				case ProjectPathErrorCode.PathNotAbsolute:
					return this.CreatePathNotRootedReason();

				case ProjectPathErrorCode.ProjectExtensionHasInvalidLowerOrUpperCaseCharacters:
					return this.CreateExtensionHasInvalidLowerOrUpperCaseCharactersReason();

				case ProjectPathErrorCode.InvalidCharacters:
					return this.CreateInvalidCharsReason();

				case ProjectPathErrorCode.UnauthorizedAccess:
					return this.CreateAccessDeniedReason();

				case ProjectPathErrorCode.PathTooLong:
					return this.CreateProjectTooLongReason();

				case ProjectPathErrorCode.SystemMaxFilePathLengthExceeded:
					return this.CreateMaxFilePathTooLongReason();

				case ProjectPathErrorCode.DirectoryAndNameTooLong:
					return this.CreateNameAndPathTooLongReason();

				// Both codes use the project name when one is set and the path otherwise.
				// ProjectDirectoryDoesNotExist always uses the path.
				case ProjectPathErrorCode.ProjectPathDoesNotExist:
				case ProjectPathErrorCode.ProjectFileDoesNotExist:
					return this.CreateNotFoundReasonConsideringNameAndPath();

				case ProjectPathErrorCode.ProjectDirectoryDoesNotExist:
					return this.CreateNotFoundReasonConsideringPath();

				case ProjectPathErrorCode.DirectoryPathTooLong:
					return this.CreatePathTooLongReason();

				case ProjectPathErrorCode.ProjectNameTooLong:
					return this.CreateNameTooLongReason();
			}
		}

		/// <summary>
		/// Creates the project path failed reason.
		/// </summary>
		private MultilingualText CreateProjectPathFailedReason()
		{
			// Null strings become empty arguments throughout, so the factory never receives null.
			// With no path set, the text shows an empty path.
			return MultilingualTextFactory.CreateResourceBased(
				"ProjectPathFailed",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""));
		}

		/// <summary>
		/// Creates the save in existing project directory not allowed reason.
		/// </summary>
		private MultilingualText CreateSaveInExistingProjectDirectoryNotAllowedReason()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"SaveInExistingProjectDirectoryNotAllowed",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName);
		}

		/// <summary>
		/// Creates the path not rooted reason.
		/// </summary>
		private MultilingualText CreatePathNotRootedReason()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"PathNotRooted",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""));
		}

        /// <summary>
		/// Creates the extension has invalid lower or upper case characters reason.
		/// </summary>
		private MultilingualText CreateExtensionHasInvalidLowerOrUpperCaseCharactersReason()
        {
            // Arguments are the actual extension, then the expected one. Both come only from the
            // extension constructors and stay null, shown as empty, for every other constructor.
            return MultilingualTextFactory.CreateResourceBased(
                "ExtensionHasInvalidLowerOrUpperCaseCharacters",
                ProjectPathException.s_ResourceAssemblyName,
                ProjectPathException.s_ResourceTypeName,
                MultilingualTextFactory.CreateStringBased(this.m_Extension ?? ""),
                MultilingualTextFactory.CreateStringBased(this.m_ExpectedExtension ?? ""));
        }

		/// <summary>
		/// Creates the invalid chars reason.
		/// </summary>
		private MultilingualText CreateInvalidCharsReason()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"InvalidChars",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""));
		}

		/// <summary>
		/// Creates the access denied reason.
		/// </summary>
		private MultilingualText CreateAccessDeniedReason()
		{
			// The project name takes priority over the path. With both null the argument is empty.
			return MultilingualTextFactory.CreateResourceBased(
				"AccessDenied",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased((this.m_ProjectName ?? this.m_Path) ?? ""));
		}

		/// <summary>
		/// Creates the project too long reason.
		/// </summary>
		private MultilingualText CreateProjectTooLongReason()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"ProjectTooLong",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""));
		}

		/// <summary>
		/// Creates the max file path too long reason.
		/// </summary>
		private MultilingualText CreateMaxFilePathTooLongReason()
		{
			// This reason formats the stored CurrentPathLength, not the string's length.
			// Constructors that take no lengths store -1, so the text would show "-1".
			return MultilingualTextFactory.CreateResourceBased(
				"MaxFilePathTooLong",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_CurrentPathLength)),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_MaxPathLength)));
		}

		/// <summary>
		/// Creates the name and path too long reason.
		/// </summary>
		private MultilingualText CreateNameAndPathTooLongReason()
		{
			// Lengths here are measured from the stored strings, not taken from CurrentPathLength
			// or CurrentProjectNameLength. For the path D:\Projects\A the second length argument
			// is "13". Argument order is name, name length, path, path length, maximum name
			// length, maximum path length.
			return MultilingualTextFactory.CreateResourceBased(
				"NameAndPathTooLong",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_ProjectName ?? ""),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", (this.m_ProjectName ?? "").Length)),
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", (this.m_Path ?? "").Length)),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_MaxProjectNameLength)),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_MaxPathLength)));
		}

		/// <summary>
		/// Creates the not found reason considering path.
		/// </summary>
		/// <returns></returns>
		private MultilingualText CreateNotFoundReasonConsideringPath()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"NotFound",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""));
		}

		/// <summary>
		/// Creates the not found reason considering name and path.
		/// </summary>
		private MultilingualText CreateNotFoundReasonConsideringNameAndPath()
		{
			return MultilingualTextFactory.CreateResourceBased(
				"NotFound",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased((this.m_ProjectName ?? this.m_Path) ?? ""));
		}

		/// <summary>
		/// Creates the path too long reason.
		/// </summary>
		private MultilingualText CreatePathTooLongReason()
		{
			// The current length is taken from the path string itself. A null path gives "" and
			// "0". The maximum comes from MaxPathLength and is "-1" when that was not supplied.
			return MultilingualTextFactory.CreateResourceBased(
				"PathTooLong",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_Path ?? ""),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", (this.m_Path ?? "").Length)),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_MaxPathLength)));
		}

		/// <summary>
		/// Creates the name too long reason.
		/// </summary>
		private MultilingualText CreateNameTooLongReason()
		{
			// The current length is taken from the name string. With no name set, the arguments
			// are "", "0" and the stored maximum.
			return MultilingualTextFactory.CreateResourceBased(
				"NameTooLong",
				ProjectPathException.s_ResourceAssemblyName,
				ProjectPathException.s_ResourceTypeName,
				MultilingualTextFactory.CreateStringBased(this.m_ProjectName ?? ""),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", (this.m_ProjectName ?? "").Length)),
				MultilingualTextFactory.CreateStringBased(String.Format("{0}", this.m_MaxProjectNameLength)));
		}
	}
}
