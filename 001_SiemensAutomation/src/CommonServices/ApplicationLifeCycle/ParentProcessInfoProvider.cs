/*
 * One shared object exposed through two interfaces: startup code stores a ProcessInfo through
 * InitializerInstance.Init, and readers get its fields back through Instance. Both properties
 * return the same object, so reads made before Init see the struct's defaults, which are zero ids
 * and Guid.Empty.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
	[InternalUse]
	internal sealed class ParentProcessInfoProvider : IParentProcessInfoProvider,
		IParentProcessInfoProviderInitializer
	{
		private ProcessInfo m_ProcessInfo;
		private static readonly ParentProcessInfoProvider s_Instance = new();

		// ReSharper disable once SharedReadonlyFieldOfAccessorClassWarning
		public static IParentProcessInfoProvider Instance => s_Instance;

		public static IParentProcessInfoProviderInitializer InitializerInstance => s_Instance;

		int IParentProcessInfoProvider.ProcessId => m_ProcessInfo.ProcessId;

		int IParentProcessInfoProvider.AppDomainId => m_ProcessInfo.AppDomainId;

		Guid IParentProcessInfoProvider.ErrorReportingGuid => m_ProcessInfo.ErrorReportingGuid;

		Guid IParentProcessInfoProvider.RemotingServiceGuid => m_ProcessInfo.RemotingServiceGuid;

		void IParentProcessInfoProviderInitializer.Init(ProcessInfo processInfo)
		{
			// Copies the struct, so later changes to the caller's value are not seen here.
			m_ProcessInfo = processInfo;
		}
	}
}
