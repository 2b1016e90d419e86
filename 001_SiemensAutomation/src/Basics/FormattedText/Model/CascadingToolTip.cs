namespace Siemens.Automation.Basics.FormattedText.Model
{
    using Siemens.Automation.Basics.FormattedText;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Class that represents the cascading tooltip model.
    /// </summary>
    [PublicUse]
    public sealed class CascadingToolTip : FormattedText
    {
        /// <summary>
        ///     When overridden in a derived class, provides the xml root
        ///     tag for the formatted text class.
        /// </summary>
        /// <returns>The xml root tag.</returns>
        protected override string GetRootTagName()
        {
            // This name must match the root element of the cascading tooltip schema, which is also
            // listed in FtmlTag.
            return FtmlTag.CascadingTooltip;
        }

        /// <summary>
        /// <see cref="FormattedText.FormattedTextType"/>
        /// </summary>
        public override FormattedTextType FormattedTextType
        {
            get
            {
                return FormattedTextType.CascadingToolTip;
            }
        }
    }
}
