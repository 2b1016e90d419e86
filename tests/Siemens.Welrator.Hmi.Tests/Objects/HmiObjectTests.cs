/*
 * Tests that a host object of a test type comes back as an HMI object. Its handle, property
 * access, validation, rename, comment, delete, move and linked objects all work on the host object
 * and raise the HMI object's events. Each test creates host objects in a fresh ProjectContext and
 * fetches the wrapper through project.HmiObject. Some tests hook into the store directly: a global
 * delete hook, a folder relation, or a name length constraint on the core attribute set. These let
 * the tests observe the wrapper's side effects on the host.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Objects
{
    // Host objects of a type whose business logic is the HMI object factory come back as HMI
    // objects, made by the manager of their HMI type (the unknown type's for a host type the HMI names
    // no type for), with a handle; their properties, name, comment, deletion, move and links go to the host object.
    public class HmiObjectTests
    {
        [Fact]
        public void HostObjectsComeBackAsHmiObjectsOfTheirManager()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject first = project.CreateObject(type, "First");
                ICoreObject second = project.CreateObject(type, "Second");

                IHmiObjects manager = project.Factory.GetManager(type);
                // A type registered only by the test gets the unknown manager. This is checked
                // before any wrapper is fetched.
                Assert.IsType<HmiUnknownManager>(manager);
                // Both objects are checked the same way. Each wrapper holds its own host object
                // but reports the one shared manager.
                foreach (ICoreObject coreObject in new[] { first, second })
                {
                    IHmiObject hmiObject = project.HmiObject(coreObject);
                    Assert.IsType<HmiUnknown>(hmiObject);
                    Assert.Same(coreObject, hmiObject.CoreObject);
                    Assert.Same(manager, hmiObject.Manager);
                    // The handle is taken from the context for the host object. Assert.Same shows
                    // that it yields the very wrapper project.HmiObject returned, not a second
                    // instance.
                    HmiObjectHandle handle = project.Context.GetHandle(coreObject);
                    Assert.Same(hmiObject, handle.GetHmiObject());
                }
                // Name is read from the host object, so it matches the name given at creation.
                Assert.Equal("Second", project.HmiObject(second).Name);
            }
        }

        [Fact]
        public void APropertyIsSetReadBackAndValidated()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject coreObject = project.CreateObject(type, "First");
                project.CreateObject(type, "Second");
                IHmiObject hmiObject = project.HmiObject(coreObject);

                // SetProperty works by property name through IPropertyAccess. Successfull is the
                // enum member this API defines for success.
                Assert.Equal(PropertyResults.Successfull, ((IPropertyAccess)hmiObject).SetProperty("Name", "Renamed"));
                PropertyResults result;
                Assert.Equal("Renamed", ((IPropertyAccess)hmiObject).GetProperty("Name", out result));
                Assert.Equal(PropertyResults.Successfull, result);
                // The new name shows up on the host object's core attribute set, proving the write
                // went through to the host.
                Assert.Equal("Renamed", coreObject.GetAttributeSet<ICoreAttributes>().Name);

                // The stored value is valid; the name of another object of the type is not.
                Assert.True(((IPropertyValid)hmiObject).IsValid("Name"));
                // With a candidate value, IsValid checks that value instead of the stored one.
                // "Second" belongs to the other object created above, so it is refused as a
                // duplicate.
                Assert.False(((IPropertyValid)hmiObject).IsValid("Name", "Second"));
            }
        }

        [Fact]
        public void ARenameChangesTheHostNameAndRaisesRenamed()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                IHmiObject hmiObject = project.HmiObject(coreObject);
                // oldName stays null unless the event fires. Ending with "First" shows that the
                // rename raised it and carried the previous name.
                string oldName = null;
                ((IHmiObjectEvents)hmiObject).ObjectRenamedEvent += (sender, e) => oldName = e.OldName;

                // Assigning Name renames the host object; there is no separate rename call.
                hmiObject.Name = "Renamed";

                Assert.Equal("Renamed", coreObject.GetAttributeSet<ICoreAttributes>().Name);
                Assert.Equal("First", oldName);
            }
        }

        [Fact]
        public void ACommentIsKeptInTheHostObjectsCommentTextAndRaisesChanged()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                IHmiObject hmiObject = project.HmiObject(coreObject);
                // A fresh object has no comment. IsNullOrEmpty accepts either null or an empty
                // string here.
                Assert.True(string.IsNullOrEmpty(hmiObject.Comment));
                string changed = null;
                ((IHmiObjectEvents)hmiObject).ObjectChangedEvent += (sender, e) => changed = e.PropertyName;

                hmiObject.Comment = "A note";

                Assert.Equal("A note", hmiObject.Comment);
                Assert.Equal("Comment", changed);
                // The host comment is multilingual text indexed by culture, and the value is
                // stored under the culture manager's editing culture.
                Assert.Equal("A note", coreObject.GetAttributeSet<ICoreAttributes>().Comment[project.Context.CultureManager.EditingCulture]);
            }
        }

        [Fact]
        public void ADeleteRaisesDeletedUnlessAHookRefusesIt()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                IHmiObject hmiObject = project.HmiObject(coreObject);
                int deleted = 0;
                ((IHmiObjectEvents)hmiObject).ObjectDeletedEvent += (sender, e) => deleted++;

                // While the hook sits in the store's global hooks, its false answer makes Delete
                // throw. The exact exception type is not checked. The host object stays undeleted
                // and the deleted event does not fire.
                var refusing = new RefusingHook();
                project.Store.GlobalHooks.Add(refusing);
                Assert.ThrowsAny<Exception>(() => hmiObject.Delete());
                Assert.False(coreObject.IsDeleted);
                Assert.Equal(0, deleted);

                // Once the hook is removed, the same wrapper deletes normally. Both the host
                // object and the wrapper's IHmiObjectState report deletion, and the event fires
                // exactly once.
                project.Store.GlobalHooks.Remove(refusing);
                hmiObject.Delete();
                Assert.True(coreObject.IsDeleted);
                Assert.True(((IHmiObjectState)hmiObject).IsDeleted);
                Assert.Equal(1, deleted);
            }
        }

        [Fact]
        public void AMoveTakesTheObjectFromItsOldParentsChildrenIntoTheNewParents()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IObjectTypeInfo folderType = project.RegisterType("Test.WidgetFolder");
                project.Store.MetaSystem.RegisterRelation(folderType, "Widgets", project.Store.MetaSystem.GetObjectType(HmiBase.FullName), Cardinality.Many, RelationRole.OwnerChildren);
                ICoreObject oldParent = project.CreateObject(folderType, "Old");
                ICoreObject newParent = project.CreateObject(folderType, "New");
                ICoreObject child = project.Store.CreateInstance(type, oldParent, new CreateParams { Name = "Child" });
                // The host Children collections of both parents are taken before the move so their
                // change events can be watched.
                ICoreObjectCollection oldChildren = oldParent.GetLinkedObjects("Children"), newChildren = newParent.GetLinkedObjects("Children");
                CollectionEventReason? fromOld = null, toNew = null;
                // Each handler keeps the reason of the first hint of the last event it received.
                oldChildren.CollectionChangedEvent += (sender, e) => fromOld = e.Hints[0].Reason;
                newChildren.CollectionChangedEvent += (sender, e) => toNew = e.Hints[0].Reason;
                // The manager's lists are queries over the store: a parent's list gains or loses the object, the list of all keeps it.
                var manager = (HmiObjectManager)project.Factory.GetManager(type);
                // Three manager lists are opened before the move: below the old parent, below the
                // new parent, and all objects of the type. They are disposed before the host
                // collections are checked.
                using (var oldList = (SimpleCoreCollectionWrapper)manager.GetHmiObjectCollection(HmiObjectConstants.GetHandleFromCoreObject(oldParent)))
                using (var newList = (SimpleCoreCollectionWrapper)manager.GetHmiObjectCollection(HmiObjectConstants.GetHandleFromCoreObject(newParent)))
                using (var all = (SimpleCoreCollectionWrapper)manager.GetHmiObjectCollection())
                {
                    var events = new System.Collections.Generic.List<string>();
                    oldList.ObjectAddedEvent += (sender, e) => events.Add("old added");
                    oldList.ObjectRemovedEvent += (sender, e) => events.Add("old removed");
                    newList.ObjectAddedEvent += (sender, e) => events.Add("new added");
                    newList.ObjectRemovedEvent += (sender, e) => events.Add("new removed");
                    all.ObjectAddedEvent += (sender, e) => events.Add("all added");
                    all.ObjectRemovedEvent += (sender, e) => events.Add("all removed");

                    // Move takes the handle of the new parent, fetched from the context.
                    project.HmiObject(child).Move(project.Context.GetHandle(newParent));

                    Assert.Single(newList);
                    // The removal from the old list comes before the addition to the new one. The
                    // list of all raises nothing, since the object never leaves it.
                    Assert.Equal(new[] { "old removed", "new added" }, events);
                }

                Assert.False(oldChildren.Contains(child));
                Assert.True(newChildren.Contains(child));
                Assert.Equal(CollectionEventReason.ObjectRemoved, fromOld);
                Assert.Equal(CollectionEventReason.ObjectAdded, toNew);
            }
        }

        [Fact]
        public void LinksReadUnderTheRelationsNameAndFullName()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Plant.Valve");
                // A referencing relation from the valve type to itself is registered under the
                // short name "Feeds".
                project.Store.MetaSystem.RegisterRelation(type, "Feeds", type, Cardinality.Many, RelationRole.Referencing);
                ICoreObject valve = project.CreateObject(type, "Inlet");
                // The collection is fetched under the full name. Links added under either name
                // land in it, which the count of 2 proves.
                ICoreObjectCollection feeds = valve.GetLinkedObjects("Plant.Valve.Feeds");
                int added = 0;
                feeds.CollectionChangedEvent += (sender, e) => added++;
                valve.AddLink("Feeds", project.CreateObject(type, "First"));
                valve.AddLink("Plant.Valve.Feeds", project.CreateObject(type, "Second"));
                Assert.Equal(2, added);

                // The HMI reads a relation under its full name, as its linked collections do.
                foreach (string relation in new[] { "Feeds", "Plant.Valve.Feeds" })
                {
                    var names = new System.Collections.Generic.List<string>();
                    // TryGetLinkedObjects returns an enumerator. Both forms of the relation name
                    // yield the linked valves in the order they were added.
                    for (var linked = ((HmiObject)project.HmiObject(valve)).TryGetLinkedObjects(relation); linked.MoveNext();) { names.Add(linked.Current.Name); }
                    Assert.Equal(new[] { "First", "Second" }, names);
                }
            }
        }

        [Fact]
        public void ANameLongerThanTheHostDeclaresCannotBeWrittenNorTyped()
        {
            using (var project = new ProjectContext())
            {
                ((AttributeSetInfo)project.Store.MetaSystem.GetAttributeSet(typeof(ICoreAttributes).FullName)).AddConstraint("Name", "Length", ConstraintType.MaxLength, "8");
                var widget = (IPropertyValid)project.HmiObject(project.CreateObject(project.RegisterType("Test.Widget"), "First"));
                HmiMultiLanguageString reason;

                // A refused write also returns a non-null reason.
                Assert.False(widget.CanWrite("Name", "Motor_123", true, out reason, ValidationScenario.ObjectInternalValue));
                Assert.NotNull(reason);
                Assert.True(widget.CanWrite("Name", "Motor_12", true, out reason, ValidationScenario.ObjectInternalValue));
                // The user input constraints for Name apply the same length limit to typed text.
                var constraints = (BasicUserInputConstraints)widget.GetUserInputConstraints("Name");
                Assert.False(constraints.IsStringValid("", "Motor_123", out reason));
                // In a single-line editor the character restriction service refuses a line break.
                constraints.IsMultiLine = false;
                // "Mo\ntor" is 6 characters, so the length limit is not what refuses it.
                Assert.False(constraints.IsStringValid("", "Mo\ntor", out reason));
                Assert.NotNull(reason);
            }
        }

        /// <summary>A host hook that refuses every delete.</summary>
        private class RefusingHook : ICanDeleteHook
        {
            public bool OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext) { return false; }
        }
    }
}
