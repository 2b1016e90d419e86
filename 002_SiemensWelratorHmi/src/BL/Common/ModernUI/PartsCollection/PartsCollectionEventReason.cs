namespace Siemens.Welrator.Hmi.BL.Common.ModernUI.PartsCollection
{
    /// <summary>
    /// What changed in a parts collection.
    /// </summary>
    public enum PartsCollectionEventReason
    {
        /// <summary>
        /// An item was added.
        /// </summary>
        Added,

        /// <summary>
        /// An item was removed.
        /// </summary>
        Removed,

        /// <summary>
        /// An item was moved to another position.
        /// </summary>
        Moved
    }
}
