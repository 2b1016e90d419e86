/*
 * Exercises the formatted text model: styling and XML round trips of FormattedString, and a
 * wildcard ReplaceAll that must terminate. It also checks that an empty list followed by a
 * paragraph reads back correctly in FeedbackText, and that ProjectText rejects a field reference
 * that has no field infos.
 */
using Siemens.Automation.Basics.FormattedText.Model;
using Xunit;

namespace Siemens.Automation.Basics.Tests.FormattedText
{
    // The formatted text model.
    [Collection("FormattedText")]
    public class FormattedStringTests
    {
        [Fact]
        public void AppendApplyStyleAndXmlRoundTrip()
        {
            var text = new FormattedString("abc");
            text.ApplyStyle(1, 1, ElementStyles.Bold | ElementStyles.Italic);
            // The emoji is a surrogate pair but counts as one element, so "abc" plus the emoji and
            // "d" gives the Count of 5 asserted below.
            text.Append("\U0001F600d");

            string xml = text.WriteXml();
            FormattedString read = new FormattedString().ReadXml(xml);

            Assert.Equal(5, text.Count);
            // The nesting shows bold outside italic, wrapped around only the character at index 1,
            // as ApplyStyle(1, 1, ...) asked.
            Assert.Contains("a<b><i>b</i></b>c", xml);
            Assert.Equal(ElementStyles.Bold | ElementStyles.Italic, read[1].Styles);
            // Writing the read-back copy must give identical XML, so reading loses nothing that
            // the writer emits.
            Assert.Equal(xml, read.WriteXml());
        }

        [Fact]
        public void ReplaceAllWithAWildcardThatMatchesEmptyTextEnds()
        {
            var text = new FormattedString("ab\ncd");

            // Runs on a worker task so that a replacement loop that never ends fails after ten
            // seconds instead of hanging the test run. With wildcards on, "*" also matches empty
            // text.
            var replacing = System.Threading.Tasks.Task.Run(() => text.ReplaceAll("*", string.Empty, true, System.StringComparison.Ordinal));

            Assert.True(replacing.Wait(10000));
            // The text on both sides of the line break is removed while the newline survives,
            // leaving "\n".
            Assert.Equal("\n", text.GetPlainText());
        }

        [Fact]
        public void AnEmptyListIsReadBackBeforeTheNextParagraph()
        {
            var text = new FeedbackText { new UnorderedList(), new FormattedString("after") };

            FeedbackText read = new FeedbackText().ReadXml(text.WriteXml());

            // The empty list must stay empty after reading rather than absorbing the paragraph
            // that follows it.
            Assert.Empty((UnorderedList)read[0]);
            Assert.Equal("after", ((FormattedString)read[1]).GetPlainText());
        }

        [Fact]
        public void ProjectTextRead_RejectsFieldWithoutFieldInfos()
        {
            string xml = "<ProjectText xmlns=\"http://www.siemens.com/Industry/2009/10/01/Automation/FormattedText\"><body><p>x<field ref=\"1\"/></p></body></ProjectText>";

            // The field element refers to field infos that this document does not carry, so
            // reading throws InconsistentFtmlException.
            Assert.Throws<Siemens.Automation.Basics.FormattedText.InconsistentFtmlException>(() => new ProjectText().ReadXml(xml));
        }
    }
}
