namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// The members are not in order of severity.
	/// </summary>
	public enum MessageOutputLevels
	{
		/// <summary>
		/// The numeric values follow declaration order, so reordering the members changes them.
		/// </summary>
		Error,
		Information,
		Success,
		Warning,
		/// <summary>
		/// old behaviour is that Information messages are directly printed to stdout.
		/// To support this behaviour without breaking the scheme define a message level that forces to flush to stdout
		/// </summary>
		Information_ForceFlush,
	}
}
