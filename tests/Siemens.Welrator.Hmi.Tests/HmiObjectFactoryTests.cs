using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests
{
    // The start opens a project context below the application context; its auto-loaded HMI object
    // factory brings up the HMI manager context, whose provider serves the configured services.
    public class HmiObjectFactoryTests
    {
        [Fact]
        public void TheProjectContextBringsUpTheManagerContextWithItsServices()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            var project = new WorkingContext(root, WorkingContextEnvironment.Project, null);
            try
            {
                root.AutoLoadDlcs();
                project.AutoLoadDlcs();
                // The factory the project context loaded itself (SingletonNever: a new Load would make another).
                var factory = (IHmiObjectFactory)project.DlcManager.FindCachedDlcs(
                    new DlcLoadFilter { ServiceIds = new[] { HmiObjectConstants.hmiObjectFactoryId } }).Single();
                IHmiServiceProvider provider = factory.ManagerContext;

                object cache = provider.GetService(typeof(IHmiCacheService));
                Assert.IsAssignableFrom<IHmiCacheService>(cache);
                // A short name is the full name below the HMI namespace, as TypeResolver expands it.
                Assert.Same(cache, provider.GetService(".Common.Services.IHmiCacheService"));
                Assert.IsAssignableFrom<IManagerHost>(provider.GetService(".Common.Base.IManagerHost"));
            }
            finally
            {
                project.Close();
                root.Close();
            }
        }

        [Fact]
        public void AManagerContextStillFollowsUndoAfterACloseQuery()
        {
            using (var project = new ProjectContext())
            {
                var context = (ContextBase)project.Context;
                var undo = (IUndoManager)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.UndoManager", true);
                var processor = (ICommandProcessor)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
                var data = (HmiBusinessLogicDataService)project.WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Services.HmiBusinessLogicDataService", true);
                Assert.True(data.SetHmiObjectPropertyEx(project.HmiObject(project.CreateObject(project.RegisterType("Test.Widget"), "First")), "Name", "Renamed"));

                context.PreDetach(true);
                bool active = false;
                undo.Executing += (sender, e) => active = context.IsUndoRedoActive;
                processor.Execute(processor.CreateCommand("Common.Undo"));

                Assert.True(active);
            }
        }
    }
}
