using System;
using System.Configuration;
using System.Threading;
using Siemens.Automation.Basics.Interop;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.SynchronizationContext
{
	/// <summary>
	///   Overrides the <see cref="System.Threading.SynchronizationContext.Wait(System.IntPtr[],bool,int)" /> method
	///   in order to prevent reentrancy when a .Net SendMessage is pending.
	///   Indeed, a pending .NET SendMessage indicates that someone is waiting for us comming back.
	/// </summary>
	[InternalUse]
	public class NonPumpingSynchronizationContext : System.Threading.SynchronizationContext
	{
		/// <summary>
		/// Key read from the executable's appSettings; only the exact value "true" turns pumping
		/// on.
		/// </summary>
		private const string ENABLE_PUMPING = "EnablePumping";

		private System.Threading.SynchronizationContext m_ContainedSynchronizationContext;
		/// <summary>
		/// Set only by TemporarilyEnablePumping for the duration of a using block; while true, Wait
		/// falls back to the default pumping behavior.
		/// </summary>
		private bool m_EnablePumpingTransiently;
		private bool m_EnablePumpingFromSetting;
		/// <summary>
		/// Non-null only while a non-pumping wait is in progress, which is the window in which
		/// Abort can signal the wait.
		/// </summary>
		private Func<AutoResetEvent> m_GetAbortEvent;

		/// <summary>
		/// Acts as a substitute for the real synchronization context.
		/// </summary>
		/// <param name="synchronizationContext">Passing in the real synchronization context.</param>
		public NonPumpingSynchronizationContext(System.Threading.SynchronizationContext synchronizationContext)
		{
			// Reads the configuration file on every construction through this public constructor;
			// copies reuse the already read flag instead.
			var enablePumping = ReadEnablePumpingFromAppSettings();
			Init(synchronizationContext, enablePumping);
		}

		private NonPumpingSynchronizationContext(System.Threading.SynchronizationContext synchronizationContext, bool enablePumping)
		{
			Init(synchronizationContext, enablePumping);
		}

		private void Init(System.Threading.SynchronizationContext synchronizationContext, bool enablePumping)
		{
			m_ContainedSynchronizationContext = synchronizationContext;
			m_EnablePumpingFromSetting = enablePumping;
			// Without this call the runtime does not route waits through Wait, so the non-pumping
			// override would never run.
			if (!m_EnablePumpingFromSetting)
				SetWaitNotificationRequired();
		}

		/// <summary>
		///  When overridden in a derived class, creates a copy of the synchronization context.
		/// </summary>
		/// <returns> A new <see cref="T:System.Threading.SynchronizationContext" /> object.</returns>
		public override System.Threading.SynchronizationContext CreateCopy()
		{
			// Copies keep the setting of the original rather than re-reading configuration, and
			// wrap a copy of the inner context when there is one.
			return new NonPumpingSynchronizationContext(m_ContainedSynchronizationContext == null ? null : m_ContainedSynchronizationContext.CreateCopy(), m_EnablePumpingFromSetting);
		}

		/// <summary>
		///   When overridden in a derived class, responds to the notification that an operation has completed.
		/// </summary>
		public override void OperationCompleted()
		{
			// Each operation is forwarded to the wrapped context when present, so this class only
			// changes waiting behavior.
			if (m_ContainedSynchronizationContext != null)
				m_ContainedSynchronizationContext.OperationCompleted();
			else
				base.OperationCompleted();
		}

		/// <summary>
		///   When overridden in a derived class, responds to the notification that an operation has started.
		/// </summary>
		public override void OperationStarted()
		{
			if (m_ContainedSynchronizationContext != null)
				m_ContainedSynchronizationContext.OperationStarted();
			else
				base.OperationStarted();
		}

		/// <summary>
		///   When overridden in a derived class, dispatches an asynchronous message to a synchronization context.
		/// </summary>
		/// <param name="d">The <see cref="T:System.Threading.SendOrPostCallback" /> delegate to call.</param>
		/// <param name="state"> The object passed to the delegate. </param>
		public override void Post(System.Threading.SendOrPostCallback d, object state)
		{
			if (m_ContainedSynchronizationContext != null)
				m_ContainedSynchronizationContext.Post(d, state);
			else
				base.Post(d, state);
		}

		/// <summary>
		///  When overridden in a derived class, dispatches a synchronous message to a synchronization context.
		/// </summary>
		/// <param name="d">The <see cref="T:System.Threading.SendOrPostCallback" /> delegate to call.</param>
		/// <param name="state"> The object passed to the delegate. </param>
		public override void Send(System.Threading.SendOrPostCallback d, object state)
		{
			if (m_ContainedSynchronizationContext != null)
				m_ContainedSynchronizationContext.Send(d, state);
			else
				base.Send(d, state);
		}

		/// <summary>
		///   Prevents re-entrancy .NET SendMessage calls from being dispatched while this method call is in progress.
		/// </summary>
		/// <param name="waitHandles">
		///   An array of type <see cref="T:System.IntPtr" /> that contains the unmanaged handles of the objects to wait for. This array cannot contain more than 64 handles.
		/// </param>
		/// <param name="waitAll"> Set to <see langword="true" /> to wait for all handles; <see langword="false" /> to wait for any handle. </param>
		/// <param name="millisecondsTimeout"> The number of milliseconds to wait, or <see cref="F:System.Threading.Timeout.Infinite" /> (-1) to wait indefinitely. </param>
		/// <returns> When <paramref name="waitAll" /> is <see langword="true" />, this method's return value is zero if the wait succeeds. When <paramref name="waitAll" /> is <see langword="false" /> , this method's return value is the array index of the handle that satisfied the wait. If the wait times out, the return value is <see cref="F:System.Threading.WaitHandle.WaitTimeout" />. It can also return <see cref="F:System.Threading.WaitHandle.WaitAbandoned" /> in some cases for the managed <see cref="T:System.Threading.WaitHandle" /> class. </returns>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="waitHandles" />
		///   is <see langword="null" />.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="waitHandles" />
		///   contains <see cref="F:System.Threading.WaitHandle.InvalidHandle" />.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		///   The number of object instances in <paramref name="waitHandles" /> is greater than the system permits.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		///   The <paramref name="waitAll" /> parameter is <see langword="true" /> and the <paramref name="waitHandles" />
		///   array contains more than one element with the same value.
		/// </exception>
		public override int Wait(IntPtr[] waitHandles, bool waitAll, int millisecondsTimeout)
		{
			if (waitHandles == null)
				throw new ArgumentNullException("waitHandles");

			uint returnCode = 0;
			// The native wait is used unless pumping is temporarily enabled or the first handle is
			// a thread handle; waiting on a thread goes through the default path.
			if (!m_EnablePumpingTransiently && !IsWaitingForThread(waitHandles))
			{
				IntPtr[] handles = null;
				bool abortEventAdded = false;

				try
				{
					// The abort event can be added only when any single signal should end the
					// wait; with one handle, waiting for all equals waiting for any, so waitAll
					// may be switched off.
					if (waitAll == false || waitHandles.Length == 1)
					{
						handles = ExtendHandlesWithAbortHandle(waitHandles);
						abortEventAdded = true;

						// Only once we know the index of the abort event, we can extend the comparison to waitAll mode.
						waitAll = false;
					}
					else
					{
						handles = waitHandles;
					}

					// The wait is alertable but does not pump messages, which keeps pending
					// SendMessage calls from re-entering this thread. A timeout of -1 becomes the
					// infinite value when cast to uint.
					returnCode = UnsafeNativeMethods.WaitForMultipleObjectsEx(
						(uint)handles.Length, // nCount
						handles, // *pHandles
						waitAll == true ? 1 : 0, // bWaitAll
						(uint)millisecondsTimeout, // dwMilliseconds
						1); // bAlert

					// The abort event is always last, so for 2 wait handles a return code of 2
					// means Abort was called and the thread is aborted.
					if (abortEventAdded && returnCode == handles.Length - 1)
						Thread.CurrentThread.Abort();
				}
				finally
				{
					// Runs even when the wait throws, so a later Abort without a wait in progress
					// gets InvalidOperationException.
					DisposeAbortEvent();
				}
			}
			else
			{
				if (m_ContainedSynchronizationContext != null)
				{
					// Pumping is enabled on the wrapped context too when it is itself non-pumping,
					// so nested contexts do not block the delegated wait.
					using (new TemporarilyEnablePumping(m_ContainedSynchronizationContext))
					{
						// Otherwise, default behavior.
						return m_ContainedSynchronizationContext.Wait(waitHandles, waitAll, millisecondsTimeout);
					}
				}
				else
				{
					return base.Wait(waitHandles, waitAll, millisecondsTimeout);
				}
			}

			// Thread aborts and wait failures never reach here; native codes such as WAIT_TIMEOUT
			// pass through unchanged.
			return (int)returnCode;
		}

		sealed class TemporarilyEnablePumping : IDisposable
		{
			private readonly NonPumpingSynchronizationContext m_NonPumpingSynchronizationContext;

			/// <summary>
			/// Has effect only when the context is a NonPumpingSynchronizationContext; for any
			/// other context or null it does nothing.
			/// </summary>
			internal TemporarilyEnablePumping(System.Threading.SynchronizationContext synchronizationContext)
			{
				m_NonPumpingSynchronizationContext = synchronizationContext as NonPumpingSynchronizationContext;
				if (m_NonPumpingSynchronizationContext != null)
					m_NonPumpingSynchronizationContext.m_EnablePumpingTransiently = true;
			}
			public void Dispose()
			{
				if (m_NonPumpingSynchronizationContext != null)
				{
					// The flag is reset to false, not to its earlier value, so nesting two of
					// these scopes ends pumping when the inner one is disposed.
					m_NonPumpingSynchronizationContext.m_EnablePumpingTransiently = false;
				}
			}
		}

		/// <summary>
		///   Wraps a call to <see cref="GC.WaitForPendingFinalizers"></see> with
		///   pumping enabled in order to avoid possible deadlock at shutdown.
		/// </summary>
		/// <remarks>
		///   During application shutdown, this synchronization context artificially blocks
		///   the delivery of cross-thread SendMessage messages, which can cause a deadlock in
		///   the garbage collector at some point during finalizability checking.
		///   PCS 7 does not have a call to <see cref="GC.WaitForPendingFinalizers"></see> by default.
		/// </remarks>
		public static void WaitForPendingFinalizers()
		{
			// Only the context current on the calling thread is affected; other threads keep
			// blocking SendMessage.
			using (new TemporarilyEnablePumping(System.Threading.SynchronizationContext.Current))
				GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Aborts the waiting for the thread immediately in future.
		/// </summary>
		internal void Abort()
		{
			// Copied to a local so a wait that ends concurrently and clears the field does not
			// cause a null call here.
			var getAbortEvent = m_GetAbortEvent;
			if (getAbortEvent == null)
				throw new InvalidOperationException();

			getAbortEvent().Set();
		}

		private IntPtr[] ExtendHandlesWithAbortHandle(IntPtr[] waitHandles)
		{
			var abortEvent = new AutoResetEvent(false);
			// The field is published before the handle is taken, so Abort can signal from this
			// point until DisposeAbortEvent runs.
			m_GetAbortEvent = () => abortEvent;
			var extendedHandles = new IntPtr[waitHandles.Length + 1];
			Array.Copy(waitHandles, extendedHandles, waitHandles.Length);
			// The raw handle is valid only while the event is alive; it is disposed in the finally
			// block right after the wait.
			extendedHandles[waitHandles.Length] = m_GetAbortEvent().SafeWaitHandle.DangerousGetHandle();
			return extendedHandles;
		}

		private void DisposeAbortEvent()
		{
			// Disposes the event and clears the field inside one using block, so the handle and
			// its accessor disappear together.
			if (m_GetAbortEvent != null)
				using (m_GetAbortEvent())
					m_GetAbortEvent = null;
		}

		private bool IsWaitingForThread(IntPtr[] waitHandles)
		{
			// A non-zero thread id means the first handle refers to a thread. An empty array makes
			// this throw IndexOutOfRangeException.
			return UnsafeNativeMethods.GetThreadId(waitHandles[0]) != 0;
		}


		private bool ReadEnablePumpingFromAppSettings()
		{
			// Opens the executable's configuration on every call; a missing setting means pumping
			// stays off.
			AppSettingsSection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings;

			KeyValueConfigurationElement element = settings.Settings[NonPumpingSynchronizationContext.ENABLE_PUMPING];

			// The comparison is case-sensitive, so "True" or "TRUE" leave pumping off.
			if (element != null && element.Value == "true")
				return true;

			return false;
		}
	}
}
