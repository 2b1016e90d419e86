using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Compatibility
{
	/// <summary>
	/// Defines the compatibility state of the two objects being compared.
	/// </summary>
	[InternalUse]
	public enum CompatibilityLevel
	{
		/// <summary>
		/// The two objects are compatible.
		/// </summary>
		Compatible,
		/// <summary>
		/// The compatibility state is unknown.
		/// </summary>
		Unknown,
		/// <summary>
		/// The two objects are incompatible.
		/// </summary>
		Incompatible
	}
}
