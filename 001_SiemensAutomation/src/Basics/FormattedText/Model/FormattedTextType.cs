using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The kind of a <see cref="FormattedText"/>, given by its root tag.
    /// </summary>
    [PublicUse]
    public enum FormattedTextType
    {
        /// <summary>
        /// A project text (root "ProjectText").
        /// </summary>
        ProjectText,

        /// <summary>
        /// A cascading tooltip (root "CascadingTooltip").
        /// </summary>
        CascadingToolTip,

        /// <summary>
        /// A feedback text (root "FeedbackText").
        /// </summary>
        FeedbackText
    }
}
