/*
 * Checks ExpandoBasedCollection, which stores an ordered object list under a named attribute of an
 * expando attribute set. A second collection over the same set and name reads the same objects.
 * Insertions go before or after an anchor. Deleting a listed object from the store removes it from
 * the list and raises one change event once a handler is attached.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Framework
{
    // An expando-based collection keeps its objects in an object's attribute set, as the command
    // builder keeps a screen item's instances: inserted beside an anchor, read back by another collection
    // over the same set, and an object deleted from the store leaves it while someone listens.
    public class ExpandoBasedCollectionTests
    {
        [Fact]
        public void ObjectsInsertedBesideAnAnchorStayInTheAttributeSetUntilDeleted()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Expando.Widget");
                var attributes = (IGenericAttributeSet)project.CreateObject(type, "Holder").GetAttributeSet(typeof(ICoreExpandoAttributes), true);
                ICoreObject a = project.CreateObject(type, "A"), b = project.CreateObject(type, "B"), c = project.CreateObject(type, "C"), d = project.CreateObject(type, "D");

                var collection = new ExpandoBasedCollection(attributes, "Instances");
                // A null anchor appends, giving a then c. Anchor c with false puts b before c, and
                // with true puts d after it, giving a, b, c, d.
                collection.ObjectInserted(null, true, a);
                collection.ObjectInserted(null, true, c);
                collection.ObjectInserted(c, false, b);
                collection.ObjectInserted(c, true, d);
                // Events are counted only from here on, so the count covers just the deletion of
                // b.
                int changes = 0;
                ((ICoreObjectCollection)collection).CollectionChangedEvent += (sender, e) => changes++;

                project.HmiObject(b).Delete();

                Assert.Equal(1, changes);
                Assert.Equal(new[] { a, c, d }, new ExpandoBasedCollection(attributes, "Instances").ToArray());
                // A different attribute name is a separate, empty list.
                Assert.Empty(new ExpandoBasedCollection(attributes, "Other"));
            }
        }

        [Fact]
        public void AnObjectAddedWhileSomeoneListensLeavesTheCollectionWhenDeleted()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Expando.Widget");
                var attributes = (IGenericAttributeSet)project.CreateObject(type, "Holder").GetAttributeSet(typeof(ICoreExpandoAttributes), true);
                ICoreObject a = project.CreateObject(type, "A"), b = project.CreateObject(type, "B");

                var collection = (ICoreObjectCollection)new ExpandoBasedCollection(attributes, "Instances");
                collection.Add(a);
                // b is added only after a handler exists; the test checks that an object added
                // this way is still dropped when it is deleted.
                collection.CollectionChangedEvent += (sender, e) => { };
                collection.Add(b);

                project.HmiObject(b).Delete();

                Assert.Equal(new[] { a }, new ExpandoBasedCollection(attributes, "Instances").ToArray());
            }
        }
    }
}
