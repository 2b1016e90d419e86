namespace Siemens.Automation.Basics.Threading
{
	using System;

	/// <summary>
	///  No operation thread lock, verifies only Initalize()/Enter() call order
	/// </summary>
	internal struct NopThreadCheck : IEquatable<NopThreadCheck>
	{
		#region internal goodies

		/// <summary>
		/// Being a struct, copies carry their own flag; initializing a copy does not initialize the
		/// original.
		/// </summary>
		private bool m_bInitialized;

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
			// Checks call order like the other checks do but never binds to a thread.
			if (m_bInitialized)
                throw new InvalidOperationException("Initalize method must not be called twice");

			m_bInitialized = true;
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
			if (!m_bInitialized)
			{
				throw new InvalidOperationException("Initalize method not called before first use");
			}

			// Succeeds from any thread once initialized.
			return NullDisposable.Instance();
		}


		/// <summary>
		/// Two checks are equal when both are initialized or both are not.
		/// </summary>
		public bool Equals(NopThreadCheck other)
		{
			return m_bInitialized == other.m_bInitialized;
		}

		#endregion instance methods
	}
}
