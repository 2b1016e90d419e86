namespace Siemens.Automation.Basics.FormattedText.Model
{
    using System.Collections.Generic;
    using System.IO;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Factory to create TipInfo objects.
    /// </summary>
    [PublicUse]
    public static class TipInfoFactory
    {
        // This constant is deliberately not localized as it just builds a cascading tooltip string
        // by surrounding it with static tags
        private const string CascadingToolTipBody = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><CascadingTooltip><body><p>{0}</p></body></CascadingTooltip>";

        /// <summary>
        /// Creates the TipInfo object containing the cascading tooltip with text.
        /// </summary>
        /// <param name="cascadeString">The text.</param>
        /// <returns>TipInfo</returns>
        public static TipInfo CreateTipInfo(string cascadeString)
        {
            CascadingToolTip cascade = new CascadingToolTip();
            // The plain string becomes a single item in the tooltip. An image element in it would
            // make the TipInfo constructor throw, because no streams are supplied.
            FormattedString text = new FormattedString(cascadeString);
            cascade.Add(text);
            
            return new TipInfo(cascade);
        }

        /// <summary>
        /// Creates the TipInfo object containing the cascading tooltip
        /// </summary>
        /// <param name="cascadingToolTip">The cascading tool tip.</param>
        /// <returns>TipInfo</returns>
        public static TipInfo CreateTipInfo(CascadingToolTip cascadingToolTip)
        {
            // No image streams are supplied, so a tooltip that contains images throws
            // ArgumentException.
            return new TipInfo(cascadingToolTip);
        }

        /// <summary>
        /// Creates the TipInfo object containing the cascading tooltip
        /// </summary>
        /// <param name="cascadingToolTip">The cascading tool tip.</param>
        /// <param name="imageStreams">The image streams containing images used on the cascading tooltip.</param>
        /// <returns>TipInfo</returns>
        public static TipInfo CreateTipInfo(CascadingToolTip cascadingToolTip, IDictionary<string, Stream> imageStreams)
        {
            return new TipInfo(cascadingToolTip, imageStreams);
        }
    }
}
