using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
	/// <summary>
	/// The exception that is thrown when the fluent interface contract system fails to enforce constraints.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This classification exclusively serves as a runtime hold on the system:
	/// the code shouldn't be used (therefore usage is strictly internal).
	/// </para>
	/// </remarks>
	[Serializable]
	[InternalUse]
	public abstract class VerificationException
		: Exception
	{
		/// <summary>
		/// A null format becomes empty and a null array becomes no parameters, so string.Format
		/// never receives null. Example: ("Index {0} not in [{1}, {2}]", 7, 0, 5) gives "Index 7
		/// not in [0, 5]".
		/// </summary>
		protected VerificationException(string messageFormat, params object[] messageParameters)
			: base(string.Format((messageFormat ?? string.Empty), messageParameters ?? new object[0]))
		{
		}

		protected VerificationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}

		protected VerificationException(string @string, Exception exception)
			: base(@string, exception)
		{
		}

		protected VerificationException(string @string)
			: base(@string)
		{
		}

		protected VerificationException()
			: base(string.Empty)
		{
		}
	}
}
