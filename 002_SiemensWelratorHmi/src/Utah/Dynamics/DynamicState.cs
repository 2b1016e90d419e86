namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
	/// <summary>
	/// Determines the current state of a dynamic
	/// </summary>
	public enum DynamicState
	{
		/// <summary>
		/// No state (should never occur).
		/// </summary>
		NotDefined				= 0,
		/// <summary>
		/// A valid script exists and all neccessary events are handled.
		/// </summary>
		Projected				= 1 << 1,
		/// <summary>
		/// A valid script exists, but it is not enabled. This means no events are handled.
		/// </summary>
		Available				= 1 << 2,
		/// <summary>
		/// No valid script exists, but neccessary events are handled.
		/// </summary>
		ProjectedButNotEnabled	= 1 << 3,
        /// <summary>
        /// Represents all.
        /// </summary>
        All                     = Projected | Available
	}
}
