using System;
using System.Runtime.Serialization;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification.Exceptions
{
	/// <summary>
	/// The exception that is thrown when code is reached that must never be reached.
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
	internal sealed class IsReachedException<T>
		: VerificationException
			where T : Conditions<T>
	{
		public IsReachedException(string messageFormat, params object[] messageParameters)
			: base(messageFormat, messageParameters)
		{
		}

		/// <summary>
		/// Private, so it is reached through deserialization, never through ordinary construction.
		/// </summary>
		private IsReachedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
			Conditions<ProgramVerification.Warranty>.NeverReach();
		}

		public IsReachedException(string @string, Exception exception)
			: base(@string, exception)
		{
		}

		/// <summary>
		/// A single string argument binds here rather than to the params overload, so the text is
		/// used verbatim and braces need no escaping.
		/// </summary>
		public IsReachedException(string @string)
			: base(@string)
		{
		}

		/// <summary>
		/// Passes an empty message, so Message is empty instead of the default Exception text.
		/// </summary>
		public IsReachedException()
			: base(string.Empty)
		{
		}
	}
}
