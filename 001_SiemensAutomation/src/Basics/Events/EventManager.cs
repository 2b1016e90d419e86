using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.Basics.Events
{
	/// <summary>
	/// This class implements the base class for a manager for events.
	/// The derrived classes may override some of the methods or may
	/// derive themselves from more than one implementation to assigned
	/// different works to the event managers (for example managers for
	/// consumer and producer services for events).
	/// </summary>
	/// <exclude/>
	[PublicUse]
	public class EventManager : IDisposable, IEventManager, IEventManagerCreator
	{
		#region Member variable

		private IWorkingContext m_WorkingContext = null;
		private IEventManager m_Parent = null;
		PEDictionary<string, IEvent> m_Events = null;
		private int m_SuspendEventsCounter = 0;
		private Event m_GroupEvent = null;
		private int m_DelayInterval = 0;
		private RecordedEvent m_FirstRecordedEvent = null;
		private RecordedEvent m_LastRecordedEvent = null;
		private Timer m_DelayTimer = null;
		private IEventManager m_SourceEventManager = null;
		private object m_Sender;
		private string m_Name;
		#endregion

		#region constructors & destructors

		/// <summary>
		/// Constructor for derived event managers
		/// </summary>
		protected EventManager()
		{
			m_Parent = null;
			m_WorkingContext = null;
			m_GroupEvent = null;
			m_SuspendEventsCounter = 0;
			m_DelayInterval = 0;
			m_FirstRecordedEvent = null;
			m_LastRecordedEvent = null;
			m_DelayTimer = null;
			m_Events = null;
			m_SourceEventManager = null;
			m_ScheduledEvents = null;
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="parent">the next higher event manager or null</param>
		/// <param name="context">the working context</param>
		public EventManager(IEventManager parent, IWorkingContext context)
			: this(parent, context, null)
		{
		}

		public EventManager(IEventManager parent, IWorkingContext context, string name)
			: this()
		{
			m_Parent = parent;
			m_WorkingContext = context;
			m_Name = name;
		}
		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					// Events and the timer are cleared only for an explicit Dispose, not when
					// disposing is false.
					Clear();
				}
				m_Disposed = true;
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Register an event handler for an event arg.
		/// </summary>
		/// <param name="eventArgsType">the event arg type</param>
		/// <param name="eventHandlerType">the event handler type</param>
		/// <returns>returns true if succeeded, otherwise false.</returns>
		public bool RegisterEventHandler(Type eventArgsType, Type eventHandlerType)
		{
			return EventHandlerManager.Instance.RegisterEventHandler(eventArgsType, eventHandlerType);
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IEventManager Members

		/// <summary>
		/// Retrieve the event by name. Create the event if it
		/// does not exist in this manager and return null if
		/// the event is not found in this or the parent managers.
		/// The <c>promote</c> parameter may be <code>This</code> to
		/// get or create events from this manager only, <code>TopMost</code>
		/// to retrieve the event at the top most event manager or
		/// <code>FirstFound</code> to retrieve the first found event
		/// when navigating along the parent chain. In both cases
		/// the navigation begins at this manager. <br/>
		/// The default value for <c>promote</c> is <code>This</code>.
		/// </summary>
		/// <param name="name">the event name</param>
		/// <returns>the event</returns>
		public IEvent this[string name]
		{
			get
			{
				return GetEvent(name, true, EventPromoteFlags.This);
			}
		}

		/// <summary>
		/// Get the event by name.
		/// </summary>
		/// <param name="name">the event name</param>
		/// <param name="autoCreate">flag to enable auto creation</param>
		/// <param name="promote">flag for promotion</param>
		/// <returns>the event</returns>
		public IEvent GetEvent(string name, bool autoCreate, EventPromoteFlags promote)
		{
			// The lock on this manager is held while the parent call takes the parent's lock, so
			// locks are always taken child first, then parent.
			lock (this)
			{
				// TopMost hands the whole call to the parent, so only the manager with no parent
				// ever stores or creates such an event.
				if (EventPromoteFlags.TopMost == promote && m_Parent != null)
				{
					return m_Parent.GetEvent(name, autoCreate, promote);
				}

				IEvent ret = null;
				// The dictionary is only created when autoCreate is true, so a lookup without auto
				// creation on a manager that has no events allocates nothing.
				if ((m_Events == null) & autoCreate)
				{
					m_Events = new PEDictionary<string, IEvent>();
				}
				if (m_Events != null)
				{
					if (!m_Events.TryGetValue(name, out ret))
					{
						// With FirstFound a missing event is handed up with the same autoCreate
						// flag, so it is created at the top manager (the one without a parent),
						// not here.
						if (EventPromoteFlags.FirstFound == promote && m_Parent != null)
						{
							ret = m_Parent.GetEvent(name, autoCreate, promote);
						}
						else if (autoCreate)
						{
							// The new event is tied to the current group event, so events created
							// before GroupEvent is set do not get the later group.
							ret = new Event(name, m_GroupEvent, this);
							m_Events.Add(name, ret);
						}
					}
				}
				else if (EventPromoteFlags.FirstFound == promote && m_Parent != null)
				{
					ret = m_Parent.GetEvent(name, autoCreate, promote);
				}
				return ret;
			}
		}

		/// <summary>
		/// Return a delayed event by name and delay time. If it does not
		/// exists it is autocreated in the current event manager with
		/// respect to <c>promote</c> (@see GetEvent). The event is charged
		/// with the delay time. As source event <code>GetEvent</code>
		/// is called with the same promote and autoCreate flags set.
		/// With the parameter <c>recordArgs</c> all calls notified args
		/// may be recorded an invoked afetr elapsing the delay time.
		/// </summary>
		/// <param name="name">the event name</param>
		/// <param name="delayTimeMSec">the delay time in milliseconds after invokation of the regular event</param>
		/// <param name="promote">the promote flag for getting or creating the event</param>
		/// <param name="recordArgs">flag to enable the recording of the event args</param>
		/// <returns>the event instance</returns>
		public IEvent GetDelayedEvent(string name, int delayTimeMSec, EventPromoteFlags promote, bool recordArgs)
		{
			lock (this)
			{
				if (EventPromoteFlags.TopMost == promote && m_Parent != null)
				{
					return m_Parent.GetDelayedEvent(name, delayTimeMSec, promote, recordArgs);
				}
				// Because autoCreate is true, this call also creates m_Events here when it is
				// missing, which the TryGetValue below relies on.
				IEvent source = GetEvent(name, true, promote);
				// Group events never record args; recordArgs is cleared so the key below has no
				// "Record" suffix.
				if (recordArgs && source is GroupEvent)
				{
					recordArgs = false;
				}
				// The key combines name and delay, so for example "Changed" with 500 ms becomes
				// "Changed500", or "Changed500Record" when recording.
				string uniqueName = name + delayTimeMSec.ToString();
				if (recordArgs)
				{
					uniqueName = uniqueName + "Record";
				}
				IEvent ret = null;
				if (!m_Events.TryGetValue(uniqueName, out ret))
				{
					if (EventPromoteFlags.FirstFound == promote && m_Parent != null)
					{
						ret = m_Parent.GetDelayedEvent(name, delayTimeMSec, promote, recordArgs);
					}
					else
					{
						ret = new DelayedEvent(uniqueName, delayTimeMSec, source, this, recordArgs);
						m_Events.Add(uniqueName, ret);
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Suspend all events in this manager
		/// </summary>
		public void SuspendEvents()
		{
			lock (this)
			{
				// Suspend calls nest; each one needs a matching ResumeEvents.
				m_SuspendEventsCounter++;
			}
		}

		/// <summary>
		/// Resume all events in this manager after a suspend call
		/// </summary>
		public void ResumeEvents()
		{
			lock (this)
			{
				// Extra resume calls are ignored, so the counter never drops below zero.
				if (0 < m_SuspendEventsCounter)
				{
					m_SuspendEventsCounter--;
				}
			}
		}

		/// <summary>
		/// Returns true if at least one target is registered in this manager.
		/// </summary>
		public bool HasTargets
		{
			get
			{
				lock (this)
				{
					bool ret = false;
					if (null != m_Events)
					{
						foreach (KeyValuePair<string, IEvent> item in m_Events)
						{
							IEvent evt = item.Value as IEvent;
							if (evt != null)
							{
								// Stops at the first event that has targets.
								ret = evt.HasTargets;
								if (ret)
								{
									break;
								}
							}
						}
					}
					return ret;
				}
			}
		}

		/// <summary>
		/// Get or set the delay interval for events in this manager or
		/// 0 if no delay. With a delay interval set, all events media
		/// may be recorded by the event manager and forwarded to the
		/// direct targets after the time elapsed. Here, the interval
		/// is reset after every recording an event.
		/// </summary>
		public int DelayInterval
		{
			get
			{
				return m_DelayInterval;
			}
			set
			{
				m_DelayInterval = value;
			}
		}

		/// <summary>
		/// Get or set the event manager in that the events are implicitely registered
		/// by a Subscribe
		/// </summary>
		public IEventManager SourceEventManager
		{
			get
			{
				return m_SourceEventManager;
			}
			set
			{
				// Assigning the parent as source is ignored and the previous value is kept.
				if (m_Parent != value)
				{
					m_SourceEventManager = value;
				}
			}
		}

		/// <summary>
		/// implementation of the Invoke queued method for recorded events.
		/// Normally called by a timer.
		/// </summary>
		public void FlushDelayedEvents()
		{
			lock (this)
			{
				if (m_Events != null)
				{
					foreach (KeyValuePair<string, IEvent> item in m_Events)
					{
						// Only delayed events are flushed; other entries are skipped.
						DelayedEvent evt = item.Value as DelayedEvent;
						if (evt != null)
						{
							evt.Flush();
						}
					}
				}
			}
		}

		IList<ScheduledEntry> m_ScheduledEvents = null;
		bool m_Disposed;

		/// <summary>
		/// Dequeue all scheduled events and invoke them.
		/// </summary>
		public void InvokeScheduledEvents()
		{
			lock (this)
			{
				if (m_ScheduledEvents != null)
				{
					// The list is swapped before invoking, so entries scheduled while invoking go
					// into the new list and run on the next call instead of changing the list
					// being enumerated.
					IList<ScheduledEntry> tmp = m_ScheduledEvents;
					m_ScheduledEvents = new List<ScheduledEntry>();
					foreach (ScheduledEntry entry in tmp)
					{
						entry.Invoke();
					}
				}
			}
		}

		/// <summary>
		/// Get or set the sender of the last trigger event of the Events controlled
		/// by this event manager. This is typically set by the GroupEvent on calling
		/// all its targets.
		/// </summary>		
		public object Sender
		{
			get
			{
				return m_Sender;
			}
			set
			{
				m_Sender = value;
			}
		}

		/// <summary>
		/// Clear all scheduled events in this event manager.
		/// </summary>
		public void ResetScheduledEvents()
		{
			lock (this)
			{
				if (m_ScheduledEvents != null)
				{
					// A list that was never created stays null.
					m_ScheduledEvents = new List<ScheduledEntry>();
				}
			}
		}

		#endregion

		#region IEventManagerCreator Members

		/// <summary>
		/// Create a new event manager
		/// </summary>
		/// <param name="parent">the next higher event manager</param>
		/// <param name="context">the current working context</param>
		/// <returns>a new event manager</returns>
		public IEventManager CreateEventManager(IEventManager parent, IWorkingContext context)
		{
			return new EventManager(parent, context);
		}

		/// <summary>
		/// Create a new event manager with no parent.
		/// </summary>
		/// <param name="context">the current working context</param>
		/// <returns>a new event manager</returns>
		public IEventManager CreateEventManager(IWorkingContext context)
		{
			return new EventManager(null, context);
		}
		#endregion

		#region internal propertys or methods

		/// <summary>
		/// Get or set the next higher event manager in the tree
		/// </summary>
		protected internal IEventManager Parent
		{
			get
			{
				return m_Parent;
			}
			set
			{
				m_Parent = value;
			}
		}

		/// <summary>
		/// Get the events of this event manager as dictionary.
		/// </summary>
		protected IDictionary Events
		{
			get
			{
				if (m_Events == null)
				{
					m_Events = new PEDictionary<string, IEvent>();
				}
				return m_Events;
			}
		}

		/// <summary>
		/// Get or set the working context
		/// </summary>
		public IWorkingContext Context
		{
			get
			{
				return m_WorkingContext;
			}
			set
			{
				if (m_WorkingContext != value)
				{
					m_WorkingContext = value;
				}
			}
		}

		/// <summary>
		/// Get the name of the event manager. This may be null if
		/// there is no name assigned.
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		/// <summary>
		/// Get or set the group event
		/// </summary>
		internal Event GroupEvent
		{
			get
			{
				return m_GroupEvent;
			}
			set
			{
				lock (this)
				{
					if (m_GroupEvent != value)
					{
						if (null != m_GroupEvent)
						{
							// The group event is also stored in the dictionary under its own name,
							// so a replaced group event is removed first.
							Events.Remove(m_GroupEvent.Name);
						}
						m_GroupEvent = value;
						if (null != GroupEvent)
						{
							Events.Add(GroupEvent.Name, m_GroupEvent);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes each event stored in this event manager.
		/// </summary>
		protected virtual void Clear()
		{
			lock (this)
			{
				if (null != m_Events)
				{
					// Every stored value is cast to Event; any other IEvent here throws
					// InvalidCastException.
					foreach (KeyValuePair<string, IEvent> item in m_Events)
					{
						((Event)(item.Value)).Clear();
					}
					m_Events.Clear();
					m_Events = null;
				}
				if (null != m_DelayTimer)
				{
					m_DelayTimer.Dispose();
					m_DelayTimer = null;
				}
				// After Clear the manager is detached from its parent and context.
				m_WorkingContext = null;
				m_Parent = null;
				m_GroupEvent = null;
			}
		}

		internal bool QueryInvoke(Event ev, object sender, EventArgs args)
		{
			lock (this)
			{
				// Invoking directly is allowed only when nothing is suspended and no delay
				// interval is set; with a delay every call is recorded, even while suspended.
				bool ret = m_SuspendEventsCounter == 0;
				if (0 < m_DelayInterval)
				{
					// The previous tail is handed to each new record; replay walks the chain from
					// m_FirstRecordedEvent.
					m_LastRecordedEvent = new RecordedEvent(m_LastRecordedEvent, ev.Name, sender, args);
					// The first record of a burst becomes the head that HandleElapsedEvent replays
					// from.
					if (null == m_FirstRecordedEvent)
					{
						m_FirstRecordedEvent = m_LastRecordedEvent;
					}
					// Every record restarts the countdown, so replay happens DelayInterval ms
					// after the last call: with 300 ms and calls at 0, 100 and 200 ms, replay is
					// at about 500 ms.
					StartDelayTimer();
					ret = false;
				}
				return ret;
			}
		}

		/// <summary>
		/// start the internal elapse timer
		/// </summary>
		private void StartDelayTimer()
		{
			lock (this)
			{
				if (m_DelayTimer == null)
				{
					// A Windows Forms timer ticks through the message loop of the thread that
					// creates it, so Tick runs on that thread.
					m_DelayTimer = new Timer();
					// The interval is read only when the timer is created; later changes to
					// DelayInterval do not reach an existing timer.
					m_DelayTimer.Interval = m_DelayInterval;
					m_DelayTimer.Tick += new EventHandler(HandleElapsedEvent);
					m_DelayTimer.Start();
				}
				else
				{
					// Stop followed by Start restarts the full interval.
					m_DelayTimer.Stop();
					m_DelayTimer.Start();
				}
			}
		}

		/// <summary>
		/// Handle the event triggerd by the timer
		/// </summary>		
		void HandleElapsedEvent(object sender, EventArgs e)
		{
			lock (this)
			{
				if (null != m_FirstRecordedEvent)
				{
					InvokeRecordedEvents(m_FirstRecordedEvent);
				}
				// The chain is reset after each tick so the next burst starts a new chain; the
				// timer keeps running, and ticks with no records do nothing.
				m_FirstRecordedEvent = null;
				m_LastRecordedEvent = null;
			}
		}

		/// <summary>
		/// Now invoke all recorded events.
		/// </summary>
		/// <param name="recordedEvent">the chain of recorded events</param>
		void InvokeRecordedEvents(RecordedEvent recordedEvent)
		{
			if (null == recordedEvent || null == m_Events)
			{
				return;
			}

			IEvent intf = null;
			Event evntGrp = null;
			// An event named "RecordedEvent" first gets the whole chain at once, with this manager
			// as sender, before each record is replayed to its own event.
			if (m_Events.TryGetValue("RecordedEvent", out intf))
			{
				evntGrp = intf as Event;
				if (evntGrp != null)
				{
					((EventTargetsImpl)evntGrp.Targets).Invoke(this, new RecordedEventArgs(recordedEvent), true);
				}
			}
			while (recordedEvent != null)
			{
				// Records whose event has since been removed from this manager are skipped.
				if (m_Events.TryGetValue(recordedEvent.Name, out intf))
				{
					Event evnt = intf as Event;
					if (evnt != null)
					{
						((EventTargetsImpl)evnt.Targets).Invoke(recordedEvent.Sender, recordedEvent.Args, true);
					}
				}
				recordedEvent = recordedEvent.Next;
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Schedule a new event entry
		/// </summary>
		/// <param name="newEntry">the new entry</param>
		internal void ScheduleEvent(ScheduledEntry newEntry)
		{
			if (null == m_ScheduledEvents)
			{
				m_ScheduledEvents = new List<ScheduledEntry>();
			}
			if (newEntry.IsMergeTarget)
			{
				// Entries are searched newest first; the first one that accepts the merge is taken
				// out and added again at the end, so at most one entry is merged.
				for (int i = m_ScheduledEvents.Count - 1; 0 <= i; --i)
				{
					ScheduledEntry entry = m_ScheduledEvents[i];
					if (entry.Merge(newEntry))
					{
						newEntry = entry;
						m_ScheduledEvents.RemoveAt(i);
						break;
					}
				}
			}
			m_ScheduledEvents.Add(newEntry);
		}

		/// <summary>
		/// Get the flag whether an invoke is required. This is always false.
		/// </summary>
		internal bool InvokeRequired
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
