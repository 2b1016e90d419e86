using System;
using System.Runtime.Serialization;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a fluent interface call produces a result that is out of range.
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
	internal sealed class IsOutOfRangeException<T>
		: VerificationException
			where T : Conditions<T>
	{
		/// <summary>
		/// Arguments go through string.Format, so a literal brace in messageFormat must be written
		/// doubled.
		/// </summary>
		public IsOutOfRangeException(string messageFormat, params object[] messageParameters)
			: base(messageFormat, messageParameters)
		{
		}

		/// <summary>
		/// Private, so only the serialization infrastructure can call it.
		/// </summary>
		private IsOutOfRangeException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
			// The base constructor has already restored the serialized state when this check runs.
			Conditions<ProgramVerification.Warranty>.NeverReach();
		}

		public IsOutOfRangeException(string @string, Exception exception)
			: base(@string, exception)
		{
		}

		public IsOutOfRangeException(string @string)
			: base(@string)
		{
		}

		public IsOutOfRangeException()
			: base(string.Empty)
		{
		}
	}
}
