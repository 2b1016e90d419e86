using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics
{
	/// <summary>
	/// Defines the exception that must be thrown by a class if the space on disk are full.
	/// </summary>
	/// <remarks>The DiskFullException class is used to represent error conditions that occur because disk space are full.</remarks>
	[Serializable(), PublicUse()]
	public class DiskFullException : ProjectBaseException
	{
        /// <summary>
        /// Gets the file name where the exception appears
        /// </summary>
        /// <value>The file name.</value>
		public string File
		{
			get
			{
				return this.m_File;
			}
		}
		/// <summary>
		/// Stays an empty string unless the constructor that takes a file, or deserialization, sets
		/// it.
		/// </summary>
		private readonly string m_File = "";
		#region Constructors

		/// <summary>
		/// Defines a new instance of the <see cref="DiskFullException"/> class.
		/// </summary>
		public DiskFullException()
			: base()
		{
			
		}

		/// <summary>
		/// Defines a new instance of the <see cref="DiskFullException"/> class with the specified error message.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		public DiskFullException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Defines a new instance of the <see cref="DiskFullException"/> class with the specified error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. 
		/// If the <paramref name="innerException"/> parameter is not a null reference (Nothing in Visual Basic), 
		/// the current exception is raised in a <b>catch</b> block that handles the inner exception.</param>
		public DiskFullException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

        /// <summary>
        /// Defines a new instance of the <see cref="DiskFullException"/> class with the specified error message,
        /// a reference to the inner exception that is the cause of this exception and a <see cref="IMessageCell"/>.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. 
        /// If the <paramref name="innerException"/> parameter is not a null reference (Nothing in Visual Basic), 
        /// the current exception is raised in a <b>catch</b> block that handles the inner exception.</param>
        public DiskFullException(string message, Exception innerException, IMessageCell messageCell )
            : base(message, innerException)
        {
            // The message cell is kept on the base exception. Only File is written out by
            // GetObjectData in this class.
            this.SetMessageCell(messageCell);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="DiskFullException"/> class with serialized data. 
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		/// <remarks>This member supports the .NET Framework infrastructure and is regulary called when deserializing.
		/// Do not call it from your code.</remarks>
		protected DiskFullException(SerializationInfo info, StreamingContext context): base(info, context)
		{
			// test parameter first
            if (info == null)
            { 
                // base(info, context) runs before this check, so with a null info the base
                // constructor is reached first.
                throw new ArgumentNullException("info"); 
            }
			
			// The key "File" must match the one written in GetObjectData; if either name changes,
			// deserialization will not find the value.
			m_File = info.GetString("File");
		}

		/// <summary>
		/// Defines a new instance of the <see cref="DiskFullException"/> class with the specified error message
		/// and a file. This exception has to be specified when creating the exception where disk space was insufficient.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. 
		/// If the <paramref name="innerException"/> parameter is not a null reference (Nothing in Visual Basic), 
		/// the current exception is raised in a <b>catch</b> block that handles the inner exception.</param>
		/// <param name="file">The file which could not be added due to insufficient disk space.</param>
		public DiskFullException(string message, Exception innerException, string file)
			: base(message, innerException)
		{
			m_File = file;
		}

		#endregion
		
		#region public methods

		/// <summary>
		/// Serializes data about the exception being thrown, invoked if serialization occurs.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		/// <remarks>This member supports the .NET Framework infrastructure and is regulary called when serializing.
		/// Do not call it from your code.</remarks>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// test parameter first
			if (info == null)
			{ 
				throw new ArgumentNullException("info"); 
			}
			
			// File is added before the base data. The base writes its own distinct keys, so the
			// order does not matter to readers.
			info.AddValue("File", m_File);

			base.GetObjectData(info, context);
		}
		#endregion

	}
}
