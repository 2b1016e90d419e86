namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Results returned by an iterator callback to control the walk.
	/// </summary>
	public enum ObjectIteratorResults
	{
		/// <summary>Continue iterating.</summary>
		Continue,

		/// <summary>Stops the iteration.</summary>
		Stop,

		/// <summary>Ignores all children of this item.</summary>
		SkipChildren
	}


    /// <summary>
    /// Called once for each visited object; the result decides whether to continue, stop or skip
    /// children.
    /// </summary>
    public delegate ObjectIteratorResults ObjectIteratorCallback(ObjectIteratorState state);
}
