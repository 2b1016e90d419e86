/*
 * Checks that a URI built by CreateNew from a resource name, type and assembly parses back to a
 * text. Its German form must have the argument filled in. A URI that lacks parts must fail both
 * TryParse and Parse.
 */
using System.Globalization;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Multilingual
{
    // MultiLanguageUri.
    public class MultiLanguageUriTests
    {
        [Fact]
        public void Parse_ReadsTheTextThatCreateNewNames()
        {
            string uri = MultiLanguageUri.CreateNew("MessageFieldInfoMissing", "Siemens.Automation.Basics.FormattedText.FieldInfoHelper", "Siemens.Automation.Basics");

            MultiLanguageString text = MultiLanguageUri.Parse(uri, new object[] { "f" });

            Assert.Equal("Das Feld \"f\" hat keine Feldinfo.", text.ToString(new CultureInfo("de-DE")));
        }

        [Fact]
        public void TryParseAndParse_RejectUriWithMissingPart()
        {
            MultiLanguageString text;

            // With only an assembly after "pe-mls:", TryParse returns false, while Parse throws an
            // AutomationException or a type derived from it, which ThrowsAny accepts.
            Assert.False(MultiLanguageUri.TryParse("pe-mls:Siemens.Automation.Basics", out text));
            Assert.ThrowsAny<AutomationException>(() => MultiLanguageUri.Parse("pe-mls:Siemens.Automation.Basics"));
        }
    }
}
