/*
 * Supplies one shared IDisposable whose Dispose does nothing, handed out where an Enter call has
 * no scope to release.
 */
namespace Siemens.Automation.Basics.Threading
{
	using System;

	internal sealed class NullDisposable : IDisposable
	{
		#region nested

		private static readonly NullDisposable s_Instance = new NullDisposable();

		#endregion nested

		#region instance

		/// <summary>
		/// Retrieves singelton instance
		/// </summary>
		public static IDisposable Instance()
		{
			return s_Instance;
		}

		#endregion instance

		#region IDisposable-interface operations

		/// <summary>
		/// Explicit implementation, so Dispose is reachable only through IDisposable; any number of
		/// calls has no effect on the shared instance.
		/// </summary>
		void IDisposable.Dispose()
		{
			// delibaretly no code here
		}

		#endregion
	}
}
