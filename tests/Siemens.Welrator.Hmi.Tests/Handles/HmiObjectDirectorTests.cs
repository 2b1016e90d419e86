using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Handles
{
    // The object director walks HMI objects the program made (a parent with two children) and
    // hands each root object, and each reference it meets, to a builder.
    public class HmiObjectDirectorTests
    {
        [Fact]
        public void TheDirectorHandsEachRootAndItsReferencesToTheBuilderInOrder()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject parent = project.CreateObject(type, "Parent");
                ICoreObject first = project.Store.CreateInstance(type, parent, new CreateParams { Name = "First" });
                ICoreObject second = project.Store.CreateInstance(type, parent, new CreateParams { Name = "Second" });
                var builder = new RecordingBuilder();
                var director = new HmiObjectDirector(builder);
                director.AddRootObjects(new[] { project.HmiObject(parent), project.HmiObject(first), project.HmiObject(parent), project.HmiObject(second) });
                var after = new List<string>();
                director.AfterIteratingRootObject = o => after.Add(o.Name);

                director.Transform();

                // A root given twice is walked once; a child's parent reference is written, not followed.
                // (References to the unnamed environment root, ending in "=", are left aside.)
                Assert.Equal(new[] { "init", "Parent", "First", "First.Parent=Parent", "Second", "Second.Parent=Parent", "close" },
                    builder.Entries.FindAll(e => !e.EndsWith("=")).ToArray());
                Assert.Equal(new[] { "Parent", "First", "Second" }, after.ToArray());
            }
        }

        [Fact]
        public void ASkippedRootIsNotWalkedAndACancelStopsTheWalk()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject parent = project.CreateObject(type, "Parent");
                ICoreObject child = project.Store.CreateInstance(type, parent, new CreateParams { Name = "Child" });
                var builder = new RecordingBuilder();
                var director = new HmiObjectDirector(builder);
                director.AddRootObject(project.HmiObject(child));
                director.AddRootObject(project.HmiObject(parent));
                director.BeforeIteratingRootObject = o => o.Name != "Child";

                director.Transform();
                Assert.Equal(new[] { "init", "Parent", "close" }, builder.Entries.FindAll(e => !e.EndsWith("=")).ToArray());

                builder.Entries.Clear();
                director.BeforeIteratingRootObject = null;
                director.Transform((sender, e) => e.Cancel = true);

                // The first reference met cancels: the root in walk is written, the next one is not.
                Assert.True(director.Cancelled);
                Assert.Equal(new[] { "init", "Child", "close" }, builder.Entries.ToArray());
            }
        }

        private sealed class RecordingBuilder : IHmiObjectBuilder
        {
            public readonly List<string> Entries = new List<string>();

            public void Initialize(HmiObjectDirector director) { Entries.Add("init"); }

            public void ConvertObject(int rootDepth, int maxDepth, IHmiObject hmiObject) { Entries.Add(hmiObject.Name); }

            public void ConvertReference(int rootDepth, ObjectIteratorState state)
            {
                // The iterator hands unknown objects on by their handles only.
                Entries.Add(state.ReferencingHandle.ObjName + "." + state.ReferenceName + "=" + state.Handle.ObjName);
            }

            public void Close() { Entries.Add("close"); }
        }
    }
}
