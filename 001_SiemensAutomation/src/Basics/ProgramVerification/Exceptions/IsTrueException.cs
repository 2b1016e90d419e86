using System;
using System.Runtime.Serialization;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a fluent interface call produces a result that is asserted.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This classification exclusively serves to strongly type the fluent interface contract system
	/// and isn't intended to be leading in the public interface.
	/// </para>
	/// </remarks>
	/// <typeparam name="T">
	/// Must conform to <see cref="Conditions{T}"/> for CRTP.
	/// </typeparam>
	[Serializable]
	internal sealed class IsTrueException<T>
		: VerificationException
			where T : Conditions<T>
	{
		/// <summary>
		/// With no parameters, a format holding a placeholder such as {0} makes string.Format throw
		/// FormatException while this exception is being built.
		/// </summary>
		public IsTrueException(string messageFormat, params object[] messageParameters)
			: base(messageFormat, messageParameters)
		{
		}

		/// <summary>
		/// The base part is fully deserialized before the check below runs.
		/// </summary>
		private IsTrueException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
			Conditions<ProgramVerification.Warranty>.NeverReach();
		}

		public IsTrueException(string @string, Exception exception)
			: base(@string, exception)
		{
		}

		public IsTrueException(string @string)
			: base(@string)
		{
		}

		public IsTrueException()
			: base(string.Empty)
		{
		}
	}
}
