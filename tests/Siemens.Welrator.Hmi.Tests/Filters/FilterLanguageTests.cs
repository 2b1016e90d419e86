/*
 * Feeds user text to the filter and sorter interpreters and checks which texts are accepted and
 * which throw. A private helper wraps a filter text in a member selector and returns the names of
 * matching HMI objects, so filters are also tested against real project objects.
 */
using System;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Filters
{
    // The filter and sorter language; the error paths that a user's text takes.
    public class FilterLanguageTests
    {
        [Fact]
        public void AFilterWithASyntaxErrorIsRefused()
        {
            Assert.True(new FilterInterpreter().SetFilter("Name = 'Motor_1' AND NOT (Width > 3)"));
            // Each refused text shows one kind of error: a missing closing parenthesis, a token
            // with no operator, a doubled operator, and a string literal with no closing quote.
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("(Name = 'Motor_1' AND Width > 3"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("Name = 'Motor_1' Width"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("Name = = 'Motor_1'"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("Name = 'Motor_1"));
        }

        [Fact]
        public void ARefusedFilterIsRefusedAgainAndNullSwitchesTheFilterOff()
        {
            var interpreter = new FilterInterpreter();
            Assert.Throws<FilterInterpreterException>(() => interpreter.SetFilter("Name = = 'Motor_1'"));
            // The same refused text is refused a second time, so an earlier failure does not
            // change the outcome. A stray closing parenthesis is refused as well.
            Assert.Throws<FilterInterpreterException>(() => interpreter.SetFilter("Name = = 'Motor_1'"));
            Assert.Throws<FilterInterpreterException>(() => interpreter.SetFilter("Name = 'Motor_1')"));
            Assert.True(interpreter.SetFilter("Name = 'Motor_1'"));
            // Null switches the filter off and is accepted; afterwards a null object still does
            // not match.
            Assert.True(interpreter.SetFilter(null));
            Assert.False(interpreter.MatchesFilter(null));
        }

        [Fact]
        public void ASortConditionNeedsAPathAndADirection()
        {
            var sorter = new SorterInterpreter();
            sorter.SetSorter("Type.Name ASC, Name DESC");
            // A trailing comma leaves an empty condition, and "UP" is not a direction. Both throw
            // ArgumentException, not FilterInterpreterException.
            Assert.Throws<ArgumentException>(() => sorter.SetSorter("Name ASC,"));
            Assert.Throws<ArgumentException>(() => sorter.SetSorter("Name UP"));
        }

        [Fact]
        public void AFilterTextSelectsObjectsByLikeNotAndNull()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Filters.Valve");
                IHmiObject[] objects = new[] { "Motor_1", "Motor_2", "Pump_1" }.Select(n => project.HmiObject(project.CreateObject(type, n))).ToArray();
                // Only Motor_2 gets a comment, so "Comment IS NULL" must keep the other two
                // objects.
                objects[1].Comment = "spare";

                Assert.Equal(new[] { "Motor_1" }, Matching(objects, "Name LIKE 'Mot%' AND NOT (Name = 'Motor_2')"));
                Assert.Equal(new[] { "Motor_1", "Pump_1" }, Matching(objects, "Comment IS NULL"));
                // A minus sign before the digits makes the number negative (every creator id here is 0).
                Assert.Equal(new[] { "Motor_1", "Motor_2", "Pump_1" }, Matching(objects, "CreatorId > -1"));
            }
        }

        [Fact]
        public void AnUnknownMemberMatchesNoObject()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Filters.Tank");
                IHmiObject[] objects = new[] { "Motor_1", "Pump_1" }.Select(n => project.HmiObject(project.CreateObject(type, n))).ToArray();

                // A member the type lacks, here Widthx, does not throw; it simply matches no
                // object.
                Assert.Empty(Matching(objects, "Widthx = 'Motor_1'"));
            }
        }

        private static string[] Matching(IHmiObject[] objects, string filterText)
        {
#pragma warning disable 618 // StringFilter is how a member selector takes a filter text
            var selector = new MemberSelector(new StringFilter(filterText));
#pragma warning restore 618
            // MatchesFilter serves as the Where predicate, so the result keeps the input order.
            return objects.Where(selector.MatchesFilter).Select(o => o.Name).ToArray();
        }

        [Fact]
        public void AStringFilterKnowsTheNamesInItsText()
        {
            var filter = new StringFilter("Name = 'Motor_1' AND Width > 3");
            // Contains answers whether a member name appears in the filter text; Height does not
            // appear.
            Assert.True(filter.Contains("Name"));
            Assert.True(filter.Contains("Width"));
            Assert.False(filter.Contains("Height"));
        }
    }
}
