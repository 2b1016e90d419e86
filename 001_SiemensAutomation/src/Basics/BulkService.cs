using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics {
    // note: This class runs without Fw-locator.

    /// <summary>
    ///  BulkService
    /// </summary>
    internal sealed class BulkService : IDlc, IBulkService, IBulkServiceInternal {
        // number of bulk operations that have been started with no matching end yet
        // this object is created with a COUNT of zero. It will not be possible to go negative with
        // this logic - ie when StopBulkOperation() is called with a COUNT of zero, it will do nothing

        /// <summary>
        /// Initialize an instance of BulkService
        /// </summary>
        public BulkService() {
            // The counter starts at zero and StopBulkOperation never lets it go below zero.
            m_BulkOperations = 0;
        }

        // DLC interface

        string IDlc.ClassName {
            get { return GetType().Name; }
        }

        IWorkingContext IDlc.WorkingContext {
            get { return m_WorkingContext; }
        }

        bool IDlc.Attach(IWorkingContext workingContext) {
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach() {
            /* not needed */
        }

        void IDlc.PreDetach() {
            /* not needed */
        }

        PreDetachResults IDlc.CanUnload {
            get { return PreDetachResults.CanClose; }
        }

        void IDlc.Detach() {
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext) {
            return null;
        }

        // IBulkService interface

        /// <summary>
        /// Event raised when BulkUIStarted -or- BulkUIEnded events must be handled.
        /// </summary>
        /// <remarks>
        /// Do not use this event in framework code - use BulkUIStarted or BulkUIEnded instead.
        /// </remarks>
        public event EventHandler BulkOperationStartedChanged {
            add { m_BulkOperationStartedChanged += value; }
            remove { m_BulkOperationStartedChanged -= value; }
        }

        /// <summary>
        /// Signals the start of a bulk operation.
        /// </summary>
        public void StartBulkOperation() {
            // Nesting is counted, and only the 0 to 1 transition raises events; inner starts are
            // silent.
            CheckEventFireState();
            m_BulkOperations++;
            if (m_BulkOperations == 1) {
                OnBulkOperationStartedChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Signals the end of a bulk operation.
        /// </summary>
        public void StopBulkOperation() {
            CheckEventFireState();
            // An unmatched stop at zero is ignored; only the 1 to 0 transition raises events.
            if (0 < m_BulkOperations) {
                m_BulkOperations--;
                if (m_BulkOperations == 0) {
                    OnBulkOperationStartedChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Checks whether bulk operation started.
        /// </summary>
        public bool BulkOperationStarted {
            get {
                // The counter is a short, so more than 32767 nested starts would overflow it.
                return m_BulkOperations != 0;
            }
        }

        // IBulkServiceInternal interface

        event EventHandler IBulkServiceInternal.BulkUIStarted {
            add { m_BulkUIStarted += value; }
            remove { m_BulkUIStarted -= value; }
        }

        event EventHandler IBulkServiceInternal.BulkUIStopped {
            add { m_BulkUIStopped += value; }
            remove { m_BulkUIStopped -= value; }
        }

        // private methods

        /// <summary>
        /// Called when the operation started/ended changed.
        /// </summary>
        /// <param name="e">The event arguments for the call</param>
        /// <remarks>
        /// This methods raises the BulkOperationStartedChanged, BulkUIStarted and/or BulkUIStopped event.
        /// </remarks>
        private void OnBulkOperationStartedChanged(EventArgs e) {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (BulkOperationStarted) {        // STARTED
                // ReSharper restore ConditionIsAlwaysTrueOrFalse
                RaiseEvent(m_BulkUIStarted, this, e, true);
                RaiseEvent(m_BulkOperationStartedChanged, this, e);
            } else { // ENDED
                RaiseEvent(m_BulkOperationStartedChanged, this, e);
                RaiseEvent(m_BulkUIStopped, this, e, true);
            }
        }

        private void RaiseEvent(EventHandler h, object sender, EventArgs e, bool setFireState = false) {
            if (h != null) {
                try {
                    if (setFireState) {
                        // While the flag is set, handlers that call Start or Stop get
                        // InvalidOperationException.
                        m_FiringEvents = true;
                    }

                    // An exception in one handler stops later handlers and propagates, but finally
                    // still clears the flag.
                    foreach (Delegate handlerDelegate in h.GetInvocationList()) {
                        var handler = (EventHandler)handlerDelegate;
                        handler(sender, e);
                    }
                } finally {
                    // This resets the flag even for raises that did not set it, so the second
                    // raise in a pair also clears it.
                    m_FiringEvents = false;
                }
            }
        }

        private void CheckEventFireState() {
            if (m_FiringEvents) {
                throw new InvalidOperationException("Bulk events are currently being fired, calling Start/StopBulkOperation() is not allowed at this time.");
            }
        }

        private EventHandler m_BulkOperationStartedChanged;
        private EventHandler m_BulkUIStarted;
        private EventHandler m_BulkUIStopped;
        private IWorkingContext m_WorkingContext;
        private short m_BulkOperations;
        private bool m_FiringEvents;
    }
}
