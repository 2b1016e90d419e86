/*
 * Checks the verification helpers. Precondition.IsNotNull passes a value, and for null it throws a
 * verification exception carrying the formatted message. Warranty.IsInRange accepts the upper
 * bound and rejects one above it, and NeverReach throws. The P/Q extension pair throws when the
 * condition after the action does not hold.
 */
using Siemens.Automation.Basics.ProgramVerification;
using Siemens.Automation.Basics.ProgramVerification.Exceptions;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class ProgramVerificationTests
    {
        [Fact]
        public void Precondition_passes_a_value_and_reports_a_null_with_its_message()
        {
            Precondition.IsNotNull(new object());

            // The message is a format string filled from the trailing arguments: "{0} is missing"
            // with "the project" gives "the project is missing".
            var e = Assert.ThrowsAny<VerificationException>(() => Precondition.IsNotNull(null, "{0} is missing", "the project"));

            Assert.Equal("the project is missing", e.Message);
            Assert.Contains("IsNullException", e.GetType().Name);
        }

        [Fact]
        public void Warranty_reports_a_value_out_of_range_and_a_branch_never_to_reach()
        {
            // The bounds are inclusive, so 10 in 1 to 10 passes, while 11 fails below.
            Warranty.IsInRange(10, 1, 10);

            var outOfRange = Assert.ThrowsAny<VerificationException>(() => Warranty.IsInRange(11, 1, 10));
            // The thrown exception type is generic, and its type argument is the checking class.
            Assert.Equal(typeof(Warranty), outOfRange.GetType().GetGenericArguments()[0]);
            Assert.ThrowsAny<VerificationException>(() => Warranty.NeverReach("unreachable"));
        }

        [Fact]
        public void Spq_check_fails_when_the_action_has_no_effect()
        {
            var list = new System.Collections.Generic.List<int>();
            (list.Count == 0).P(() => list.Add(1)).Q(list.Count == 1);

            // Q's bool argument is evaluated after P returns, so P must have run the action by
            // then. In the line above, the count goes from 0 to 1 and the check holds. Here the
            // empty action leaves the count at 1, so Q gets false and throws.
            Assert.ThrowsAny<VerificationException>(() => (list.Count == 1).P(() => { }).Q(list.Count == 2));
        }
    }
}
