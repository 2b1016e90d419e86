/*
 * Tests HmiBusinessLogicDataService and PeCommandBuilder inside a ProjectContext that is disposed
 * after each test. Objects are created from the registered type Test.Widget and wrapped as
 * IHmiObject, then changed, created or deleted through the service. Undo loads the command
 * processor by its DLC id and runs Common.Undo, undoing one step per call, newest first. Some
 * tests queue several property changes and run them in one Execute call.
 */
using System.Collections;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Commands
{
    // The HMI business logic data service (loaded by its DLC id, as the program loads it) builds
    // set-property, create and delete commands and runs them through the project's command processor;
    // the undo manager takes each back.
    public class PeCommandBuilderTests
    {
        private static HmiBusinessLogicDataService Service(ProjectContext project)
        {
            // Loads the service by its full type name, which must match the DLC id registered in
            // the project.
            return (HmiBusinessLogicDataService)project.WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Services.HmiBusinessLogicDataService", true);
        }

        private static void Undo(ProjectContext project)
        {
            var processor = (ICommandProcessor)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
            // Fails the test unless Common.Undo returns Handled.
            Assert.Equal(CommandReturnCodes.Handled, processor.Execute(processor.CreateCommand("Common.Undo")).CommandResult.ReturnCode);
        }

        [Fact]
        public void ASetPropertyRunsThroughTheCommandProcessorAndIsUndone()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                IHmiObject hmiObject = project.HmiObject(coreObject);

                // Returns true and changes the name at once.
                Assert.True(Service(project).SetHmiObjectPropertyEx(hmiObject, "Name", "Renamed"));
                Assert.Equal("Renamed", hmiObject.Name);

                Undo(project);
                // Undo restores the old name.
                Assert.Equal("First", hmiObject.Name);
            }
        }

        [Fact]
        public void ACreateAndADeleteRunThroughTheCommandProcessorAndAreUndone()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject folder = project.CreateObject(type, "Folder");
                HmiBusinessLogicDataService service = Service(project);

                // Creates two objects of type HmiUnknown under the folder, passed as its handle.
                ArrayList created = service.CreateHmiObjects(typeof(HmiUnknown), project.Context.GetHandle(folder), 2);
                Assert.Equal(2, created.Count);
                var first = (IHmiObject)created[0];
                Assert.Same(folder, first.CoreObject.GetParent());
                Assert.False(first.CoreObject.IsDeleted);

                service.DeleteHmiObject(first);
                Assert.True(first.CoreObject.IsDeleted);

                // The first undo reverts the delete, and the second reverts the creation, leaving
                // the object deleted again.
                Undo(project);
                Assert.False(first.CoreObject.IsDeleted);
                Undo(project);
                Assert.True(first.CoreObject.IsDeleted);
            }
        }

        [Fact]
        public void ACreateTakesItsInitDataFromANonGenericDictionary()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject folder = project.CreateObject(project.RegisterType("Test.Widget"), "Folder");
                // Init data given as a non-generic Hashtable sets the new object's Name.
                var initData = new Hashtable { { "Name", "Made" } };

                ArrayList created = Service(project).CreateHmiObjects(typeof(HmiUnknown), null, null, initData, project.Context.GetHandle(folder), false, 1);

                Assert.Equal("Made", ((IHmiObject)created[0]).Name);
            }
        }

        [Fact]
        public void TheTargetRefusesToDeleteAnUndeletableObject()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                // The delete is then ignored without an exception, and the object stays in place.
                coreObject.GetAttributeSet<ICoreAttributes>().IsUndeletable = true;

                Service(project).DeleteHmiObject(project.HmiObject(coreObject));

                Assert.False(coreObject.IsDeleted);
            }
        }

        [Fact]
        public void APropertyThatDoesNotExistFailsTheCommand()
        {
            using (var project = new ProjectContext())
            {
                IHmiObject hmiObject = project.HmiObject(project.CreateObject(project.RegisterType("Test.Widget"), "First"));

                // An unknown property makes the call return false, and the name stays unchanged.
                Assert.False(Service(project).SetHmiObjectPropertyEx(hmiObject, "NoSuchProperty", 1));
                Assert.Equal("First", hmiObject.Name);
            }
        }

        [Fact]
        public void AnObjectQueuedAgainAfterAnotherGetsItsLaterChange()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject first = project.HmiObject(project.CreateObject(type, "First"));
                IHmiObject second = project.HmiObject(project.CreateObject(type, "Second"));
                HmiBusinessLogicDataService service = Service(project);

                // Queues changes without running them, queueing first again after second with a
                // later value.
                service.SetHmiObjectPropertyWithoutExecute(first, "Comment", "A");
                service.SetHmiObjectPropertyWithoutExecute(second, "Comment", "B");
                service.SetHmiObjectPropertyWithoutExecute(first, "Comment", "C");

                Assert.True(service.Execute());
                // The batch succeeds, and first ends with the later value C.
                Assert.Equal("C", first.Comment);
            }
        }

        [Fact]
        public void AFailureOnAnEarlierObjectFailsTheBatch()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject first = project.HmiObject(project.CreateObject(type, "First"));
                IHmiObject second = project.HmiObject(project.CreateObject(type, "Second"));
                HmiBusinessLogicDataService service = Service(project);

                // The first queued change names an unknown property, so Execute returns false even
                // though the second change alone would be valid.
                service.SetHmiObjectPropertyWithoutExecute(first, "NoSuchProperty", 1);
                service.SetHmiObjectPropertyWithoutExecute(second, "Name", "Renamed");

                Assert.False(service.Execute());
            }
        }

        [Fact]
        public void ABuilderMadeForAProcessorKnowsTheCommonCommands()
        {
            using (var project = new ProjectContext())
            {
                // As in a process where no builder was made before.
                typeof(PeCommandBuilder).GetField("s_KnownCommonCommands", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                var processor = (ICommandProcessor)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);

                var builder = new PeCommandBuilder(processor, project.WorkingContext, project.Context);

                // After being built for the processor, the builder takes Common.Delete as its own.
                Assert.True(builder.IsResponsible(processor.CreateCommand("Common.Delete")));
            }
        }
    }
}
