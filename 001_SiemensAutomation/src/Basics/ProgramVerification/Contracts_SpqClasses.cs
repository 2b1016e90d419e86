using System;
using Siemens.Automation.Basics.ProgramVerification.Exceptions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification
{
	/// <summary>
	///   Provides a way to create contract test blocks with s-p-q semantics.
	/// </summary>
	[InternalUse]
	public class V<T> : IV<T>
	{
		/// <summary>
		///   Constructor.
		/// </summary>
		/// <param name="value">The value to pass in.</param>
		public V(T value)
		{
			// The value is fixed at construction; the private setter is only assignable inside
			// this class.
			Value = value;
		}

		/// <summary>
		///   The value.
		/// </summary>
		public T Value { get; private set; }
	}

	/// <summary>
	///   Provides a way to create contract test blocks with s-p-q semantics.
	/// </summary>
	/// <remarks>
	///   This class cannot be instantiated. Just use it like in the following example:
	///   <code>
	///     SP.Q(
	///       MethodBase.GetCurrentMethod.GetParameters()[0], 
	///       () => PCRootService.ComputerRole == ComputerRole.Unknown, 
	///       p => PCRootService.ComputerRole == ((DlcComputerRole)p.Value).ComputerRole);
	///   </code>
	/// </remarks>
	[InternalUse]
	public static class SP
	{
		/// <summary>
		///   Creates s-p-q check verifier objects that verify that a non-void action has a side effect.
		/// </summary>
		/// <param name="s">The evaluation performed before the action.</param>
		/// <param name="p">The actual action.</param>
		/// <param name="q">The evaluation performed after the action.</param>
		public static void Q(bool s, Action p, Func<bool> q)
		{
			if (p == null) throw new ArgumentNullException("p");
			if (q == null) throw new ArgumentNullException("q");

			// The pre-state is already evaluated by the caller, so a false value fails before the
			// action runs and the action is then never executed.
			if (!s) throw new IsFalseException<Warranty>();

			p();

			// Failures before and after the action both raise the Warranty exception, so the two
			// cannot be told apart by type.
			if (!q()) throw new IsFalseException<Warranty>();
		}

		/// <summary>
		///   Creates s-p-q check verifier objects that verify that a void action has a side effect.
		/// </summary>
		/// <typeparam name="T">The type of the parameter passed between data-dependent parts.</typeparam>
		/// <param name="s">The evaluation performed before the action.</param>
		/// <param name="p">The actual action.</param>
		/// <param name="q">The evaluation performed after the action.</param>
		public static void Q<T>(Func<IV<T>> s, Action p, Func<IV<T>, bool> q)
		{
			if (s == null) throw new ArgumentNullException("s");
			if (p == null) throw new ArgumentNullException("p");
			if (q == null) throw new ArgumentNullException("q");

			// Captured before the action so q can compare the earlier snapshot against the state
			// afterwards. Unlike the bool overload, s is not itself checked for truth.
			var p1 = s();

			p();

			if (!q(p1)) throw new IsFalseException<Warranty>();
		}
	}


	/// <summary>
	///   Provides an alternative syntax for s-p-q checks.
	/// </summary>
	[InternalUse]
	public static class SPQ
	{
		/// <summary>
		/// One shared stateless instance is returned by every P call, so the token carries no
		/// information between P and Q.
		/// </summary>
		private static readonly ISpqCheck SpqToken = new SpqCheck();

		private sealed class SpqCheck : ISpqCheck
		{
			private object X { get; set; }
		}

		/// <summary>
		///   Creates s-p-q check verifier objects that verify that a void action has a side effect.
		/// </summary>
		/// <param name="bool">The evaluation performed before the action.</param>
		/// <param name="p">The actual action.</param>
		public static ISpqCheck P(this bool @bool, Action p)
		{
			if (p == null) throw new ArgumentNullException("p");
			// The receiver is evaluated before the call, so "condition.P(action)" checks the
			// pre-state before the action runs.
			if (!@bool) throw new IsFalseException<Warranty>();

			p();

			return SpqToken;
		}

		/// <summary>
		///   Creates s-p-q check verifier objects that verify that a void action has a side effect.
		/// </summary>
		/// <param name="token">An arbitrary value to pass between the two sides of the check.</param>
		/// <param name="bool">The evaluation performed after the action.</param>
		public static void Q(this ISpqCheck token, bool @bool)
		{
			if (token == null) throw new ArgumentNullException("token");
			// The argument is evaluated only after P has run the action, which makes it the
			// post-state check.
			if (!@bool) throw new IsFalseException<Warranty>();
		}
	}
}
