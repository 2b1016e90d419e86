using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests
{
    // The HMI context of a persistence context sits below the one of its project context; a service not
    // configured for the persistence environment is answered by that parent.
    public class HmiServiceProviderTests
    {
        [Fact]
        public void AnUnknownServiceFallsBackToTheParentProvider()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            var project = new WorkingContext(root, WorkingContextEnvironment.Project, null);
            var persistence = new WorkingContext(project, WorkingContextEnvironment.Persistence, null);
            try
            {
                root.AutoLoadDlcs();
                project.AutoLoadDlcs();
                persistence.AutoLoadDlcs();
                IContext context = ((IHmiObjectFactory)persistence.DlcManager.Load(HmiObjectConstants.hmiObjectFactoryId)).ManagerContext;

                object helper = context.GetService(typeof(IHmiHelperService));
                Assert.NotNull(helper);
                Assert.Same(context.Parent.GetService(typeof(IHmiHelperService)), helper);
            }
            finally
            {
                persistence.Close();
                project.Close();
                root.Close();
            }
        }
    }
}
