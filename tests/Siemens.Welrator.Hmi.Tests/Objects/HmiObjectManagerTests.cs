/*
 * Tests of the manager that the project's factory returns for a host type: lookup by name, listing
 * the objects below a parent in either name order, the type's default name, the default parent of
 * an object placed on a device, and name validation. Each test opens a ProjectContext in a using
 * block, registers a test type, creates host objects in the store, and only then asks the factory
 * for the manager. The results are checked against the host objects the test created.
 */
using System.Linq;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Databinding.Validation;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Objects
{
    // The manager of an HMI type finds its objects by name, lists those below a parent in order, and checks
    // the names given to them.
    public class HmiObjectManagerTests
    {
        [Fact]
        public void TheManagerFindsAnObjectByName()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                project.CreateObject(type, "First");
                ICoreObject second = project.CreateObject(type, "Second");
                IHmiObjects manager = project.Factory.GetManager(type);

                // The lookup uses "second" in lower case and still returns the object created as
                // "Second", so the name match ignores case. A name that no object has gives null
                // rather than an exception.
                Assert.Same(second, manager.GetHmiObject("second").CoreObject);
                Assert.Null(manager.GetHmiObject("Third"));
            }
        }

        [Fact]
        public void TheManagerListsTheObjectsBelowAParentSortedByName()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                // A folder holds HMI objects through an owner-children relation, as the host's meta model declares it.
                IObjectTypeInfo folderType = project.RegisterType("Test.WidgetFolder");
                // The relation is registered before any folder exists. It gives the folder type
                // owned children of the type named by HmiBase.FullName, so the widgets created
                // below the folder count as its children.
                project.Store.MetaSystem.RegisterRelation(folderType, "Widgets", project.Store.MetaSystem.GetObjectType(HmiBase.FullName), Cardinality.Many, RelationRole.OwnerChildren);
                ICoreObject folder = project.CreateObject(folderType, "Folder");
                // The names are created out of order, so the A, B, C and C, B, A results below
                // cannot come from creation order.
                foreach (string name in new[] { "B", "C", "A" })
                {
                    project.Store.CreateInstance(type, folder, new CreateParams { Name = name });
                }
                var manager = (HmiObjectManager)project.Factory.GetManager(type);
                // The folder's handle is the parent key for both listings below.
                HmiObjectHandle handle = HmiObjectConstants.GetHandleFromCoreObject(folder);

                var ascending = new System.Collections.Generic.List<string>();
                // With a null first argument and the parent handle, the enumerator yields the
                // names in ascending order.
                for (var enumerator = manager.GetHmiObjectEnumerator(null, handle); enumerator.MoveNext();) { ascending.Add(enumerator.Current.Name); }
                Assert.Equal(new[] { "A", "B", "C" }, ascending);
                // The "Name DESC" sort string on the selector reverses that order. The collection
                // is disposable, so it is held in a using block.
                using (IHmiObjectCollection collection = manager.GetHmiObjectCollection(new MemberSelector(new ParentFilter(handle), "Name DESC")))
                {
                    Assert.Equal(new[] { "C", "B", "A" }, collection.Cast<IHmiObject>().Select(o => o.Name));
                }
            }
        }

        [Fact]
        public void TheManagerGivesTheDefaultNameOfItsType()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject hmiObject = project.HmiObject(project.CreateObject(type, "First"));
                var manager = (HmiObjectManager)project.Factory.GetManager(type);

                // The default name comes from the manager of the type, not from the object's own
                // name "First". The test type has no HMI type of its own, which is the case this
                // text is expected for.
                Assert.Equal("Unknown object", manager.GetDefaultName(hmiObject));
            }
        }

        [Fact]
        public void TheDefaultParentOfAnObjectOnADeviceIsTheFolderOfItsType()
        {
            using (var project = new ProjectContext())
            {
                // The host's devices and folders are HMI objects; the device's target is its HMI application.
                CoreContext store = project.Store;
                ((ObjectTypeInfo)store.MetaSystem.GetObjectType(HmiHostTypes.DeviceTypeName)).AddBusinessLogic(HmiObjectConstants.hmiObjectFactoryId);
                project.RegisterType(FolderData.FullName);
                ICoreObject device = store.CreateInstance(store.MetaSystem.GetObjectType(HmiHostTypes.DeviceTypeName), store.EnvironmentRootObject, null);
                ICoreObject application = store.CreateInstance(store.MetaSystem.GetObjectType(HmiHostTypes.ApplicationTypeName), store.EnvironmentRootObject, null);
                // The application links to the device, and the device's Target points back to the
                // application. Both are set before the widget is created.
                application.AddLink("HmiDevice", device);
                device.GetAttributeSet<ICoreAttributes>().Target = application;
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject widget = project.HmiObject(store.CreateInstance(type, device, new CreateParams { Name = "First" }));

                // The widget sits directly under the device, yet its default parent is a
                // FolderData object whose own parent is that device.
                IHmiObject folder = project.Factory.GetManager(type).GetDefaultParent(widget);

                Assert.Equal(FolderData.FullName, folder.CoreObject.GetObjectType().FullName);
                Assert.Same(device, folder.CoreObject.GetParent());
            }
        }

        [Fact]
        public void AnEmptyNameAndANameAlreadyTakenAreRefused()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject first = project.CreateObject(type, "First");
                project.CreateObject(type, "Second");
                var manager = (HmiObjectManager)project.Factory.GetManager(type);
                string hmiType = manager.HmiType.FullName;
                MultilingualText reason;

                // All three checks validate "first" itself. An empty string gives ValueIsEmpty,
                // the name of the other object gives ValueIsNotUnique, and a name nobody holds
                // gives Success. The reason out value is reused and not inspected.
                Assert.Equal(ValidateState.ValueIsEmpty, manager.ValidateNameWithState(first, hmiType, null, "", true, out reason));
                Assert.Equal(ValidateState.ValueIsNotUnique, manager.ValidateNameWithState(first, hmiType, null, "Second", true, out reason));
                Assert.Equal(ValidateState.Success, manager.ValidateNameWithState(first, hmiType, null, "Tag_9", true, out reason));
            }
        }
    }
}
