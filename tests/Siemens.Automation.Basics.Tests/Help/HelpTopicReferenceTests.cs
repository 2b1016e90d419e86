/*
 * Checks how HelpTopicReference splits a symbolic "oh-hlp:" reference into a help file name and a
 * numeric context ID. It also checks that a context ID that is not a number becomes -1, which
 * ToString then shows.
 */
using Xunit;

namespace Siemens.Automation.Basics.Tests.Help
{
    // Help topic references.
    public class HelpTopicReferenceTests
    {
        [Fact]
        public void SymbolicReference_GivesFileAndContextId()
        {
            var reference = new HelpTopicReference("oh-hlp:AutomationToolsBasicsHelp/11");

            Assert.True(reference.IsValidContextIdReference);
            Assert.Equal(HelpReferenceType.ContextId, reference.HelpReferenceType);
            Assert.Equal("AutomationToolsBasicsHelp", reference.HelpFileName);
            Assert.Equal(11, reference.ContextId);
        }

        [Fact]
        public void NonNumericContextId_GivesMinusOne()
        {
            // The part after "@" is the context ID; "abc" does not parse, so it reads as -1.
            var reference = new HelpTopicReference(HelpReferenceType.ContextId, "AutomationEditorHelp@abc");

            Assert.Equal(-1, reference.ContextId);
            Assert.Contains("ContextId:-1", reference.ToString());
        }
    }
}
