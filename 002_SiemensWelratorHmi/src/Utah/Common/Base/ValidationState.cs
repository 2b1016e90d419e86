using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Indicates the state of the <see cref="StringSetPropertyBase"/>.<br></br>
	/// If no state is set a ValidationState.None is used.
	/// </summary>
	[Flags]
	public enum ValidationState
	{
		/// <remarks>no state set</remarks>
		None				= 0,

		/// <remarks>Only recognized when ValidationState is active, which means it
		/// is better to store an empty UserInputConstraint before set ValidationSate
		/// property (Construction)
		/// Must be revised, currently the ValidationState can not be recognized but the
		/// AlwaysValid value
		/// </remarks>
		AlwaysValid 		= 1, // Becomes only active, if a BaseValidationStyle is active

		/// <remarks>Object internal value (NOT the property input)
		/// is valid. After calling SetProperty on the
		/// StringSetPropertyBase, the object does perform
		/// validates and change his ValidationSate
		/// We only support ValidationStates in the object-interal-value until
		/// they are used in the editboxes, too.
		/// </remarks>
		IntenalValueValid	= 2,
	}
}
