/*
 * Serializable, immutable event data for a clipboard change: whether it was local, whether it was
 * a ghost operation, and which Operation produced it.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	[Serializable]
	[PublicUse]
	public sealed class ClipboardChangedEventArgs : EventArgs
	{
		private bool m_IsLocalChange;
		private bool m_IsGhostOperation;
		private Operation m_SourceOperation;

		public bool IsLocalChange
		{
			get { return m_IsLocalChange; }
		}

		public bool IsGhostOperation
		{
			get { return m_IsGhostOperation; }
		}

		public Operation SourceOperation
		{
			get { return m_SourceOperation; }
		}


		/// <summary>
		/// Defaults to a local, non-ghost change from Copy.
		/// </summary>
		public ClipboardChangedEventArgs()
			: this(true, false, Operation.Copy)
		{
		}

		public ClipboardChangedEventArgs(bool isLocalChange, bool isGhostOperation, Operation sourceOperation)
		{
			m_IsGhostOperation = isGhostOperation;
			m_IsLocalChange = isLocalChange;
			m_SourceOperation = sourceOperation;
		}
	}
}
