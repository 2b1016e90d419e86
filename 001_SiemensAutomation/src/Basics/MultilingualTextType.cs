namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Invalid comes last rather than at 0, so an uninitialized value of this enum reads as
    /// Resource.
    /// </summary>
    enum MultilingualTextType
    {
        /// <summary>
        /// The text is a resource string id.
        /// </summary>
        Resource,

        /// <summary>
        /// The text is a service-bound string.
        /// </summary>
        Service,

        /// <summary>
        /// The text is a plain text.
        /// </summary>
        PlainText,

        /// <summary>
        /// The text is a compoundstring.
        /// </summary>
        Compound,

        /// <summary>
        /// The kind is invalid or not yet initialized.
        /// </summary>
        Invalid
    }
}
