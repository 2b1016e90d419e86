/*
 * Registers an import finalize step whose work is an Action handed in through
 * IHmiImportFinalizer.Process. When finalize runs, Process invokes that action if one was set and
 * otherwise does nothing. The IDlc part only stores and clears the working context.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	#region Using

	using System;

	using Siemens.Automation.Basics;
	using Siemens.Automation.DataExchange.Import;

	#endregion

	/// <summary>
	/// This class implements a delegate action that is called during the import process when the import finalize action is performed.
	/// </summary>
	public class HmiImportFinalizer : IImportFinalize, IDlc, IHmiImportFinalizer
	{
		#region Interface IImportFinalize

		int IImportFinalize.Priority
		{
			get
			{
				// Fixed priority value; every instance reports the same number.
				return 400000;
			}
		}

		void IImportFinalize.Process()
		{
			if (m_ProcessAction != null)
			{
			    m_ProcessAction();
			}
		}

		#endregion


		private IWorkingContext m_WorkingContext;
		private Action m_ProcessAction;

		#region Interface IDlc

		bool IDlc.Attach(IWorkingContext workingContext)
		{
			m_WorkingContext = workingContext;

			return true;
		}

		void IDlc.PostAttach()
		{
			return;
		}

		void IDlc.PreDetach()
		{
			return;
		}

		void IDlc.Detach()
		{
			m_WorkingContext = null;
		}

		IDlc IDlc.Clone(IWorkingContext workingContext)
		{
			// Cloning yields null, so no copy of this DLC or of its action is produced.
			return null;
		}

		PreDetachResults IDlc.CanUnload
		{
			get
			{
				return PreDetachResults.CanClose;
			}
		}

		string IDlc.ClassName
		{
			get
			{
				return this.GetType().FullName;
			}
		}

		IWorkingContext IDlc.WorkingContext
		{
			get
			{
				return m_WorkingContext;
			}
		}

		#endregion

		#region Implementation of IHmiImportFinalizer

		Action IHmiImportFinalizer.Process
		{
			set
			{
				m_ProcessAction = value;
			}
		}

		#endregion
	}
}
