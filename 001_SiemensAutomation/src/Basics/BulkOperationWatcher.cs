using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics {

	/// <summary>
	/// Simple wrapper to handle bulk operation events.
	/// </summary>
	internal sealed class BulkOperationWatcher : IDisposable {

		/// <param name="bulkService">The bulk service to watch.</param>
		/// <param name="handleBulkOperationStarted">An action called when bulk operation started.</param>
		/// <param name="handleBulkOperationFinished">An action to call when bulk operation finished.</param>
		/// <exception cref="ArgumentNullException">If bulkService is null.</exception>
		/// <remarks>
		/// An action may not be specified, in this case, no action is taken when the respective event occurs.
		/// Use Dispose() to stop the watcher to prevent memory leak.
		/// </remarks>
		public BulkOperationWatcher(IBulkService bulkService, Action handleBulkOperationStarted, Action handleBulkOperationFinished) {
			// The started and finished actions may be null and fall back to a shared no-op, so the
			// handler never needs null checks.
			if (bulkService == null) {
				throw new ArgumentNullException("bulkService");
			}

			m_BulkService = bulkService;
			m_HandleBulkOperationStarted = handleBulkOperationStarted ?? s_Nop;
			m_HandleBulkOperationFinished = handleBulkOperationFinished ?? s_Nop;

			// The bulk service holds a strong reference to this watcher until Dispose unsubscribes
			// it.
			m_BulkService.BulkOperationStartedChanged += HandleBulkOperationStartedChanged;
		}

		/// <summary>
		/// Detaches from the bulk service and cancels watching.
		/// </summary>
		public void Dispose() {
			m_BulkService.BulkOperationStartedChanged -= HandleBulkOperationStartedChanged;
		}

		private void HandleBulkOperationStartedChanged(object sender, EventArgs e) {
		    // The current state is read at event time, so a single event drives both edges of the
		    // transition.
		    if (m_BulkService.BulkOperationStarted) {
				m_HandleBulkOperationStarted();
			} else {
				m_HandleBulkOperationFinished();
			}
		}

		private readonly IBulkService m_BulkService;
		private readonly Action m_HandleBulkOperationStarted;
		private readonly Action m_HandleBulkOperationFinished;

		private static readonly Action s_Nop = () => { };
	}
}
