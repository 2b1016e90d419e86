namespace Siemens.Automation.Basics.Threading
{
	using System;
	using System.Threading;

	/// <summary>
	/// Checks if object is called by the fist thread that uses this object
	/// </summary>
	internal struct ThreadCheck : IEquatable<ThreadCheck>
	{
		#region internal goodies

		private Thread m_Thread;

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
			// A default struct holds no thread, which is how the uninitialized state is detected.
			if (m_Thread != null)
			{
				throw new InvalidOperationException("Initalize method not be called twice");
			}

			// The first caller of Initialize becomes the only thread allowed to call Enter.
			m_Thread = Thread.CurrentThread;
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
			if (m_Thread == null)
			{
				throw new InvalidOperationException("Initalize method not called before first use");
			}

			Thread current = Thread.CurrentThread;
			// Compares thread objects by reference; the message shows both names and ids, e.g. ids
			// 3 and 7 print as [00003] and [00007].
			if (m_Thread != current)
			{
				throw new InvalidOperationException(
					String.Format(
					"Call from wrong thread. Object is bound to thread '{0}' [{1:d05}], but is called from thread '{2}' [{3:d05}]",
					m_Thread.Name, m_Thread.ManagedThreadId, current.Name, current.ManagedThreadId));
			}

			return NullDisposable.Instance();
		}


		/// <summary>
		/// Equal only when the other check is bound to a thread with the same managed id; this
		/// throws if this check is unbound.
		/// </summary>
		public bool Equals(ThreadCheck other)
		{
			return other.m_Thread != null && other.m_Thread.ManagedThreadId == m_Thread.ManagedThreadId;
		}

        #endregion instance methods
    }
}
