using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.ProgramVerification.Exceptions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification
{
	/// <summary>
	///   Base class for design-by-contract conditions.
	/// </summary>
	[InternalUse]
	public abstract class Conditions<TT>
		where TT : Conditions<TT>
	{
		/// <summary>
		///   Indicates whether CC#'s DES1014 warning ("Object invariant required") should be disabled.
		/// </summary>
		/// <remarks>
		///   Be careful with enabling this, as DES1014 also makes sure your code adheres to a key design
		///   requirement of CF: all mutating user code should be done after successful contract checking.
		///   By "user code" we mean everything outside the Core DLLs that use CF; the Core DLLs may
		///   determine that it is safe to mutate e. g. performance counters BEFORE checking the precondition.
		///   You have been warned. =)
		/// </remarks>
		internal TT DisableDes1014Warning { get; set; }

		/// <summary>
		/// Generic helpers take the condition type explicitly so each exception names whether a
		/// precondition, postcondition or warranty failed.
		/// </summary>
		internal static void IsNull<T>(object @object, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (@object == null)
				return;

			throw new IsNotNullException<T>(messageFormat, messageParameter);
		}

		internal static void IsNotNull<T>(object @object, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (@object != null)
				return;

			throw new IsNullException<T>(messageFormat, messageParameter);
		}

		internal static void IsNotNullOrWhiteSpace<T>(string @string, string messageFormat = "",
			params object[] messageParameter) where T : Conditions<T>
		{
			if (!string.IsNullOrWhiteSpace(@string))
				return;

			throw new IsNullOrWhiteSpaceException<T>(messageFormat, messageParameter);
		}

		/// <summary>
		/// A null enumerable makes Any throw ArgumentNullException instead of a contract exception.
		/// </summary>
		internal static void IsEmpty<T>(IEnumerable<object> enumerable, string messageFormat = "",
			params object[] messageParameter) where T : Conditions<T>
		{
			// Any enumerates at most one element, but a lazy sequence is still started here.
			if (!enumerable.Any())
				return;

			throw new IsNotEmptyException<T>(messageFormat, messageParameter);
		}

		internal static void IsNotEmpty<T>(IEnumerable<object> enumerable, string messageFormat = "",
			params object[] messageParameter) where T : Conditions<T>
		{
			if (enumerable.Any())
				return;

			throw new IsEmptyException<T>(messageFormat, messageParameter);
		}

		internal static void IsNotNullOrEmpty<T>(IEnumerable<object> enumerable, string messageFormat = "",
			params object[] messageParameter) where T : Conditions<T>
		{
			// Null and empty are reported with the same exception type.
			if (enumerable != null && enumerable.Any())
				return;

			throw new IsNullOrEmptyException<T>(messageFormat, messageParameter);
		}

		/// <summary>
		/// Is and IsTrue behave identically, as do IsNot and IsFalse; both names throw the same
		/// exception types.
		/// </summary>
		internal static void Is<T>(bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (@bool)
				return;

			throw new IsFalseException<T>(messageFormat, messageParameter);
		}

		internal static void IsNot<T>(bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (!@bool)
				return;

			throw new IsTrueException<T>(messageFormat, messageParameter);
		}

		internal static void IsTrue<T>(bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (@bool)
				return;

			throw new IsFalseException<T>(messageFormat, messageParameter);
		}

		internal static void IsFalse<T>(bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			if (!@bool)
				return;

			throw new IsTrueException<T>(messageFormat, messageParameter);
		}

		/// <summary>
		/// Both bounds are inclusive; with lowerBound greater than upperBound every value fails.
		/// </summary>
		internal static void IsInRange<T>(
			long @long, long lowerBound, long upperBound,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			if (@long >= lowerBound && @long <= upperBound)
				return;

			throw new IsOutOfRangeException<T>(messageFormat, messageParameter);
		}


		/// <summary>
		/// Separate unsigned overload because values above long.MaxValue cannot be converted to
		/// long without loss.
		/// </summary>
		internal static void IsInRange<T>(ulong @ulong, ulong lowerBound, ulong upperBound,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			if (@ulong >= lowerBound && @ulong <= upperBound)
				return;

			throw new IsOutOfRangeException<T>(messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an object is null.
		/// </summary>
		/// <param name="object">The object to check.</param>
		/// <param name="messageFormat">
		///   If the object is not null,
		///   throw a <see cref="IsNotNullException{T}" /> with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the object is not null,
		///   throw a <see cref="IsNotNullException{T}" /> with these message parameters.
		/// </param>
		public static void IsNull(object @object, string messageFormat = "", params object[] messageParameter)
		{
			IsNull<TT>(@object, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an object is not null.
		/// </summary>
		/// <param name="object">The object to check.</param>
		/// <param name="messageFormat">
		///   If the object is null,
		///   throw a <see cref="IsNullException{T}" /> with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the object is null,
		///   throw a <see cref="IsNullException{T}" /> with these message parameters.
		/// </param>
		public static void IsNotNull(object @object, string messageFormat = "", params object[] messageParameter)
		{
			IsNotNull<TT>(@object, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a string is not null or is empty or contains only whitespace characters.
		/// </summary>
		/// <param name="string">The string to check.</param>
		/// <param name="messageFormat">
		///   If the string has no content whatsoever, throw a <see cref="IsNullOrWhiteSpaceException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the string has no content whatsoever, throw a <see cref="IsNullOrWhiteSpaceException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsNotNullOrWhiteSpace(string @string, string messageFormat = "",
			params object[] messageParameter)
		{
			IsNotNullOrWhiteSpace<TT>(@string, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an enumerable does not contain any elements.
		/// </summary>
		/// <param name="enumerable">The enumerable to check.</param>
		/// <param name="messageFormat">
		///   If the enumerable contains any elements, throw a <see cref="IsNotEmptyException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the enumerable contains any elements, throw a <see cref="IsNotEmptyException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsEmpty(IEnumerable<object> enumerable,
			string messageFormat = "", params object[] messageParameter)
		{
			IsEmpty<TT>(enumerable, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an enumerable contains at least one element.
		/// </summary>
		/// <param name="enumerable">The enumerable to check.</param>
		/// <param name="messageFormat">
		///   If the enumerable does not contain any elements, throw a <see cref="IsEmptyException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the enumerable does not contain any elements, throw a <see cref="IsEmptyException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsNotEmpty(IEnumerable<object> enumerable,
			string messageFormat = "", params object[] messageParameter)
		{
			IsNotEmpty<TT>(enumerable, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an enumerable is not <c>null</c> and contains at least one element.
		/// </summary>
		/// <param name="enumerable">The enumerable to check.</param>
		/// <param name="messageFormat">
		///   If the enumerable is <c>null</c> or does not contain any elements,
		///   throw a <see cref="IsNullOrEmptyException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the enumerable is <c>null</c> or does not contain any elements,
		///   throw a <see cref="IsNullOrEmptyException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsNotNullOrEmpty(IEnumerable<object> enumerable,
			string messageFormat = "", params object[] messageParameter)
		{
			IsNotNullOrEmpty<TT>(enumerable, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>true</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="Boolean" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="Boolean" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with these message parameters.
		/// </param>
		public static void Is(bool @bool, string messageFormat = "", params object[] messageParameter)
		{
			Is<TT>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>false</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="Boolean" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="Boolean" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsNot(bool @bool, string messageFormat = "", params object[] messageParameter)
		{
			IsNot<TT>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>true</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="Boolean" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="Boolean" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsTrue(bool @bool, string messageFormat = "", params object[] messageParameter)
		{
			IsTrue<TT>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>false</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="Boolean" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="Boolean" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsFalse(bool @bool, string messageFormat = "", params object[] messageParameter)
		{
			IsFalse<TT>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an integer is in a certain range.
		/// </summary>
		/// <param name="long">The integer to check.</param>
		/// <param name="lowerBound">The lower bound for the range (inclusive).</param>
		/// <param name="upperBound">The upper bound for the range (inclusive).</param>
		/// <param name="messageFormat">
		///   If the integer is not in the specified range, throw a
		///   <see cref="IsOutOfRangeException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the integer is not in the specified range, throw a
		///   <see cref="IsOutOfRangeException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsInRange(long @long, long lowerBound, long upperBound,
			string messageFormat = "", params object[] messageParameter)
		{
			IsInRange<TT>(@long, lowerBound, upperBound, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an integer is in a certain range.
		/// </summary>
		/// <param name="long">The integer to check.</param>
		/// <param name="lowerBound">The lower bound for the range (inclusive).</param>
		/// <param name="upperBound">The upper bound for the range (inclusive).</param>
		/// <param name="messageFormat">
		///   If the integer is not in the specified range, throw a
		///   <see cref="IsOutOfRangeException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the integer is not in the specified range, throw a
		///   <see cref="IsOutOfRangeException{T}" />
		///   with these message parameters.
		/// </param>
		[CLSCompliant(false)]
		public static void IsInRange(ulong @long, ulong lowerBound, ulong upperBound,
			string messageFormat = "", params object[] messageParameter)
		{
			IsInRange<TT>(@long, lowerBound, upperBound, messageFormat, messageParameter);
		}

		/// <summary>
		///   Forces verification to throw an <see cref="IsReachedException{T}" /> exception
		///   with a certain message, indicating that a branch of the code which should never
		///   be executed was executed.
		/// </summary>
		/// <param name="messageFormat">
		///   Throw an <see cref="IsReachedException{T}" /> with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   Throw an <see cref="IsReachedException{T}" /> with these message parameters.
		/// </param>
		public static Exception NeverReach(string messageFormat = "", params object[] messageParameter)
		{
			// Always throws; the Exception return type lets callers write "throw NeverReach(...)"
			// so the compiler accepts the branch as ending.
			throw new IsReachedException<TT>(messageFormat, messageParameter);
		}
	}

	/// <summary>
	///   Conditions that must hold when a member is entered.
	/// </summary>
	[InternalUse]
	public sealed class Precondition : Conditions<Precondition>
	{
	}

	/// <summary>
	///   Conditions that must hold when a member is left.
	/// </summary>
	[InternalUse]
	public sealed class Postcondition : Conditions<Postcondition>
	{
	}

	/// <summary>
	///   Conditions that are warranted to hold at a certain point of execution.
	/// </summary>
	[InternalUse]
	public sealed class Warranty : Conditions<Warranty>
	{
	}
}
