/*
 * Event data carrying the read-only long id of one undo stack item.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	[PublicUse]
	internal class UndoStackItemEventArgs : EventArgs
	{
		public UndoStackItemEventArgs( long id )
		{
			Id = id;
		}

		public long Id { get; }
	}
}
