/*
 * Tests the browsing expressions and filters as they evaluate the attributes of one browsable. The
 * tag has Name Motor_2, Size 2, type HmiTag and base type Tag, and no other attributes. A filter's
 * boolean argument, when true, lets motor match Motor_2 regardless of case. A browsable lacking
 * the attribute matches no equality filter and sorts before one that has it.
 */
using Siemens.Automation.Basics.Browsing;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Browsing
{
    public class FilterExpressionTests
    {
        private static bool Matches(IBrowsingFilter filter, IBrowsable browsable) => filter.MatchesFilter(browsable);

        [Fact]
        public void FunctionsAndFiltersEvaluateAttributesOfABrowsable()
        {
            var baseType = new TestBrowsable("base", typeName: "Tag");
            IBrowsable tag = new TestBrowsable("Motor_2", 2, "HmiTag", baseType);
            IBrowsingExpression size = new BrowsingAttributeReference("Size");

            // The list holds value and result pairs: Size 2 matches the pair (2, two), so "two"
            // comes back; a size matching no pair would yield "other".
            IBrowsingExpression switchFunction = new BrowsingSwitchFunction(size, new BrowsingConstant("other"),
                new IBrowsingExpression[] { new BrowsingConstant(1), new BrowsingConstant("one"), new BrowsingConstant(2), new BrowsingConstant("two") });
            IBrowsingExpression rank = new BrowsingRankFunction(size, new BrowsingConstant(5), new BrowsingConstant(2));

            Assert.Equal("two", switchFunction.Evaluate(tag));
            Assert.Equal(1, rank.Evaluate(tag));
            // The tag's own type is HmiTag; IsTypeOf Tag is true only through its base type.
            Assert.Equal(true, ((IBrowsingExpression)new BrowsingIsTypeOfFunction("Tag")).Evaluate(tag));
            Assert.Equal(false, ((IBrowsingExpression)new BrowsingHasAttributeFunction("Comment")).Evaluate(tag));

            // Size 2 is inside 1 to 3, but Name contains Motor with case respected, so the
            // NotFilter and with it the AndFilter fail; the OrFilter then passes through the
            // case-insensitive equality of motor_2.
            var filter = new AndFilter(new RangeFilter("Size", 1, 3), new NotFilter(new ContainsFilter("Name", "Motor", false)));
            Assert.True(Matches(new ContainsFilter("Name", "motor", true), tag));
            Assert.False(Matches(filter, tag));
            Assert.True(Matches(new OrFilter(filter, new EqualsFilter("Name", "motor_2", true)), tag));
        }

        [Fact]
        public void AMissingAttributeMatchesNoFilterAndSortsFirst()
        {
            IBrowsable withoutSize = new TestBrowsable("b");
            IBrowsable withSize = new TestBrowsable("a", 7);
            var sorter = new BrowsingSorter(new[] { new SortOrder("Size", SortDirection.Ascending) });

            Assert.False(Matches(new EqualsFilter("Size", 7), withoutSize));
            // Ascending by Size, the element without Size compares below the one with Size 7.
            Assert.True(sorter.Compare(withoutSize, withSize) < 0);
        }
    }
}
