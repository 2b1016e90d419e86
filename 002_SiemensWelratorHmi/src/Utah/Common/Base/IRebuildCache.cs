namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Clears cached data so that it is rebuilt the next time it is used.
	/// </summary>
	public interface IRebuildCache
	{
		// Only method is defined because of other interfaces method hide
		// by inherit the hole interface and use otherwise IServices
		void ClearCaches();
	}
}
