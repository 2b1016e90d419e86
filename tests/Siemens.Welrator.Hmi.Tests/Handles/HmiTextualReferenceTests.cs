using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Handles
{
    // A reference to an object that does not exist yet is a textual reference made by the object's
    // manager; once an object of that name is created, the persisted reference loads as that object.
    public class HmiTextualReferenceTests
    {
        [Fact]
        public void ATextualReferenceResolvesOnceTheNamedObjectExists()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject holder = project.CreateObject(type, "Holder");
                IHmiObjects manager = project.Factory.GetManager(type);
                IHmiObject reference = manager.CreateTextualReference(project.Context.GetHandle(holder), "Later", null);
                Assert.IsType<HmiTextualReference>(reference);
                var attributes = (IGenericAttributeSet)holder.GetAttributeSet(typeof(ICoreExpandoAttributes), true);
                HmiObjectHandlePersistenceBase.StoreHandle(reference.Handle, attributes, "Reference");
                Assert.True(HmiObjectHandlePersistenceBase.LoadHandle(project.Context, null, attributes, "Reference").CoreObject.IsTRef);

                ICoreObject later = project.CreateObject(type, "Later");

                HmiObjectHandle loaded = HmiObjectHandlePersistenceBase.LoadHandle(project.Context, null, attributes, "Reference");
                Assert.Same(project.HmiObject(later), loaded.GetHmiObject());
                Assert.True(reference.CoreObject.IsDeleted);
            }
        }
    }
}
