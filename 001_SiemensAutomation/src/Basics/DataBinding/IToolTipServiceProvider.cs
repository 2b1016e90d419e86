namespace Siemens.Automation.Basics.DataBinding
{
    using System.Collections.Generic;
    using System.IO;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Provides the content of a tooltip.
    /// </summary>
    [PublicImplements]
    public interface IToolTipServiceProvider
    {
        /// <summary>
        /// Gets the tooltip text in all languages.
        /// </summary>
        MultiLanguageString MultiLanguageToolTipText { get; }

        /// <summary>
        /// Gets the cascaded information in all languages.
        /// </summary>
        MultiLanguageString MultiLanguageCascadedInfo { get; }

        /// <summary>
        /// Gets the image streams used by the tooltip.
        /// </summary>
        Dictionary<string, Stream> ImageStreams { get; }

        /// <summary>
        /// Gets the width of the tooltip.
        /// </summary>
        int ToolTipWidth { get; }

        /// <summary>
        /// Gets the style of the tooltip.
        /// </summary>
        ToolTipStyle Style { get; }
    }
}
