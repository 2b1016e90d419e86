using System;
using System.Diagnostics;
using Siemens.Automation.CommonServices.ApplicationLifeCycle;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class ApplicationLifeCycleTests
    {
        [Fact]
        public void ThisProcessIsAForegroundProcessUntilStartedAsBackground()
        {
            var detection = (BackgroundDetection)BackgroundDetection.Instance;
            Assert.False(BackgroundDetection.Instance.IsApplicationRunnningAsBackgroundProcess);
            try
            {
                detection.StartAsBackgroundProcess();
                Assert.True(BackgroundDetection.Instance.IsApplicationRunnningAsBackgroundProcess);
            }
            finally
            {
                detection.ResetForTest();
            }
        }

        [Fact]
        public void ParentProcessInfoIsTakenFromThisProcess()
        {
            var info = new ProcessInfo
            {
                ProcessId = Process.GetCurrentProcess().Id,
                AppDomainId = AppDomain.CurrentDomain.Id,
                RemotingServiceGuid = RemotingConfiguration.Instance.RemotingServiceGuid
            };

            ParentProcessInfoProvider.InitializerInstance.Init(info);

            Assert.Equal(Process.GetCurrentProcess().Id, ParentProcessInfoProvider.Instance.ProcessId);
            Assert.Equal(AppDomain.CurrentDomain.Id, ParentProcessInfoProvider.Instance.AppDomainId);
            Assert.Equal(RemotingConfiguration.Instance.RemotingServiceGuid, ParentProcessInfoProvider.Instance.RemotingServiceGuid);
        }
    }
}
