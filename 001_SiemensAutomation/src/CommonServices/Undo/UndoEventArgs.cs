/*
 * Immutable event data naming the UndoAction that an undo-related event reports, set once in the
 * constructor.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	[PublicUse]
	public class UndoEventArgs : EventArgs
	{
		private readonly UndoAction m_Operation;

		public UndoEventArgs(UndoAction operation)
		{
			m_Operation = operation;
		}

		public UndoAction Operation
		{
			get { return m_Operation; }
		}
	}
}
