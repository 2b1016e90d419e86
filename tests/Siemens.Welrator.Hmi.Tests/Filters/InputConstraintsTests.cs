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
            // '#' is forbidden and a text may have at most 8 characters.
            var constraints = new BasicUserInputConstraints(new[] { '#' }, 8);
            HmiMultiLanguageString message;

            Assert.False(constraints.IsCharValid('#', false, out message));
            Assert.True(constraints.IsCharValid('a', false, out message));
            // The first argument is the text before the edit, the second the text after it.
            // "Motor_123" has 9 characters and is refused; "Motor_12" has 8 and passes, so the
            // limit is inclusive.
            Assert.False(constraints.IsStringValid("Motor_1", "Motor_123", out message));
            Assert.NotNull(message);
            Assert.True(constraints.IsStringValid("Motor_1", "Motor_12", out message));
        }

        [Fact]
        public void ANumberOutOfRangeIsRejectedOnlyWhenTheValueIsFinished()
        {
            var constraints = new BasicUserInputConstraints(typeof(int), 10, 100);
            HmiMultiLanguageString message;

            // The range is 10 to 100, so 150 is refused when the value is finished.
            Assert.False(constraints.IsStringValid("15", "150", out message, ValidationLevel.SecondLevel));
            Assert.NotNull(message);
            // At the first level "1" passes, since typing may still reach the range. The finished
            // value is refused.
            Assert.True(constraints.IsStringValid("", "1", out message, ValidationLevel.FirstLevel));
            Assert.False(constraints.IsStringValid("", "1", out message, ValidationLevel.SecondLevel));
            Assert.True(constraints.IsStringValid("15", "50", out message, ValidationLevel.SecondLevel));
            // A letter is refused for an int.
            Assert.False(constraints.IsCharValid('x', false, out message));
        }

        [Fact]
        public void ANegativeDecimalCanBeStartedWithItsSign()
        {
            var constraints = new BasicUserInputConstraints(typeof(decimal), -100m, 100m);
            HmiMultiLanguageString message;

            // A lone negative sign, in the current culture's form, lets the user start a negative
            // number.
            Assert.True(constraints.IsStringValid("", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign, out message, ValidationLevel.FirstLevel));
        }
    }
}
