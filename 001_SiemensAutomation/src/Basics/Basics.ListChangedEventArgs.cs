using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Event args for list changed events
    /// </summary>
    [Serializable]
    [SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance" )]
    [PublicUse]
    public class ListChangedEventArgs : EventArgs
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of ListChangedEventArgs
        /// </summary>
        /// <param name="reason">The reason for the list changed event. EG.
        ///  InsertedItem, RemovedItem  </param>
        public ListChangedEventArgs( ListChangedReason reason )
        {
            // UpdateView keeps its default of true, ForceFlush stays false, and the item and
            // parents stay null.
            m_Reason = reason;
        }

        /// <summary>
        /// Initializes a new instance of ListChangedEventArgs
        /// </summary>
        /// <param name="reason">
        /// The reason for the list changed event. EG. InsertedItem,
        /// RemovedItem  
        /// </param>
        /// <param name="item">
        /// The item effected by the event.
        /// </param>
        public ListChangedEventArgs( ListChangedReason reason, object item )
        {
            m_Reason = reason;
            m_Item = item;
        }

        /// <summary>
        /// Initializes a new instance of ListChangedEventArgs
        /// </summary>
        /// <param name="reason">
        /// The reason for the list changed event. EG. InsertedItem,
        /// RemovedItem  
        /// </param>
        /// <param name="item">
        /// The item effected by the event.
        /// </param>
        /// <param name="oldParent">
        /// The parent of the item before the event.
        /// </param>
        /// <param name="newdParent">
        /// The parent of the item after the event.
        /// </param>
        public ListChangedEventArgs( ListChangedReason reason, object item, object oldParent, object newdParent )
        {
            // UpdateView stays true and ForceFlush false with this overload.
            m_Reason = reason;
            m_Item = item;
            m_OldParent = oldParent;
            m_NewParent = newdParent;
        }

        /// <summary>
        /// Initializes a new instance of ListChangedEventArgs
        /// </summary>
        /// <param name="reason">
        /// The reason for the list changed event. EG. InsertedItem,
        /// RemovedItem  
        /// </param>
        /// <param name="oldParent">
        /// The parent of the item before the event.
        /// </param>
        /// <param name="newdParent">
        /// The parent of the item after the event.
        /// </param>
        public ListChangedEventArgs(ListChangedReason reason, object item, object oldParent, object newdParent, bool updateView, bool forceFlush)
        {
            // This is the only constructor that can turn off UpdateView or set ForceFlush.
            m_Reason = reason;
            m_Item = item;
            m_OldParent = oldParent;
            m_NewParent = newdParent;
            m_UpdateView = updateView;
            m_ForceFlush = forceFlush;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the reason for the list changed event. EG. ItemAdded, ItemRemoved 
        /// </summary>
        public ListChangedReason Reason
        {
            get { return m_Reason; }
        }

        /// <summary>
        /// Gets the item the event refers to.
        /// </summary>
        public object Item
        {
            get { return m_Item; }
        }

        /// <summary>
        /// Gets the old parent of the <see cref="Item"/>.
        /// </summary>
        public object OldParent
        {
            get { return m_OldParent; }
        }

        /// <summary>
        /// Gets the new parent of the <see cref="Item"/>.
        /// </summary>
        public object NewParent
        {
            get { return m_NewParent; }
        }

        /// <summary>
        /// Gets whether the view should update itself.
        /// </summary>
        public object UpdateView
        {
            // The bool is returned boxed as object, so callers have to cast it back.
            get { return m_UpdateView; }
        }

        /// <summary>
        /// Gets whether a flush is forced; it is true only when the six-argument constructor was
        /// given true.
        /// </summary>
        public bool ForceFlush
        {
            get { return m_ForceFlush; }
        }
        #endregion

        #region member variables
        /// <summary>
        /// Backing store for the list changed reason.
        /// </summary>
        private ListChangedReason m_Reason;

        /// <summary>
        /// Backing store containing the item this event is sent for.
        /// </summary>
        private object m_Item;

        /// <summary>
        /// Backing store containing the item's old parent this event is sent for.
        /// </summary>
        private object m_OldParent;

        /// <summary>
        /// Backing store containing the item's new parent this event is sent for.
        /// </summary>
        private object m_NewParent;

        /// <summary>
        /// This defaults to true so that the shorter constructors still request a view update.
        /// </summary>
        private bool m_UpdateView = true;

        private bool m_ForceFlush;
        #endregion
    }
}
