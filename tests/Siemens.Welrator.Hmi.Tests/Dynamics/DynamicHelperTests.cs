using System;
using System.Linq;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Dynamics
{
    // A dynamic definition's text is stored as a string array in parts of 128 characters and
    // read back whole; a dynamic property name gives its property.
    public class DynamicHelperTests
    {
        [Fact]
        public void ALongTextIsStoredInPartsAndReadBackWhole()
        {
            string text = new string('a', 200) + new string('b', 100);

            var parts = DynamicHelper.StringToStringArray(text);

            Assert.Equal(new[] { 128, 128, 44 }, parts.Select(p => p.Length));
            Assert.Equal(text, DynamicHelper.StringArrayToString(parts));
            Assert.Empty(DynamicHelper.StringToStringArray(null));
        }

        [Fact]
        public void ADynamicPropertyNameGivesItsProperty()
        {
            Assert.Equal("Width", DynamicHelper.GetDynamicPropertyName("Dyn.General.Width"));
            Assert.Equal("Width", DynamicHelper.GetDynamicPropertyName("Width"));
            Assert.Throws<ArgumentNullException>(() => DynamicHelper.GetDynamicPropertyName(null));
        }
    }
}
