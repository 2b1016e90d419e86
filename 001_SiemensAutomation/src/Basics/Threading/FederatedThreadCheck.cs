namespace Siemens.Automation.Basics.Threading
{
	using System;

	/// <summary>
	/// A callmonitor wrapper
	/// </summary>
	internal struct FederatedThreadCheck
	{
		#region internal goodies

		/// <summary>
		/// Delegates the thread rule to a supplied monitor, which may apply any policy.
		/// </summary>
		private ICallMonitor m_Monitor;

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
		public void Initialize(ICallMonitor monitor)
		{
			// A null monitor is rejected so that a null field always means not initialized.
			if (monitor == null)
			{
				throw new ArgumentNullException("monitor");
			}

			// Throws on a second call even when it passes the same monitor.
			if (m_Monitor != null)
			{
				throw new InvalidOperationException("Initalize method not be called twice");
			}

			m_Monitor = monitor;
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
			// The default struct value has no monitor, so using it without Initialize throws here.
			if (m_Monitor == null)
			{
				throw new InvalidOperationException("Initalize method not called before first use");
			}

			return m_Monitor.Enter();
		}

		#endregion instance methods
	}
}
