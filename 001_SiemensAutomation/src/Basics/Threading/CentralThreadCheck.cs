namespace Siemens.Automation.Basics.Threading
{
	using System;

	/// <summary>
	/// Checks if object is called by the fist thread that uses this object
	/// </summary>
	internal class CentralThreadCheck : ICallMonitor
	{
		#region internal goodies

		/// <summary>
		/// ThreadCheck is a struct held by value in a non-readonly field, so Initialize changes
		/// this field's own copy.
		/// </summary>
		private ThreadCheck m_check;

		#endregion internal goodies

		#region instance methods

		/// <summary>
		/// Initializes thread lock object.
		/// </summary>
		/// <remarks>
		/// <para />
		/// Initalize method must be called once before any other call.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// <para>Initalize method not be called twice.</para>
		/// </exception>
		public void Initialize()
		{
			// Binds this object to the calling thread; a second call throws.
			m_check.Initialize();
		}


		/// <summary>
		/// Enters the thread lock.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// <para>Initalize method not called before first use.</para>
		/// <para>The current thread doesn't equal to the initialized thread.</para>
		/// </exception>
		public IDisposable Enter()
		{
			// Throws if not initialized or if the caller is not the bound thread.
			return m_check.Enter();
		}


		IDisposable ICallMonitor.Enter()
		{
			return Enter();
		}

		#endregion instance methods
	}
}
