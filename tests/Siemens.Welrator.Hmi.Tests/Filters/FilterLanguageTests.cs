using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Filters
{
    // Job 38: the filter and sorter language; the error paths that a user's text takes.
    public class FilterLanguageTests
    {
        [Fact]
        public void AFilterWithASyntaxErrorIsRefused()
        {
            Assert.True(new FilterInterpreter().SetFilter("Name = 'Motor_1' AND NOT (Width > 3)"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("(Name = 'Motor_1' AND Width > 3"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("Name = 'Motor_1' Width"));
            Assert.Throws<FilterInterpreterException>(() => new FilterInterpreter().SetFilter("Name = = 'Motor_1'"));
        }

        [Fact]
        public void ASortConditionNeedsAPathAndADirection()
        {
            var sorter = new SorterInterpreter();
            sorter.SetSorter("Type.Name ASC, Name DESC");
            Assert.Throws<ArgumentException>(() => sorter.SetSorter("Name ASC,"));
            Assert.Throws<ArgumentException>(() => sorter.SetSorter("Name UP"));
        }

        [Fact]
        public void AStringFilterKnowsTheNamesInItsText()
        {
            var filter = new StringFilter("Name = 'Motor_1' AND Width > 3");
            Assert.True(filter.Contains("Name"));
            Assert.True(filter.Contains("Width"));
            Assert.False(filter.Contains("Height"));
        }
    }
}
