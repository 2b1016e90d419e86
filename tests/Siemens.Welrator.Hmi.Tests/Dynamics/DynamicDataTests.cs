/*
 * Exercises dynamic data of a host object. Its expando "Data" attribute holds a nested map, and a
 * distributor keyed on "Id" takes subscribers per path. A saved attribute change carrying the old
 * map makes the distributor call back only the subscribers whose path changed, passing the added,
 * removed and modified records. Further tests cover a comparer on a child list and the
 * distributor's subscription limits.
 */
using System;
using System.Collections;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;
using Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Dynamics
{
    // Dynamic data of a host object: when the host notifies a saved change of the data attribute,
    // the distributor compares the old core map with the stored one (records coupled by their ids) and hands
    // the records added, removed and modified below the watched path to its subscribers.
    public class DynamicDataTests
    {
        /// <summary>
        /// Builds one record of a row list; its "Id" entry is the key by which old and new records
        /// are coupled.
        /// </summary>
        private static Hashtable Record(int id, string name)
        {
            return new Hashtable { { "Id", id }, { "Name", name } };
        }

        [Fact]
        public void ASavedDataChangeReachesTheSubscriberAsRecordChanges()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Table");
                ICoreObject table = project.CreateObject(type, "Table");
                var data = (IGenericAttributeSet)table.GetAttributeSet(typeof(ICoreExpandoAttributes), true);
                var oldMap = new Hashtable { { "Rows", new ArrayList { Record(1, "A"), Record(2, "B") } } };
                // The value now stored: record 2 is gone, record 3 is new and record 1 has a new
                // Name, so the expected result is added {3}, removed {2} and modified {1}.
                data.SetAttribute("Data", new Hashtable { { "Rows", new ArrayList { Record(3, "C"), Record(1, "A2") } } });

                var distributor = new DynamicDataEventDistributor<int>(table, typeof(ICoreExpandoAttributes), "Id");
                ICoreMapComparisonResult<int> seen = null;
                distributor.Subscribe<int>("Data", "$/Rows", (sender, result) => seen = result);
                int otherCalls = 0;
                distributor.Subscribe<int>("Data", "$/Columns", (sender, result) => otherCalls++);

                // The host's notification after the save, with the attribute's old value.
                var changes = new ModelChanges();
                // The attribute set info is found on the type by full name and paired with the old
                // map, which is then compared against the value now stored.
                changes.Add(table.Id, type.AttributeSets.First(s => s.FullName == typeof(ICoreExpandoAttributes).FullName), "Data", oldMap);
                distributor.OnModelChanged(NotificationType.AfterSave, ModelChangeTypes.Attribute, changes);

                Assert.Equal(new[] { 3 }, seen.AddedRecordIds.Select(r => r.Id));
                Assert.Equal(new[] { 2 }, seen.RemovedRecordIds.Select(r => r.Id));
                Assert.Equal(new[] { 1 }, seen.ModifiedRecordIds.Select(r => r.Id));
                // Old values are keyed by a path that selects the record by its id; here that is
                // record 1's Name before it became "A2".
                Assert.Equal("A", seen.OldValues["$/Rows/[@Id=1]/Name"]);
                Assert.Equal(0, otherCalls);
            }
        }

        [Fact]
        public void ARecordWhoseChildListGainsAnItemIsReportedModified()
        {
            var comparer = new CoreMapComparer<int>("Id", new[] { "$/Rows" });
            var oldMap = new Hashtable { { "Rows", new ArrayList { new Hashtable { { "Id", 1 }, { "Tags", new ArrayList { "a" } } } } } };
            var newMap = new Hashtable { { "Rows", new ArrayList { new Hashtable { { "Id", 1 }, { "Tags", new ArrayList { "a", "b" } } } } } };

            ICoreMapComparisonResult<int> result = comparer.Compare(oldMap, newMap);

            // A child list's old value is recorded as its item count, here one, rather than as its
            // items. This change alone is enough to mark record 1 modified.
            Assert.Equal("#count:1", result.OldValues["$/Rows/[@Id=1]/Tags"]);
            Assert.Equal(new[] { 1 }, result.ModifiedRecordIds.Select(r => r.Id));
        }

        [Fact]
        public void OneDistributorServesOneRootAttribute()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject table = project.CreateObject(project.RegisterType("Test.Table"), "Table");
                var distributor = new DynamicDataEventDistributor<int>(table, typeof(ICoreExpandoAttributes), "Id");
                distributor.Subscribe<int>("Data", "$/Rows", (sender, result) => { });

                // The first subscription binds the distributor to the attribute "Data" and the key
                // type int. A different attribute or key type is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => distributor.Subscribe<int>("Other", "$/Rows", (sender, result) => { }));
                Assert.Throws<ArgumentException>(() => distributor.Subscribe<string>("Data", "$/Rows", (sender, result) => { }));
            }
        }
    }
}
