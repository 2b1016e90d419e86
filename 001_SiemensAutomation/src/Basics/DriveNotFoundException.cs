using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
	/// <summary>
	/// Defines the exception that is thrown when a path names a drive that does not exist, e.g. an
	/// unmapped network drive.
	/// </summary>
	[Serializable(), PublicUse()]
	public class DriveNotFoundException : ProjectBaseException
	{
		#region Constructors

		/// <summary>
		/// Defines a new instance of the <see cref="DriveNotFoundException"/> class with the specified error message.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		public DriveNotFoundException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveNotFoundException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected DriveNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
