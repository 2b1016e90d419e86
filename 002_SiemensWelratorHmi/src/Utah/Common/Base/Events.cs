using System;

using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Type checked event data sent with common events.
	/// </summary>
	public class ObjectCreatedEventArgs : HmiObjectEventArgs
	{
		/// <summary>
		/// true, if the object was restored from an undo or redo operation.
		/// </summary>
		private bool recreated;

		public ObjectCreatedEventArgs(IHmiObject obj, bool recreated)
			: base(obj)
		{
			this.recreated = recreated;
		}

		/// <summary>
		/// Recreated separates an object restored by undo or redo from a newly created one, so
		/// handlers can skip first-time initialisation.
		/// </summary>
		public ObjectCreatedEventArgs(HmiObjectHandle handle, bool recreated)
			: base(handle)
		{
			this.recreated = recreated;
		}

		public bool Recreated { get { return recreated; } }
	}

	/// <summary>
	/// Type checked event data sent with common events.
	/// </summary>
	public class ObjectUnDeletedEventArgs : HmiObjectEventArgs
	{
		public ObjectUnDeletedEventArgs(IHmiObject obj)
			: base(obj)
		{ }

		public ObjectUnDeletedEventArgs(HmiObjectHandle handle)
			: base(handle)
		{ }
	}

	/// <summary>
	/// Arguments of the state change event
	/// </summary>
	public class ObjectStateChangedEventArgs : HmiObjectEventArgs
	{
		private string state;
		private object oldValue;

		/// <summary>
		/// OldValue holds the state's value before the change; the new value is read from the
		/// object itself.
		/// </summary>
		public ObjectStateChangedEventArgs(IHmiObject hmiObject, string state, object oldValue)
			: base(hmiObject)
		{
			this.state = state;
			this.oldValue = oldValue;
		}

		public ObjectStateChangedEventArgs(HmiObjectHandle handle, string state, object oldValue)
			: base(handle)
		{
			this.state = state;
			this.oldValue = oldValue;
		}

		public string State { get { return state; } }

		public object OldValue { get { return oldValue; } }
	}


	public class QueryMergeEventArgs : EventArgs
	{
		private IHmiObject merged; // Object that would be returned as a result of merge.
		private IHmiObject merging; // Object that would be destroyed after the merge.
		private bool cancel; // True, if merge has been rejected before.

		/// <summary>
		/// Cancel starts false, so the merge proceeds unless at least one handler rejects it.
		/// </summary>
		public QueryMergeEventArgs(IHmiObject merged, IHmiObject merging)
		{
			this.merged = merged;
			this.merging = merging;
			this.cancel = false;
		}

		public IHmiObject Merged { get { return merged; } }
		public IHmiObject Merging { get { return merging; } }

		public bool Cancel
		{
			get { return this.cancel; }
			// Once any handler sets Cancel to true it stays true, so a later handler assigning
			// false cannot revive a rejected merge.
			set { this.cancel |= value; /* Disallow changing cancel from true to false. */ }
		}
	}	
}
