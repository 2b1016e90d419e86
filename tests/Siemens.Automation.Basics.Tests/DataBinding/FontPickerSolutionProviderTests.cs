/*
 * Checks FontPickerSolutionProvider and FontPickerSelectedSolution. The first test takes the first
 * installed font, filters by the first three characters of its name as typed text, reads each
 * offered name from the FontNameColumn display data, then selects that font and checks what the
 * listener receives. It needs an installed font whose name has at least three characters, or
 * Substring throws. The second test checks that an empty provider stays empty after freeing and
 * scaling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    // The font picker offers the installed fonts whose names start with what the user typed, and
    // picking one hands its name to the listener as the new text.
    public class FontPickerSolutionProviderTests
    {
        [Fact]
        public void TypingPartOfAFontsNameOffersTheMatchingFontsAndPickingOneGivesItsName()
        {
            var provider = new FontPickerSolutionProvider();
            string name = provider.Fontlist.First().Name;
            string typed = name.Substring(0, 3);

            provider.SetFilter(new AutoCompletionFilterInfo { FilterText = typed, FilterReason = AutoCompletionFilterReason.UserTextEntry });
            // Collects the name shown for every offered solution, in order, so the picked font can
            // be looked up by index.
            string[] offered = Enumerable.Range(0, provider.Count).Select(i => (string)provider[i].DisplayData["FontNameColumn"].PropertyValue).ToArray();
            Assert.Contains(name, offered);
            Assert.All(offered, n => Assert.StartsWith(typed, n, StringComparison.OrdinalIgnoreCase));

            var listener = new Listener();
            // The control's text becomes the current text, and selecting the solution reports the
            // change to the listener.
            new FontPickerSelectedSolution(new Control { Text = typed }, provider, listener).SetSolution(provider[Array.IndexOf(offered, name)]);
            Assert.Equal(typed, listener.Selected.CurrentText);
            Assert.Equal(name, listener.Selected.NewText);
            // The cursor ends after the inserted font name.
            Assert.Equal(name.Length, listener.Selected.CursorPosition);
        }

        [Fact]
        public void ScalingAfterFreeingTheSolutionsLeavesAnEmptyList()
        {
            // An empty font array, so the provider has no solutions from the start.
            var provider = new FontPickerSolutionProvider(new System.Drawing.Font[0]);

            provider.FreeResources();
            provider.Scale(new System.Drawing.SizeF(1, 1));

            Assert.Equal(0, provider.Count);
        }

        private sealed class Listener : ISelectedSolutionListener
        {
            public SelectedSolutionInfo Selected;

            public void OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo) { Selected = selectedSolutionInfo; }
        }
    }
}
