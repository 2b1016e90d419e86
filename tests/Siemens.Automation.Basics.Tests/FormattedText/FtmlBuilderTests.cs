/*
 * Tests FtmlBuilder on the sample Ftml document and on plain text turned into FTML by
 * ClearTextExtractor.PlainToFtml. Each test parses, searches, edits or cuts out a fragment, then
 * checks the result by schema validation, by its clear text, or by the field references it holds.
 * Positions come from FindFirst and FindNext and are passed back into Replace, Remove, Insert and
 * GetFragment.
 */
using System.Xml.Schema;
using Siemens.Automation.Basics.FormattedText;
using Xunit;

namespace Siemens.Automation.Basics.Tests.FormattedText
{
    // FTML parse and validate, find, insert/remove/replace, fragments and field refs.
    // FTML parsing shares one name table and lazily built schema sets, made for one thread:
    // the formatted text tests run in one collection.
    [Collection("FormattedText")]
    public class FtmlBuilderTests
    {
        /// <summary>
        /// "world" occurs twice, once after the bold element and once after the field, so the two
        /// matches lie in different text nodes; the field ref "1" has a matching fieldinfo.
        /// </summary>
        private const string Ftml =
            "<ProjectText xmlns=\"" + FtmlNameTable.Namespace + "\"><body><p>Hello <b>bold</b> world <field ref=\"1\"/> end world</p></body>" +
            "<fieldinfos><fieldinfo name=\"1\"><reference/></fieldinfo></fieldinfos></ProjectText>";

        [Fact]
        public void ParseAndValidate_AcceptsProjectTextWithField()
        {
            var document = FtmlBuilder.ParseAndValidate(Ftml);

            Assert.Equal("ProjectText", document.DocumentElement.LocalName);
        }

        [Fact]
        public void ParseAndValidate_RejectsTagTheSchemaDoesNotKnow()
        {
            // The schema has no q element, so validation fails.
            Assert.Throws<XmlSchemaValidationException>(() => FtmlBuilder.ParseAndValidate(Ftml.Replace("<b>bold</b>", "<q>bold</q>")));
        }

        [Fact]
        public void ParseAndValidate_RejectsFieldWithoutFieldInfo()
        {
            // Ref "2" has no fieldinfo, and the exception message quotes that name.
            var error = Assert.Throws<InconsistentFtmlException>(() => FtmlBuilder.ParseAndValidate(Ftml.Replace("ref=\"1\"", "ref=\"2\"")));

            Assert.Contains("\"2\"", error.Message);
        }

        [Fact]
        public void FindFirstAndFindNext_FindBothOccurrences()
        {
            var builder = new FtmlBuilder(Ftml);

            FtmlSegment first = builder.FindFirst("world");
            // The next search starts at the end of the first match.
            FtmlSegment next = builder.FindNext("world", first.End);

            // Positions count within the text node: "world" is at 1 in " world " and at 5 in " end
            // world", and the two nodes have different XPaths.
            Assert.Equal(1, first.Start.Position);
            Assert.Equal(5, next.Start.Position);
            Assert.NotEqual(first.Start.XPath, next.Start.XPath);
        }

        [Fact]
        public void FindFirst_StarMatchesNoCharacterAlsoAtTheEnd()
        {
            var builder = new FtmlBuilder(ClearTextExtractor.PlainToFtml("abc", "ProjectText"));

            // In "abc", "ab*c" matches the whole text with the star matching nothing, ending at 3;
            // "bc*" matches from 1 with the star matching nothing at the end.
            Assert.Equal(3, builder.FindFirst("ab*c", true, System.StringComparison.Ordinal).End.Position);
            Assert.Equal(1, builder.FindFirst("bc*", true, System.StringComparison.Ordinal).Start.Position);
        }

        [Fact]
        public void InsertReplaceRemove_ChangeTheText()
        {
            var builder = new FtmlBuilder(Ftml);

            // Replaces the first "world" with "earth", removes "bold", then inserts a fieldinfo
            // fragment with name 7 before "end".
            builder.Replace(builder.FindFirst("world"), new FtmlBuilder(ClearTextExtractor.PlainToFtml("earth", "ProjectText")));
            builder.Remove(builder.FindFirst("bold"));
            builder.Insert(builder.FindFirst("end").Start, FtmlBuilder.CreateFromFieldInfoXml("<fieldinfo name=\"7\"><reference/></fieldinfo>"));

            FtmlBuilder.Validate(builder.GetXmlDocument(true));
            string clearText = new ClearTextExtractor().GetClearText(builder.XmlString);
            // "Hello " plus the emptied bold plus " earth" leaves two spaces.
            Assert.StartsWith("Hello  earth", clearText);
            Assert.DoesNotContain("bold", clearText);
            // Ref 7 was inserted after field 1, so the refs come in that order.
            Assert.Equal(new[] { "1", "7" }, builder.GetFieldRefs());
        }

        [Fact]
        public void FindAndReplaceAll_ReplacesTextAfterInlineElementsAndLineBreaks()
        {
            var earth = new FtmlBuilder(ClearTextExtractor.PlainToFtml("earth", "ProjectText"));
            var builder = new FtmlBuilder(Ftml);
            var lines = new FtmlBuilder(ClearTextExtractor.PlainToFtml("first line" + System.Environment.NewLine + "second line", "ProjectText"));

#pragma warning disable 618 // still offered
            // Both matches are replaced; the field adds nothing to the clear text, which is why
            // two spaces stand before "end".
            builder.FindAndReplaceAll("world", earth);
            // The search also reaches text after a line break.
            lines.FindAndReplaceAll("second", earth);
#pragma warning restore 618

            Assert.Equal("Hello bold earth  end earth", new ClearTextExtractor().GetClearText(builder.XmlString));
            Assert.Equal("first line" + System.Environment.NewLine + "earth line", new ClearTextExtractor().GetClearText(lines.XmlString));
        }

        [Fact]
        public void FindAndReplaceAll_EndsWhenTheReplacementContainsTheSearchText()
        {
            var builder = new FtmlBuilder(Ftml);
            var newWorld = new FtmlBuilder(ClearTextExtractor.PlainToFtml("new world", "ProjectText"));

#pragma warning disable 618 // still offered
            // Runs on a task so that, if the search keeps finding "world" inside its own
            // replacement, the wait below times out after 5000 ms instead of hanging the test run.
            var replacing = System.Threading.Tasks.Task.Run(() => builder.FindAndReplaceAll("world", newWorld));
#pragma warning restore 618

            Assert.True(replacing.Wait(5000), "FindAndReplaceAll did not end");
            Assert.Equal("Hello bold new world  end new world", new ClearTextExtractor().GetClearText(builder.XmlString));
        }

        [Fact]
        public void RemoveExt_ReturnsThePositionAfterAWhitespaceItJoins()
        {
            // The paragraph holds a space, then bold "x", then "yz"; removing "x" joins the space
            // with "yz".
            var builder = new FtmlBuilder("<ProjectText xmlns=\"" + FtmlNameTable.Namespace + "\"><body><p> <b>x</b>yz</p></body></ProjectText>");

            FtmlPosition position = builder.RemoveExt(builder.FindFirst("x"));

            // The returned position 1 lies just after the space.
            Assert.Equal(1, position.Position);
        }

        [Fact]
        public void GetFragment_KeepsFieldAndItsInfo()
        {
            var builder = new FtmlBuilder(Ftml);
            // The segment runs from the first "world" to the end of "end", so it spans the field.
            var segment = new FtmlSegment(builder.FindFirst("world").Start, builder.FindFirst("end").End);

            FtmlBuilder fragment = builder.GetFragment(segment);

            FtmlBuilder.Validate(fragment.GetXmlDocument(true));
            // The fragment validates and keeps ref 1, so the fieldinfo came along with the field.
            Assert.Equal(new[] { "1" }, fragment.GetFieldRefs());
        }
    }
}
