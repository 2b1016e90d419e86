/*
 * Immutable snapshot of the undo and redo unit counts. The private parameterless constructor
 * blocks outside creation, and the internal constructor sets both counts.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	[PublicUse]
	public class UndoUIEventArgs : EventArgs
	{
		private readonly int m_UndoUnitsCount;
		private readonly int m_RedoUnitsCount;

		private UndoUIEventArgs()
		{
		}

		internal UndoUIEventArgs(int undoUnitsCount, int redoUnitsCount)
		{
			m_UndoUnitsCount = undoUnitsCount;
			m_RedoUnitsCount = redoUnitsCount;
		}

		public int UndoUnitsCount
		{
			get { return m_UndoUnitsCount; }
		}

		public int RedoUnitsCount
		{
			get { return m_RedoUnitsCount; }
		}
	}
}
