using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Where an <see cref="FtmlPosition"/> that addresses an element lies relative to it.
    /// </summary>
    [PublicUse]
    public enum FtmlPositionType
    {
        /// <summary>
        /// Just before the element.
        /// </summary>
        Before,

        /// <summary>
        /// Inside the element, before its first child.
        /// </summary>
        Inside,

        /// <summary>
        /// Just after the element.
        /// </summary>
        After
    }
}
