using System;

namespace Siemens.Welrator.Hmi.BL.Common.ModernUI.PartsCollection 
{
    /// <summary>
    /// Describes arguments for events issued by the PartsCollectionCollection
    /// </summary>
    public class PartsCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the class <see cref="PartsCollectionEventArgs"/>
        /// </summary>
        /// <param name="item">Modified item of the collection.</param>
        /// <param name="reason">Reason of the modification/event</param>
        public PartsCollectionEventArgs(object item, PartsCollectionEventReason reason)
        {
            // Item may be null; nothing is checked.
            this.Item = item;
            this.Reason = reason;
        }

        /// <summary>
        /// Gets the modified item of the collection.
        /// </summary>
        public object Item { get; }

        /// <summary>
        /// Gets the reason of the modification/event
        /// </summary>        
        public PartsCollectionEventReason Reason { get; }
    }
}
