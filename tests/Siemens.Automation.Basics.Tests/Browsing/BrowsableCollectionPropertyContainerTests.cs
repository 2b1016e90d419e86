/*
 * Tests the property container that a browsable collection offers as a service: each property of
 * it is a common adapter over the same property of every element. The adapter reports the first
 * element's value together with whether all elements agree, a write sets the value on every
 * element, and a change made to one element directly is reflected in an adapter taken earlier. An
 * empty collection lists no properties, yet its indexer still returns an adapter, whose value is
 * null.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Browsing
{
    public class BrowsableCollectionPropertyContainerTests
    {
        [Fact]
        public void ThePropertyContainerOfACollectionReadsAndWritesAllElements()
        {
            var a = new TestBrowsable("a", 1);
            var b = new TestBrowsable("b", 2);
            var collection = new BrowsableCollection(new[] { a, b }, BrowsableCollectionBehavior.Dynamic);
            var container = (IPropertyContainer)collection.GetService(typeof(IPropertyContainer));

            var size = (CommonPropertyAdapter)container["Size"];
            // With sizes 1 and 2 the adapter shows the first element's 1 and reports that the
            // elements differ.
            Assert.Equal(1, size.PropertyValue);
            Assert.False(size.IsEqualForAllElements);

            // A single write reaches both elements, so afterwards b's own adapter reads 5 and the
            // elements agree.
            size.PropertyValue = 5;

            Assert.Equal(5, container["Size"].PropertyValue);
            Assert.Equal(5, ((IPropertyContainer)b)["Size"].PropertyValue);
            Assert.True(size.IsEqualForAllElements);
        }

        [Fact]
        public void TheCommonPropertyRecomputesWhetherAllElementsAgree()
        {
            var a = new TestBrowsable("a", 1);
            var b = new TestBrowsable("b", 2);
            var container = (IPropertyContainer)new BrowsableCollection(new[] { a, b }, BrowsableCollectionBehavior.Dynamic)
                .GetService(typeof(IPropertyContainer));
            var size = (CommonPropertyAdapter)container["Size"];
            Assert.Equal(1, size.PropertyValue);

            // b is changed through its own Set, not through the adapter; the adapter taken before
            // still sees 1 everywhere and now reports agreement.
            b.Set("Size", 1);

            Assert.Equal(1, size.PropertyValue);
            Assert.True(size.IsEqualForAllElements);

            // a now holds null while b holds 1, so a new adapter shows the first element's null
            // and reports disagreement.
            a.Set("Size", null);
            var mixed = (CommonPropertyAdapter)container["Size"];

            Assert.Null(mixed.PropertyValue);
            Assert.False(mixed.IsEqualForAllElements);
        }

        [Fact]
        public void AnEmptyCollectionOffersNoProperties()
        {
            var container = (IPropertyContainer)new BrowsableCollection().GetService(typeof(IPropertyContainer));

            Assert.Null(container.Properties);
            Assert.Null(container["Size"].PropertyValue);
        }
    }
}
