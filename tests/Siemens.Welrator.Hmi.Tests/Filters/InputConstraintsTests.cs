/*
 * Tests a basic user-input constraint object set up in two ways: with forbidden characters and a
 * length cap, or with a numeric type and limits. Single keystrokes go through IsCharValid and
 * whole texts through IsStringValid, which takes the old and the new text and reports a rejection
 * through an out message. A validation level separates text still being typed from a finished
 * value. The last test checks how the limits are written into the message in hex, binary and octal
 * output formats.
 */
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Filters
{
    // The input constraints that a property's editor checks each keystroke and the finished value against.
    public class InputConstraintsTests
    {
        [Fact]
        public void AForbiddenCharacterAndATooLongTextAreRejected()
        {
            // '#' is the only forbidden character, and a text may hold at most 8 characters.
            var constraints = new BasicUserInputConstraints(new[] { '#' }, 8);
            HmiMultiLanguageString message;

            Assert.False(constraints.IsCharValid('#', false, out message));
            Assert.True(constraints.IsCharValid('a', false, out message));
            // "Motor_123" has 9 characters, one past the cap, so it is rejected and a message is
            // set; "Motor_12" below has exactly 8 and passes, so the cap is inclusive.
            Assert.False(constraints.IsStringValid("Motor_1", "Motor_123", out message));
            Assert.NotNull(message);
            Assert.True(constraints.IsStringValid("Motor_1", "Motor_12", out message));
        }

        [Fact]
        public void ANumberOutOfRangeIsRejectedOnlyWhenTheValueIsFinished()
        {
            var constraints = new BasicUserInputConstraints(typeof(int), 10, 100);
            HmiMultiLanguageString message;

            // 150 lies above the upper limit of 100, so the finished value is rejected.
            Assert.False(constraints.IsStringValid("15", "150", out message, ValidationLevel.SecondLevel));
            Assert.NotNull(message);
            // While typing, "1" is accepted because more digits can still bring it into 10–100; as
            // a finished value it is below 10 and fails.
            Assert.True(constraints.IsStringValid("", "1", out message, ValidationLevel.FirstLevel));
            Assert.False(constraints.IsStringValid("", "1", out message, ValidationLevel.SecondLevel));
            Assert.True(constraints.IsStringValid("15", "50", out message, ValidationLevel.SecondLevel));
            // For an int type, a letter is rejected as a single keystroke.
            Assert.False(constraints.IsCharValid('x', false, out message));
        }

        [Fact]
        public void ANegativeDecimalCanBeStartedWithItsSign()
        {
            var constraints = new BasicUserInputConstraints(typeof(decimal), -100m, 100m);
            HmiMultiLanguageString message;

            // The sign is read from the current culture, so the test holds whatever the culture's
            // negative sign is. With a negative lower limit, the sign alone is an acceptable
            // start.
            Assert.True(constraints.IsStringValid("", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign, out message, ValidationLevel.FirstLevel));
        }

        [Fact]
        public void ANegativeLimitIsShownInBinaryWithTheSameDigitsAsInHex()
        {
            var constraints = new BasicUserInputConstraints(typeof(short), (short)-8, (short)7);
            HmiMultiLanguageString message;

            constraints.NumberOutputFormat = NumberOutputFormatType.HexInt;
            Assert.False(constraints.IsStringValid("", "9", out message, ValidationLevel.SecondLevel));
            // 9 exceeds the maximum of 7. The short limit −8 appears in hex as sixteen digits,
            // that is, as a 64-bit two's complement.
            Assert.Contains("FFFFFFFFFFFFFFF8 and 7", message.ToString());
            constraints.NumberOutputFormat = NumberOutputFormatType.Binary;
            Assert.False(constraints.IsStringValid("", "9", out message, ValidationLevel.SecondLevel));
            // Binary uses the same 64 bits: 61 ones followed by 000 give −8, and the upper limit 7
            // is 111.
            Assert.Contains(new string('1', 61) + "000 and 111", message.ToString());

            // A limit below the Int32 range takes the same form.
            constraints = new BasicUserInputConstraints(typeof(long), long.MinValue, 7L);
            constraints.NumberOutputFormat = NumberOutputFormatType.Octal;
            Assert.False(constraints.IsStringValid("", "9", out message, ValidationLevel.SecondLevel));
            // long.MinValue is 2^63, which in octal is a 1 followed by 21 zeros (1 + 21×3 = 64
            // bits).
            Assert.Contains("1" + new string('0', 21) + " and 7", message.ToString());
        }
    }
}
