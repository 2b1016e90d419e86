using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification
{
	/// <summary>
	///   Extension methods for the <see cref="Conditions{TT}" /> class.
	/// </summary>
	[InternalUse]
	public static class VerifyExtensions
	{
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
		public static void IsNull<T>(this object @object, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsNull<T>(@object, messageFormat, messageParameter);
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
		public static void IsNotNull<T>(this object @object, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsNotNull<T>(@object, messageFormat, messageParameter);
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
		public static void IsNotNullOrWhiteSpace<T>(this string @string,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			Conditions<T>.IsNotNullOrWhiteSpace<T>(@string, messageFormat, messageParameter);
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
		public static void IsEmpty<T>(this IEnumerable<object> enumerable,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			Conditions<T>.IsEmpty<T>(enumerable, messageFormat, messageParameter);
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
		public static void IsNotEmpty<T>(this IEnumerable<object> enumerable,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			Conditions<T>.IsNotEmpty<T>(enumerable, messageFormat, messageParameter);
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
		public static void IsNotNullOrEmpty<T>(this IEnumerable enumerable,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			// Non-generic sequences are converted to object sequences so the generic check
			// applies; null is passed through so it is reported as a contract failure.
			Conditions<T>.IsNotNullOrEmpty<T>(enumerable == null ? null : enumerable.Cast<object>(), messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>true</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="bool" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="bool" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with these message parameters.
		/// </param>
		public static void Is<T>(this bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.Is<T>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>false</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="bool" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="bool" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsNot<T>(this bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsNot<T>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>true</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="bool" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="bool" /> is <see langword="false" />,
		///   throw a <see cref="IsFalseException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsTrue<T>(this bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsTrue<T>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that a boolean is <c>false</c>.
		/// </summary>
		/// <param name="bool">The boolean to check.</param>
		/// <param name="messageFormat">
		///   If the <see cref="bool" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with this message format.
		/// </param>
		/// <param name="messageParameter">
		///   If the <see cref="bool" /> is <see langword="true" />,
		///   throw a <see cref="IsTrueException{T}" />
		///   with these message parameters.
		/// </param>
		public static void IsFalse<T>(this bool @bool, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsFalse<T>(@bool, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an integer is in a certain range.
		/// </summary>
		/// <param name="int">The integer to check.</param>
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
		public static void IsInRange<T>(this int @int,
			int lowerBound, int upperBound, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			// Widening int to long keeps every value, so the long check gives the same result.
			Conditions<T>.IsInRange<T>(@int, lowerBound, upperBound, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an integer is in a certain range.
		/// </summary>
		/// <param name="uint">The integer to check.</param>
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
		public static void IsInRange<T>(this uint @uint,
			uint lowerBound, uint upperBound, string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			// Every uint value fits in long, so this conversion loses nothing.
			Conditions<T>.IsInRange<T>((long)@uint, (long)lowerBound, (long)upperBound, messageFormat, messageParameter);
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
		public static void IsInRange<T>(this long @long, long lowerBound, long upperBound,
			string messageFormat = "", params object[] messageParameter)
			where T : Conditions<T>
		{
			Conditions<T>.IsInRange<T>(@long, lowerBound, upperBound, messageFormat, messageParameter);
		}

		/// <summary>
		///   Check that an integer is in a certain range.
		/// </summary>
		/// <param name="ulong">The integer to check.</param>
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
		public static void IsInRange<T>(this ulong @ulong, ulong lowerBound, ulong upperBound,
			string messageFormat = "", params object[] messageParameter) where T : Conditions<T>
		{
			Conditions<T>.IsInRange<T>(@ulong, lowerBound, upperBound, messageFormat, messageParameter);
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
		public static void NeverReach<T>(string messageFormat = "",
			params object[] messageParameter) where T : Conditions<T>
		{
			// The exception returned by NeverReach is never used because the call always throws.
			Conditions<T>.NeverReach(messageFormat, messageParameter);
		}
	}
}
