/*
 * Forwards progress notifications for one background id to an emitter proxy, passing callbacks
 * that receive the results. Each start creates a fresh state object holding the cancel flag and
 * the last forwarded update. Update callbacks capture the state that was current when they were
 * sent, so a late result lands in that run's state, not in a newer one. Updates go out only when
 * the shared throttling check allows it, with a 500 ms window.
 */
using System;
using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal class ProxyProgressConsumer : IProgressConsumer
    {
        #region Nested Types

        private class ProgressState
        {
            public bool IsCanceled { get; set; }
            public MemorizedUpdateMessage LastUpdateMessage { get; set; }
        }
        
        #endregion

        public ProxyProgressConsumer(int backgroundId, IBackgroundProgressEmitterProxy emitter)
        {
            if (emitter == null)
                throw new ArgumentNullException("emitter");

            m_BackgroundId = backgroundId;
            m_Emitter = emitter;
            // No state exists until the first start; IsProgressCanceled reports false before a
            // start and after an end.
            m_CurrentProgressState = null;
        }

        #region IProgressConsumer Members

        public void NotifyStartProgress(ProgressData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            m_CurrentProgressState = new ProgressState();

            m_Emitter.NotifyStartProgress(OnStartProgressCallback, m_BackgroundId, data);
        }

        public bool NotifyUpdateProgress(ProgressData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var curState = m_CurrentProgressState;

            var memorizedUpdateMessage = new MemorizedUpdateMessage(data);
            if (MemorizedUpdateMessage.IsUpdateNecessary(curState.LastUpdateMessage, memorizedUpdateMessage, c_SuppressUpdateMessageThrottleTimeInMs))
            {
                curState.LastUpdateMessage = memorizedUpdateMessage;
                // The lambda captures curState instead of reading the field later, which ties each
                // result to this progress run.
                m_Emitter.NotifyUpdateProgress((obj) => OnUpdateProgressCallback(curState, obj), m_BackgroundId, data);
            }

            // Returns the flag as it is known now; if the callback runs after this call returns,
            // its cancel shows up only in a later call.
            return curState.IsCanceled;
        }

        public void NotifyEndProgress()
        {
            m_CurrentProgressState = null;
            m_Emitter.NotifyEndProgress(OnEndProgressCallback, m_BackgroundId);
        }

        public bool IsProgressCanceled()
        {
            return m_CurrentProgressState?.IsCanceled ?? false;
        }

        #endregion

        #region Callback handlers

        private void OnStartProgressCallback(object result)
        {
        }

        private void OnUpdateProgressCallback(ProgressState state, object result)
        {
            // Only a bool result counts. Other results and null leave the flag unchanged, and a
            // true result is never undone.
            if (result is bool)
                state.IsCanceled |= (bool)result;
        }

        private void OnEndProgressCallback(object result)
        {
        }

        #endregion

        private readonly int m_BackgroundId;
        private readonly IBackgroundProgressEmitterProxy m_Emitter;

        private ProgressState m_CurrentProgressState;

        private const int c_SuppressUpdateMessageThrottleTimeInMs = 500;
    }
}
