/*
 * Combines ISynchronizeInvoke with access to its core synchronizer, and adds a timeout, a sleep
 * interval, a cancel handler and job ids that can be created and then used.
 */
using System.ComponentModel;
using System.Threading;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	#region Interface IThreadSynchronizer

	public interface IThreadSynchronizer : ISynchronizeInvoke, ISynchronizeWrapper
	{
		#region Properties

		int Timeout { get; set; }

		/// <summary>
		/// Retrieves or sets the used SleepInterval. (unit = [ms])
		/// </summary>
		int SleepInterval { get; set; }
        
		CancelEventHandler CancelEventHandler { get; set; }
		
		#endregion


		#region Methods

		int CreateJobID();
		void UseJobID(int Id);

		#endregion
	}

	#endregion
}
