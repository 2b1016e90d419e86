/*
 * Converts plain text with a newline to FTML and checks that the markup validates and holds a <br
 * />. It then extracts the clear text, where the newline comes back as Environment.NewLine.
 */
using Siemens.Automation.Basics.FormattedText;
using Xunit;

namespace Siemens.Automation.Basics.Tests.FormattedText
{
    // Plain text to FTML and back.
    [Collection("FormattedText")]
    public class ClearTextExtractorTests
    {
        [Fact]
        public void PlainToFtmlAndBack_KeepsTextAndLineBreak()
        {
            string ftml = ClearTextExtractor.PlainToFtml("first\nsecond", "ProjectText");

            FtmlBuilder.ParseAndValidate(ftml);
            Assert.Contains("<br />", ftml);
            Assert.Equal("first" + System.Environment.NewLine + "second", new ClearTextExtractor().GetClearText(ftml));
        }
    }
}
