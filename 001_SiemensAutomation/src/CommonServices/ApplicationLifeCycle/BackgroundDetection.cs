/*
 * Process-wide flag saying whether the application was started as a background process.
 * StartAsBackgroundProcess sets it, and readers get it through the interface-only property on the
 * shared Instance.
 */
using Siemens.Automation.Basics.CommonAttributes;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
	[PublicUse]
	public class BackgroundDetection : IBackgroundDetection
	{
		private bool m_IsApplicationRunningAsBackgroundProcess;

		static BackgroundDetection()
		{
			Instance = new BackgroundDetection();
		}

		private BackgroundDetection()
		{
		}

		public static IBackgroundDetection Instance { get; }

		/// <summary>
		/// Implemented explicitly, so callers can read the flag only through IBackgroundDetection.
		/// </summary>
		bool IBackgroundDetection.IsApplicationRunnningAsBackgroundProcess => m_IsApplicationRunningAsBackgroundProcess;

		public void StartAsBackgroundProcess()
		{
			m_IsApplicationRunningAsBackgroundProcess = true;
		}

		[TestingOnly]
		internal void ResetForTest()
		{
			// The only code that sets the flag back to false.
			m_IsApplicationRunningAsBackgroundProcess = false;
		}
	}
}
