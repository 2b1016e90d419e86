/*
 * Builds multilingual texts through MultilingualTextFactory and through the conventional
 * multilingual classes, and renders them in en-US and de-DE. The texts come from a format string,
 * from the MessageFieldInfoMissing resource of the FieldInfoHelper resource set, and from that
 * resource's URI. The last test checks that a URI missing a part is refused.
 */
using System;
using System.Globalization;
using Siemens.Automation.Basics.Multilingual;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Multilingual
{
    // Multilingual texts from a string, a resource and a URI, concatenated, in two languages.
    public class MultilingualTextFactoryTests
    {
        private static readonly CultureInfo English = new CultureInfo("en-US");
        private static readonly CultureInfo German = new CultureInfo("de-DE");

        [Fact]
        public void StringResourceUriAndConcat_InTwoLanguages()
        {
            // The {0} in the format is filled with "A".
            MultilingualText fromString = MultilingualTextFactory.CreateStringBased("Text {0}: ", "A");
            MultilingualText fromResource = MultilingualTextFactory.CreateResourceBased(
                "MessageFieldInfoMissing", "Siemens.Automation.Basics", "Siemens.Automation.Basics.FormattedText.FieldInfoHelper", "f");
            // Rebuilds the resource text from its URI, a round trip that must keep the id, the
            // assembly, the resource set and the argument.
            MultilingualText fromUri = MultilingualTextFactory.FromUri(fromResource.GetUri());
            // The concatenation renders each part in the requested language and joins them in
            // order.
            MultilingualText both = MultilingualTextFactory.Concat(fromString, fromUri);

            Assert.Equal("Text A: The field \"f\" has no field info.", both.ToString(English));
            Assert.Equal("Text A: Das Feld \"f\" hat keine Feldinfo.", both.ToString(German));
        }

        [Fact]
        public void ConventionalCompound_ReportsAnAppendedPartThatFailsToUpdate()
        {
            // The appended part names a resource id that does not exist, so updating it fails.
            var compound = new CompoundConventionalMultilingual(new PrimeConventionalMultilingual(null, false, new StringBased("a")),
                new PrimeConventionalMultilingual(null, false, new LazyResourceBased("NoSuchId", "Siemens.Automation.Basics", "Siemens.Automation.Basics.FormattedText.FieldInfoHelper", false)));
            string errorMessage;

            Assert.False(compound.TryUpdateBaseString(English, out errorMessage));
            // Together with the false result, the failing update also gives an error message.
            Assert.NotNull(errorMessage);
        }

        [Fact]
        public void FromUri_UriWithMissingPart_Throws()
        {
            // A URI without one of its parts throws FormatException.
            Assert.Throws<FormatException>(() => MultilingualTextFactory.FromUri("res/Siemens.Automation.Basics/MessageFieldInfoMissing"));
        }
    }
}
