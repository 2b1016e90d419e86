/*
 * Tests of the HMI Openness command service, loaded from the working context's DLC manager. The
 * first test runs a "Common.Reset" command through the common command processor. The service hands
 * the command's initializer to the single target object and refuses a command with two objects.
 * The second test browses a screen's children through the same service, cast as a browser
 * extension, and finds them on the screen's Target device.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Openness
{
    // The Openness command service, loaded by its id, resets the object of a "Common.Reset" command
    // with the command's initializer, and hands the browsing of an object's children to the host's openness
    // browser, which reads them below the object's target.
    public class HmiOpennessCommandServiceTests
    {
        /// <summary>
        /// Records the dictionary it is reset with, so the test can check identity rather than
        /// content.
        /// </summary>
        private sealed class Resettable : ICommonReset
        {
            public IDictionary<string, object> Initializer;

            public void Reset(IDictionary<string, object> initializer) { Initializer = initializer; }
        }

        [Fact]
        public void AResetCommandResetsItsOneObjectWithTheInitializer()
        {
            using (var project = new ProjectContext())
            {
                var processor = (ICommandProcessor)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
                var service = (ICommandTarget)project.WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.Openness.HmiOpennessCommandService", true);
                var resettable = new Resettable();
                var initializer = new Dictionary<string, object> { { "Width", 10 } };
                var arguments = new NameObjectCollection();
                arguments.Add("Initializer", initializer);

                // The command carries one object, the arguments hold the initializer under
                // "Initializer", and the service is the target. The processor runs the command and
                // returns it with its result.
                ICommand reset = processor.Execute(processor.CreateCommand("Common.Reset", new object[] { resettable }, arguments, service));

                Assert.Equal(CommandReturnCodes.Handled, reset.CommandResult.ReturnCode);
                // The object receives the same dictionary instance, not a copy of it.
                Assert.Same(initializer, resettable.Initializer);
                // Calling the service directly with two objects throws ArgumentException.
                Assert.Throws<ArgumentException>(() => service.Execute(processor.CreateCommand("Common.Reset", new object[] { resettable, resettable }, arguments, service)));
            }
        }

        [Fact]
        public void TheChildrenOfAnObjectAreBrowsedBelowItsTarget()
        {
            using (var project = new ProjectContext())
            {
                MetaSystem meta = project.Store.MetaSystem;
                IObjectTypeInfo screenType = project.RegisterType("Test.Screen");
                IObjectTypeInfo deviceType = meta.RegisterObjectType("Test.Device", null);
                // The "Screens" relation belongs to the device, not to the screen.
                meta.RegisterRelation(deviceType, "Screens", screenType, Cardinality.Many, RelationRole.Referenced);
                ICoreObject device = project.Store.CreateInstance(deviceType, project.Store.EnvironmentRootObject, null);
                ICoreObject screen = project.CreateObject(screenType, "Main");
                ((ICoreAttributes)screen.GetAttributeSet(typeof(ICoreAttributes))).Target = device;
                device.AddLink("Screens", screen);
                var service = (IGenericBrowserBrowsingExtension)project.WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.Openness.HmiOpennessCommandService", true);

                // Asking the screen for "Screens" returns the screen itself, so the relation was
                // read on its Target device.
                IBrowsableCollection children = service.GetChildren(screen, new[] { "Screens" }, null, null, BrowsableCollectionBehavior.Snapshot);

                Assert.Same(screen, Assert.Single(children));
            }
        }
    }
}
