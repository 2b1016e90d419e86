/*
 * Each test opens its own ProjectContext in a using block, so the objects it registers and creates
 * exist only for that test. A handle is got from the context for a created object. It is written
 * into an attribute set of another object under a key and read back through the persistence base.
 * The tests then check it against the original object. They also cover equality and the id
 * comparer, and what a handle reports once its object is deleted.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Handles
{
    // Handles of HMI objects the program made: persisted in an attribute set of another object and
    // loaded back, compared, and what is left of them once their object is deleted.
    public class HmiObjectHandleTests
    {
        [Fact]
        public void AHandlePersistedInAnAttributeSetLoadsBackToTheSameObject()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject target = project.CreateObject(type, "Target");
                ICoreObject holder = project.CreateObject(type, "Holder");
                // The holder's expando attribute set is the place the handle is written under the
                // key "Reference".
                var attributes = (IGenericAttributeSet)holder.GetAttributeSet(typeof(ICoreExpandoAttributes), true);

                HmiObjectHandlePersistenceBase.StoreHandle(project.Context.GetHandle(target), attributes, "Reference");
                HmiObjectHandle loaded = HmiObjectHandlePersistenceBase.LoadHandle(project.Context, null, attributes, "Reference");

                // The loaded handle is a new value read from the attributes, so it is compared by
                // equality, not identity.
                Assert.Equal(project.Context.GetHandle(target), loaded);
                // Resolving the loaded handle yields the very HMI object the project hands out for
                // the target.
                Assert.Same(project.HmiObject(target), loaded.GetHmiObject());

                // An empty handle clears the reference.
                HmiObjectHandlePersistenceBase.StoreHandle(HmiObjectHandle.Empty, attributes, "Reference");
                // Storing an empty handle leaves nothing to load, so the key reads back as an
                // empty handle.
                Assert.True(HmiObjectHandlePersistenceBase.LoadHandle(project.Context, null, attributes, "Reference").IsEmpty);
            }
        }

        [Fact]
        public void HandlesOfOneObjectAreEqualAndOfTwoObjectsNot()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject first = project.CreateObject(type, "First");
                ICoreObject second = project.CreateObject(type, "Second");
                HmiObjectHandle handle = project.Context.GetHandle(first);
                // Two separate calls for one object, so the equality below cannot rest on the same
                // instance.
                HmiObjectHandle again = project.Context.GetHandle(first);
                HmiObjectHandle other = project.Context.GetHandle(second);

                Assert.True(handle == again);
                // Equal handles must hash equally to serve as dictionary keys.
                Assert.Equal(handle.GetHashCode(), again.GetHashCode());
                Assert.False(handle == other);

                // The id comparer takes an HMI object and a handle alike, and orders two objects one way.
                var comparer = new IdComparer();
                // Mixed arguments: an HMI object and a handle of the same object compare as 0.
                Assert.Equal(0, comparer.Compare(project.HmiObject(first), again));
                int order = comparer.Compare(handle, other);
                Assert.NotEqual(0, order);
                // Antisymmetry: swapping first and second negates the order found for their
                // handles.
                Assert.Equal(-order, comparer.Compare(project.HmiObject(second), project.HmiObject(first)));
                // A second argument that is neither a handle nor an HMI object throws, and the
                // message starts "Second argument".
                Assert.StartsWith("Second argument", Assert.Throws<System.ArgumentException>(() => comparer.Compare(handle, "First")).Message);
            }
        }

        [Fact]
        public void TheHandleOfADeletedObjectIsDeletedAndNoLongerValid()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject target = project.CreateObject(type, "Target");
                HmiObjectHandle handle = project.Context.GetHandle(target);
                Assert.True(handle.ValidateBasicConditions(project.Context, null));

                target.Delete();

                // The handle value outlives its object and reports it as deleted instead of
                // failing.
                Assert.True(handle.IsDeleted);
                Assert.False(handle.ValidateBasicConditions(project.Context, null));
            }
        }
    }
}
