using System;
using System.Windows.Forms;

namespace Siemens.Automation.Basics.Events
{
    // nested class
    internal class DelayedEvent : Event
    {
        #region Internals

        /// <summary>
        /// Time base for all delays
        /// </summary>
        private const int TIMER_SLOT = 100;

        /// <summary>
        /// Only one timer is required for all DelayEvents 
        /// </summary>
        private static Timer s_DelayTimer = null;

        /// <summary>
        /// The timeout for the last delay of the events. If the event is triggered before the timeout expires the timeout starts again.
        /// </summary>
        private int m_DelayTimeMSec = 0;

        /// <summary>
        /// This counter is decreased by TIMER_SLOT every tick of the timer. If it reaches zero the last event is forwarded.
        /// </summary>
        private int m_RemainingDelayTimeMSec = 0;

        /// <summary>
        /// Remembers the sender of the last event
        /// </summary>
        private object m_LastSender = null;

        /// <summary>
        /// Remembers the arguments of the last event
        /// </summary>
        private EventArgs m_LastEventArgs;

        /// <summary>
        /// The source event of the delayed event
        /// </summary>
        private IEvent m_SrcEvent = null;

        /// <summary>
        /// Is the recording of EventArgs activate?
        /// </summary>
        private bool m_RecordArgs = false;
        
        /// <summary>
        /// EventArgs recorded between event firings
        /// </summary>
        private RecordEventArgs m_RecordedEventArgs = null;

        /// <summary>
        /// Is the delay timer active? This value has no meaning for GroupEvents.
        /// </summary>
        private bool m_DelayTimerAcive = false;

        /// <summary>
        /// Is somthing to be forwarded ?
        /// </summary>
        private bool m_DataToFlush = false;

        /// <summary>
        /// Category for a log entry
        /// </summary>
        private const string m_CategoryDelayedEvent = "DelayedEvent";

        /// <summary>
        /// Ticks of last activation and deactivation of the delay timer.
        /// </summary>
        private static int s_LastActiveDelayTimerChange = 0;

        /// <summary>
        /// Stores how many delay timers are enabled. Delayed events that count the statemachine being in a state, need a constantly running delay timer.
        /// </summary>
        private static int s_ActiveDelayEventTimers = 0;

        #endregion


        /// <summary>
        /// Constructor for a DelayedEvent
        /// </summary>
        /// <param name="name">name of delayed event</param>
        /// <param name="delayTimeMSec">The delay time in msecs. After the expired delay time the event is forwarded</param>
        /// <param name="sourceEvent">The source event for the delayed event</param>
        /// <param name="eventManager">The hosting eventmanager</param>
        /// <param name="recordArgs">if true EventArgs are recorded until event firing. If false only the arguments of the last event are used for forwarding</param>
        public DelayedEvent(string name, int delayTimeMSec, IEvent sourceEvent, EventManager eventManager, bool recordArgs) : base(name, null, eventManager)
        {
            // The shared timer is created here but only started when a non-group source first
            // fires, so an idle delayed event costs no ticks.
            m_SrcEvent = sourceEvent;
            m_DelayTimeMSec = delayTimeMSec;
            m_RecordArgs = recordArgs;
            // check if an overall timer must be started
            if (s_DelayTimer == null)
            {
                s_DelayTimer = new Timer();
                s_DelayTimer.Interval = TIMER_SLOT;
            }
        }

        /// <summary>
        /// Flush the event queue or append an event to the queue depending on m_RecordArgs.
        /// </summary>
        public void Flush()
        {
            EventArgs args;
            object sender;
            RecordEventArgs eventArgs2Flush;
            // stop delay timer
            StopDelayTimer();
            // Without targets the pending data is kept and the flush is skipped, but the timer is
            // still stopped, so the data waits for the next notification.
            if (m_DataToFlush == true && HasTargets)
            {
                if (m_RecordArgs == true)
                {
                    args = m_LastEventArgs;
                    eventArgs2Flush = m_RecordedEventArgs;
                    sender = m_LastSender;
                    // State is cleared before Targets.Invoke, so a handler that re-triggers the
                    // source starts a new record instead of changing the one being delivered.
                    m_LastEventArgs = null;
                    m_RecordedEventArgs = null;
                    m_LastSender = null;
                    m_DataToFlush = false;
                    // The record can be null when only one notification arrived before recording
                    // was switched on, so a single-entry record is built from the last sender and
                    // args.
                    if (eventArgs2Flush == null)
                    {
                        eventArgs2Flush = new RecordEventArgs(sender, args);
                    }
                    Targets.Invoke(sender, eventArgs2Flush);
                }
                else
                {
                    EventArgs eventArgs2Flush1 = m_LastEventArgs;
                    object sender1 = m_LastSender;
                    m_LastEventArgs = null;
                    m_LastSender = null;
                    m_DataToFlush = false;
                    Targets.Invoke(sender1, eventArgs2Flush1);
                }
            }
        }

        /// <summary>
        /// Reset and restart the delay timer
        /// </summary>
        private void ResetDelayTimer()
        {
            // create the delay timer again if it was released by another delayed event
            // GroupEvents are triggered by the timer themselves using m_RemainingDelayTimeMSec
            if (s_DelayTimer == null)
            {
                s_DelayTimer = new Timer();
                s_DelayTimer.Interval = TIMER_SLOT;
            }
            m_RemainingDelayTimeMSec = m_DelayTimeMSec;
            // Checking the per-instance flag stops the same handler from being attached twice and
            // keeps the active-timer counter from being incremented twice for one event.
            if (m_DelayTimerAcive == false && IsGroupDelayedEvent == false)
            {
                // start timer if not active
                if (s_DelayTimer.Enabled == false)
                {
                    s_DelayTimer.Start();
                }
                // activate timer handler
                s_DelayTimer.Tick += new EventHandler(DelayTimerHandler);
                IncActiveDelayTimers();
                m_DelayTimerAcive = true;
            }
        }

        /// <summary>
        /// Stop the delay timer if it is active and the delayed event is not triggered by a group.
        /// </summary>
        private void StopDelayTimer()
        {
            // check if there is a delay timer
            // GroupEvents are triggered by the timer themselves using m_RemainingDelayTimeMSec
            if (s_DelayTimer == null)
            {
                return;
            }
            if (m_DelayTimerAcive == true && IsGroupDelayedEvent == false)
            {
                // stop timer
                // remove timer handler
                s_DelayTimer.Tick -= new EventHandler(DelayTimerHandler);
                DecActiveDelayTimers();
                // The shared timer is stopped only when no other delayed event still counts as
                // active.
                if (OtherDelayTimersActive == false)
                {
                    s_DelayTimer.Stop();
                }
                m_DelayTimerAcive = false;
            }
        }

        /// <summary>
        /// Checks the source event of a the delayed event. If its a GroupEvent then the delayed event is triggered by the timer of the source event.
        /// </summary>
        private bool IsGroupDelayedEvent 
        {
            get { return m_SrcEvent is GroupEvent; }
        }

        /// <summary>
        /// Event handler for the event notification of the source event.
        /// Trigger a forward process after the delay time.
        /// </summary>
        /// <param name="sender"> Sender of the event </param>
        /// <param name="args"> arguments of the source event notification </param>
        private void TimerResetEventHandler(object sender, EventArgs args)
        {
            // Every notification restarts the full delay, so forwarding happens only after the
            // source has been quiet for the whole delay time.
            ResetDelayTimer();

            // With recording on, targets receive a RecordEventArgs holding every notification
            // since the last flush, not the original argument type.
            if (m_RecordArgs == true)
            {
                // add data to record
                if (m_RecordedEventArgs == null)
                {
                    m_RecordedEventArgs = new RecordEventArgs(sender, args);
                }
                else
                {
                    m_RecordedEventArgs.AddRecord(sender, args);
                }
            }
            // store data for forwarding
            m_LastSender = sender;
            m_LastEventArgs = args;
            m_DataToFlush = true;
        }

        /// <summary>
        /// The delay timer of the DelayEvent.
        /// </summary>
        /// <param name="sender"> sender of the timer event</param>
        /// <param name="args"> timeout of all delay timers</param>
        private void DelayTimerHandler(object sender, EventArgs args)
        {
            // If the delayed event is triggered by a group the timer needs no calculation
            if (CheckActiveDelayTimers() == true && IsGroupDelayedEvent == true)
            {
                return;
            }
            // The delay is rounded up to whole slots. A delay of 250 flushes on the third tick,
            // and a delay of 0 flushes on the first tick.
            m_RemainingDelayTimeMSec -= TIMER_SLOT;
            if (m_RemainingDelayTimeMSec <= 0)
            {
                Flush();
            }
        }


        #region Code to hook and release SrcEvent

        /// <summary>
        /// Called before a source event is hooked in.
        /// </summary>
        public override void HookSources()
        {
            // The reset handler is registered on the source before the base hooks sources in, so
            // the first notification already restarts the delay.
            InitTimer();
            // call base to hook in sources (the source event)
            base.HookSources();
        }

        /// <summary>
        /// Called before a source event is hooked out.
        /// </summary>
        public override void UnhookSources()
        {
            // The timer is stopped before unhooking, so no tick can flush after the source is
            // released.
            ReleaseTimer();
            base.UnhookSources();
        }
        #endregion

        /// <summary>
        /// Activate the delay timer for the delayed event.
        /// </summary>
        internal void InitTimer()
        {
            if (m_SrcEvent != null)
            {
                // register handler for source event
                m_SrcEvent.Targets.AddTarget(new EventHandler(TimerResetEventHandler), false, false);
            }
        }

        /// <summary>
        /// Deactivate the delay timer for the delayed event.
        /// </summary>
        internal void ReleaseTimer()
        {
            // stop timer
            StopDelayTimer();
            if (m_SrcEvent != null)
            {
                // unhook from source event
                m_SrcEvent.Targets.RemoveTarget(new EventHandler(TimerResetEventHandler));
            }
        }

        /// <summary>
        /// Remove the delayed event from to event manager.
        /// </summary>
        public override void Clear()
        {
            ReleaseTimer();
            // delete references since they are not disposed
            m_SrcEvent = null;
            if (s_DelayTimer != null)
            {
                // The timer is disposed only when the counter reaches zero. Any instance that is
                // created later makes a new timer in its constructor.
                if (OtherDelayTimersActive == false)
                {
                    s_DelayTimer.Dispose();
                    s_DelayTimer = null;
                }
            }
            base.Clear();
        }

        /// <summary>
        /// Checks if other delay timers are active.
        /// </summary>
        private static bool OtherDelayTimersActive
        {
            get { return s_ActiveDelayEventTimers > 0; }
        }

        /// <summary>
        /// Increases the count of active delay timers.
        /// </summary>
        private static void IncActiveDelayTimers()
        {
            s_ActiveDelayEventTimers++;
            s_LastActiveDelayTimerChange = System.Environment.TickCount;
        }

        /// <summary>
        /// Decreases the count of active delay timers.
        /// </summary>
        private static void DecActiveDelayTimers()
        {
            if (s_ActiveDelayEventTimers > 0)
            {
                s_ActiveDelayEventTimers--;
            }
            s_LastActiveDelayTimerChange = System.Environment.TickCount;
        }
        /// <summary>
        /// Checks if any other delay timers are active. It checks also that the change of the state of the counter is at least 5000ms in the past.
        /// </summary>
        private static bool CheckActiveDelayTimers()
        {
            bool delayTimersActive = OtherDelayTimersActive;
            // Check active delay timers also with a timeout. IncActiveDelayTimers and DecActiveDelayTimers aren't balanced by a Clear, causing the delay timers to remain enabled.
            if (delayTimersActive == true)
            {
                int currTimeStamp = System.Environment.TickCount;
                if (currTimeStamp >= s_LastActiveDelayTimerChange)
                {
                    // Once the counter has not changed for more than 5000 ms it is treated as
                    // zero, so group-triggered handlers start counting down again even if the
                    // counter stayed unbalanced.
                    if ((currTimeStamp - s_LastActiveDelayTimerChange) > 5000)
                    {
                        delayTimersActive = false;
                    }
                }
                else
                {
                    // TickCount wraps from Int32.MaxValue to Int32.MinValue after about 24.9 days;
                    // adding Int32.MaxValue estimates the elapsed time across the wrap. Example:
                    // last change at 2147483000, now -2147483000 gives -2147483000 + 2147483647 -
                    // 2147483000, so not above 5000.
                    if (((currTimeStamp + Int32.MaxValue) - s_LastActiveDelayTimerChange) > 5000)
                    {
                        delayTimersActive = false;
                    }
                }
            }
            return delayTimersActive;
        }

    }
}
