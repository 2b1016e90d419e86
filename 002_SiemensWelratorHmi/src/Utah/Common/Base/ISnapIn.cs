using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// A snap-in follows the ILoadable lifecycle and keeps the context it was attached to.
	/// </summary>
	public interface ISnapIn : ILoadable
	{
		/// <summary>
		/// Returns the IContext this snapin was attached to.
		/// </summary>
		IContext Context { get; }
	}
}
