using System;

namespace Siemens.Automation.Basics.DelayService
{
	/// <summary>
	/// Used to access the delay service
	/// </summary>
	internal static class DelayServiceAccess
	{
		/// <summary>
		/// Returns a delay service from an existing working context
		/// </summary>
		public static IDelayService LoadFromWorkingContext(IWorkingContext workingContext)
		{
		    if (workingContext == null)
		    {
		        throw new ArgumentNullException("workingContext");
		    }

			// The DLC is loaded by its fixed service id. A null result and a missing interface
			// both become DlcManagerException.
			IDlc dlc = workingContext.DlcManager.Load("Siemens.Automation.Basics.DelayService", true);
			if (null == dlc)
			{
				throw new DlcManagerException("Could not load Dlc with service id 'Siemens.Automation.Basics.DelayService'.");
			}

			// Access service
			var delayService = ServiceProviderHelper.AccessService<IDelayService>(dlc);
			if (delayService == null)
			{
                throw new DlcManagerException("Dlc with service id 'Siemens.Automation.Basics.DelayService' does not implement '" + typeof(IDelayService).FullName + "'.");
			}

		    return delayService;
		}
	}
}
