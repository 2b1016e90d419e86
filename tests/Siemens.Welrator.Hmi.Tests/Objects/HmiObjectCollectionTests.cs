/*
 * Gets a manager's collection of host objects and checks that its count follows objects created
 * and deleted while it is open, raising an added or removed event for each. A second test only
 * subscribes and unsubscribes a hierarchy handler on a wrapper built over a null core collection.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Objects
{
    // The manager's collection over the host objects of its type counts them and tells when
    // one is added and when one is deleted.
    public class HmiObjectCollectionTests
    {
        [Fact]
        public void TheManagersCollectionCountsItsObjectsAndRaisesAddedAndRemoved()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                project.CreateObject(type, "First");
                IHmiObjects manager = project.Factory.GetManager(type);
                // The cast exposes the wrapper's events. The using block disposes the collection
                // before the project.
                using (var collection = (SimpleCoreCollectionWrapper)manager.GetHmiObjectCollection())
                {
                    int added = 0, removed = 0;
                    collection.ObjectAddedEvent += (sender, e) => added++;
                    collection.ObjectRemovedEvent += (sender, e) => removed++;
                    // Only "First" exists when the collection is taken.
                    Assert.Equal(1, collection.Count);

                    // An object created after the collection was opened still shows up in it,
                    // raising one added event.
                    ICoreObject second = project.CreateObject(type, "Second");
                    Assert.Equal(2, collection.Count);
                    Assert.Equal(1, added);

                    // Deleting through the HMI object removes it from the open collection and
                    // raises one removed event.
                    project.HmiObject(second).Delete();
                    Assert.Equal(1, collection.Count);
                    Assert.Equal(1, removed);
                }
            }
        }

        [Fact]
        public void AHandlerSubscribesToTheHierarchyChangedEvent()
        {
            // No core collection lies behind this wrapper, so the test only shows that adding and
            // removing the handler does not throw.
            using (var collection = new SimpleCoreCollectionWrapper((ICoreObjectCollection)null, false))
            {
                HmiObjectEventHandler handler = (sender, e) => { };
                collection.HierarchyChangedEvent += handler;
                collection.HierarchyChangedEvent -= handler;
            }
        }
    }
}
