/*
 * Tests the number type converters for the two input types, UI language and IEC standard. It
 * covers rounding to a given number of decimals, output that keeps the dot under a comma culture,
 * and the messages for malformed or out-of-range input.
 */
using System;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    public class NumberTypeConverterTests
    {
        [Fact]
        public void ConvertersReadUiAndIecInputAndRound()
        {
            var german = CultureInfo.GetCultureInfo("de-DE");

            // Under de-DE the test expects UI language input "1.5" to read as 1.5 and IEC input
            // "3,25" to read as 3.25.
            Assert.Equal(1.5, new DoubleTypeConverter(InputType.UILanguage).ConvertFrom(null, german, "1.5"));
            Assert.Equal(3.25, new DoubleTypeConverter(InputType.IECStandard).ConvertFrom(null, german, "3,25"));
            // With two decimals, 2.675 becomes 2.68, so the trailing half is rounded up on the
            // decimal value.
            Assert.Equal(2.68m, new DecimalTypeConverter(InputType.IECStandard, 2).ConvertFrom(null, CultureInfo.InvariantCulture, "2.675"));
        }

        [Fact]
        public void AFloatConverterThatRoundsGivesAFloat()
        {
            var result = new FloatTypeConverter(InputType.IECStandard, 2).ConvertFrom(null, CultureInfo.InvariantCulture, "2.5");

            // The rounded result is still a float, not a double or decimal.
            Assert.Equal(2.5f, Assert.IsType<float>(result));
        }

        [Fact]
        public void IecOutputKeepsTheDotUnderACommaCulture()
        {
            var thread = System.Threading.Thread.CurrentThread;
            var previous = thread.CurrentCulture;
            // ConvertTo gets a null culture here, so the thread culture is switched to a comma
            // culture. The finally block restores it for later tests on the same thread.
            thread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                Assert.Equal("1.5", new DoubleTypeConverter(InputType.IECStandard).ConvertTo(null, null, "1.5", typeof(string)));
            }
            finally
            {
                thread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void MalformedInputIsReportedWithItsText()
        {
            var converter = new DoubleTypeConverter(InputType.IECStandard);

            // A second dot makes the text no number, and the message ends with the input text.
            var error = Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "1.2.3"));

            Assert.Equal("The input is not a valid number: 1.2.3", error.Message);
        }

        [Fact]
        public void AValueOutOfRangeIsRejected()
        {
            var converter = new DoubleTypeConverter(InputType.IECStandard);

            // 1e400 lies beyond the double range, and the message is expected to begin with the
            // allowed range.
            var error = Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "1e400"));

            Assert.StartsWith("The value is outside the allowed range [", error.Message);
        }
    }
}
