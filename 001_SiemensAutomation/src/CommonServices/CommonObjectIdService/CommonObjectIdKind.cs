using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    /// <summary>
    /// <para>
    /// Specifies the kind of a common object id.
    /// </para>
    /// <para>
    /// When creating, copying or moving objects around the question arises how dlc-dependent references to other objects can be handled.
    /// This is made possible by Absolute, and Relative ids.
    /// </para>
    /// </summary>
    [PrivateAttribute]
    public enum CommonObjectIdKind : byte
    {
        /// <summary>
        /// The invalid common object id kind
        /// </summary>
        None = 0x00,

        /// <summary>
        /// <para>
        /// An absolutely referring id (dependent on overall object's ids).
        /// </para>
        /// </summary>
        Absolute = 0xC1,

        /// <summary>
        /// <para>
        /// A relatively referring id (dependent on overall object &amp; relative source object's ids).
        /// </para>
        /// </summary>
        Relative = 0xC2,
    }
}
