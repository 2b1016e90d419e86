/*
 * Runs filters against objects created in a ProjectContext. It asks a type's manager for a
 * collection through a MemberSelector, which combines a filter and a sort string, and reads back
 * the names in collection order. One test compares each arithmetic filter's host query with its
 * in-memory MatchesFilter on the same objects. Other tests cover case-insensitive LIKE matching
 * and a RelationFilter constructor that rejects start handles resolving to nothing.
 */
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Filters
{
    /// <summary>An attribute set of the host type the filters are tried on.</summary>
    public interface ISizeAttributes
    {
        /// <summary>
        /// The integer attribute the arithmetic filters compare against.
        /// </summary>
        int Width { get; set; }
    }

    // Member selectors and their filters select a manager's objects through the host query; the
    // attribute filters match an object in memory as their host query does.
    public class MemberSelectorTests
    {
        [Fact]
        public void AMemberSelectorWithANameFilterAndASorterSelectsAndOrdersAManagersObjects()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Filters.Part");
                foreach (string name in new[] { "Motor_1", "Pump_1", "Motor_2", "Valve" })
                {
                    project.CreateObject(type, name);
                }
                IHmiObjects manager = project.Factory.GetManager(type);

                // "Motor%" keeps Motor_1 and Motor_2 and drops Pump_1 and Valve. Descending by
                // name puts Motor_2 first.
                Assert.Equal(new[] { "Motor_2", "Motor_1" }, Names(manager, new MemberSelector(new LikeFilter("Name", "Motor%"), "Name DESC")));
                // A sort path that names no attribute or relation sorts by the objects' own name.
                Assert.Equal(new[] { "Valve", "Pump_1", "Motor_2", "Motor_1" }, Names(manager, new MemberSelector("Widthx DESC")));
                // A state filter's host query reads the state of objects that never had it set as false.
                project.HmiObject(project.CreateObject(type, "Tank")).IsConstant = true;
                // Tank is the only object marked constant, so filtering for IsConstant false
                // leaves the other four, in ascending name order.
                Assert.Equal(new[] { "Motor_1", "Motor_2", "Pump_1", "Valve" }, Names(manager, new MemberSelector(new HmiObjectStateFilter(HmiObjectStates.IsConstant, false), "Name ASC")));
            }
        }

        [Fact]
        public void TheArithmeticFiltersMatchInMemoryAsTheirHostQueryDoes()
        {
            using (var project = new ProjectContext())
            {
                MetaSystem meta = project.Store.MetaSystem;
                meta.RegisterAttributeSet(typeof(ISizeAttributes));
                // The type derives from a separately registered base type and carries the
                // ISizeAttributes set by its full name. The attribute set must be registered
                // before the type can name it.
                var type = (ObjectTypeInfo)meta.RegisterObjectType("Test.Filters.SizedPart", project.RegisterType("Test.Filters.SizedBase"), typeof(ISizeAttributes).FullName);
                // The HMI object factory is attached to the type as business logic before any of
                // its objects are created.
                type.AddBusinessLogic(HmiObjectConstants.hmiObjectFactoryId);
                ICoreObject narrow = project.CreateObject(type, "Narrow");
                ICoreObject wide = project.CreateObject(type, "Wide");
                ((ISizeAttributes)narrow.GetAttributeSet(typeof(ISizeAttributes))).Width = 40;
                ((ISizeAttributes)wide.GetAttributeSet(typeof(ISizeAttributes))).Width = 80;
                IHmiObjects manager = project.Factory.GetManager(type);

                // Narrow has width 40 and Wide has 80. LT 50 matches only Narrow, GT 50 only Wide,
                // and EQ 80 only Wide, so each case expects exactly one name.
                var expected = new[] { new { Operation = ArithmeticOperation.LT, Value = 50, Match = "Narrow" },
                                       new { Operation = ArithmeticOperation.GT, Value = 50, Match = "Wide" },
                                       new { Operation = ArithmeticOperation.EQ, Value = 80, Match = "Wide" } };
                foreach (var e in expected)
                {
                    var intFilter = new ArithmeticIntFilter(e.Value, e.Operation, "Width", typeof(ISizeAttributes));
                    var attributeFilter = new AttributeFilter(e.Value, e.Operation, "Width", typeof(ISizeAttributes));
                    // Each case is checked four ways: both filter kinds through the manager's host
                    // query, then both in memory. The int filter is checked on the object's
                    // IBrowsable service, the attribute filter on the HMI object itself.
                    Assert.Equal(new[] { e.Match }, Names(manager, new MemberSelector(intFilter)));
                    Assert.Equal(new[] { e.Match }, Names(manager, new MemberSelector(attributeFilter)));
                    Assert.Equal(new[] { e.Match }, new[] { narrow, wide }.Where(o => ((IBrowsingFilter)intFilter).MatchesFilter((IBrowsable)((System.IServiceProvider)project.HmiObject(o)).GetService(typeof(IBrowsable)))).Select(o => project.HmiObject(o).Name));
                    Assert.Equal(new[] { e.Match }, new[] { narrow, wide }.Where(o => attributeFilter.MatchesFilter(project.HmiObject(o))).Select(o => project.HmiObject(o).Name));
                }
            }
        }

        [Fact]
        public void ALikePatternMatchesAfterAWildcardAgainstARepeatedCharacterOfAnotherCase()
        {
            using (var project = new ProjectContext())
            {
                IHmiObject motor = project.HmiObject(project.CreateObject(project.RegisterType("Test.Filters.Part"), "Motor"));
                // "Motor" has two o's. After the wildcard, the first 'o' is followed by 't', so
                // matching must retry at the later "or", and it must ignore that the pattern's
                // "OR" is upper case.
                Assert.True(new LikeFilter("Name", "%OR").MatchesFilter(motor));
                Assert.True(new ExtendedLikeFilter("Name", "%or", null).MatchesFilter((IBrowsable)((System.IServiceProvider)motor).GetService(typeof(IBrowsable))));
            }
        }

        [Fact]
        public void ARelationFilterWhoseStartObjectsResolveToNoCoreObjectRejectsThem()
        {
            // An empty handle resolves to no core object, so construction fails with
            // ArgumentException.
            Assert.Throws<System.ArgumentException>(() => new RelationFilter(new System.Collections.ArrayList { HmiObjectHandle.Empty }, "Items"));
        }

        /// <summary>
        /// The collection is disposed after reading. Names keep the collection's order, which lets
        /// callers assert the sort.
        /// </summary>
        private static string[] Names(IHmiObjects manager, MemberSelector selector)
        {
            using (IHmiObjectCollection collection = manager.GetHmiObjectCollection(selector))
            {
                return collection.Cast<IHmiObject>().Select(o => o.Name).ToArray();
            }
        }
    }
}
