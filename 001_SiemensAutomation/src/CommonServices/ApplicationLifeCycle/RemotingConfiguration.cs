/*
 * ProcessInfo is a plain value struct holding process and app-domain ids plus two guids.
 * RemotingConfiguration is a singleton whose static constructor creates a fresh random
 * RemotingServiceGuid once, when the type is first used, and exposes only that guid.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
	[InternalUse]
	internal struct ProcessInfo
	{
		public int ProcessId { get; set; }
		public int AppDomainId { get; set; }
		public Guid ErrorReportingGuid { get; set; }
		public Guid RemotingServiceGuid { get; set; }
	}

	[InternalUse]
	internal sealed class RemotingConfiguration : IRemotingConfiguration
	{
		private ProcessInfo m_ProcessInfo;
		private static readonly IRemotingConfiguration s_Instance;

		static RemotingConfiguration()
		{
			// Only the remoting guid is set; the ids stay zero and ErrorReportingGuid stays
			// Guid.Empty.
			var processInfo = new ProcessInfo
			{
				RemotingServiceGuid = Guid.NewGuid()
			};

			s_Instance = new RemotingConfiguration(processInfo);
		}

		private RemotingConfiguration(ProcessInfo processInfo)
		{
			m_ProcessInfo = processInfo;
		}

		public static IRemotingConfiguration Instance => s_Instance;

		Guid IRemotingConfiguration.RemotingServiceGuid => m_ProcessInfo.RemotingServiceGuid;
	}
}
