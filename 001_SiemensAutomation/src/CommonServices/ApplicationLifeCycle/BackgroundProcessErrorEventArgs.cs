/*
 * Event data that carries only the integer id of the background process an error refers to, fixed
 * at construction.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
	[Private]
	public class BackgroundProcessErrorEventArgs : EventArgs
	{
		private readonly int m_BackgroundId;

		public int BackgroundId
		{
			get { return m_BackgroundId; }
		}

		public BackgroundProcessErrorEventArgs(int backgroundId)
			: base()
		{
			m_BackgroundId = backgroundId;
		}
	}
}
