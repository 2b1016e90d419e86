using System.Collections;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.Basics;
using System.Collections.Generic;
using System;

namespace Siemens.Automation.CommonServices
{

    //-------------------------------------------------------------------
    // Keep class generally model free
    //  - please DO NOT extend OR restrict it's dependencies
    //  - you can refactor/extend it's content if you follow these rules
    //-------------------------------------------------------------------
    internal interface IMessageListItem : IDisposable {
        /// <summary>
        /// Lets the parent update its counts and aggregated class when a child leaves.
        /// </summary>
        void ChildRemoved(IMessageCell childMessage);
        /// <summary>
        /// Passes a child's class up the tree so parents show the worst class below them.
        /// </summary>
        void PopupUpdateOnInclude(MessageClass addedMessageClass, MessageClass childAggregativeMessageClass);
        /// <summary>
        /// Recomputes parent aggregates after a child is excluded.
        /// </summary>
        void PopupUpdateOnExclude();

        //Message added to (valid) list
        void UnsetContainerList();

        /// <summary>
        /// The message this item wraps; the message points back through MessageListItem.
        /// </summary>
        IMessageListItemProvider Message { get; }
        /// <summary>
        /// The list holding this item, or unset once removed.
        /// </summary>
        IMessageListInternal ContainerList { get; }
        /// <summary>
        /// Parent as a message; ParentItem gives the same parent as a list item.
        /// </summary>
        IMessageCell ParentMessage { get; }
        /// <summary>
        /// Parent as a list item.
        /// </summary>
        IMessageListItem ParentItem { get; }
        /// <summary>
        /// Child list of this item.
        /// </summary>
        IMessageList Children { get; }

        /// <summary>
        /// True when Children holds messages.
        /// </summary>
        bool HasChildren { get; }
        /// <summary>
        /// Includes the errors of all children.
        /// </summary>
        int ErrorCount { get; }
        /// <summary>
        /// Includes the warnings of all children.
        /// </summary>
        int WarningCount { get; }
        /// <summary>
        /// Class of this message alone.
        /// </summary>
        MessageClass MessageClass { get; }
        /// <summary>
        /// Worst class over this message and all children.
        /// </summary>
        MessageClass AggregativeMessageClass { get; }

        /// <summary>
        /// Binds this item to the given container list.
        /// </summary>
        void IncludeEntry(IMessageListInternal container);

        /// <summary>
        /// Appends one child and updates the aggregates.
        /// </summary>
        void AppendChild(IMessageListItemProvider childMessage);
        /// <summary>
        /// Appends many children in one step; allowDuplicates acts as in IMessageListInternal.Add.
        /// </summary>
        void AppendChildren(IEnumerable<IMessageListItemProvider> childMessages, bool allowDuplicates);

        /// <summary>
        /// Serializes the navigator when it supports partial serialization.
        /// </summary>
        void TrySerializeLocationNavigator();

        /// <summary>
        /// Changes the class; aggregates of parents depend on it.
        /// </summary>
        void SetMessageClass(MessageClass messageClass);
    }
    
    //------------------------------
    // NO DEPENDENCIES OUTSIDE TO FEEDBACK MODEL
    //------------------------------
    internal interface IMessageListItemProvider : IMessageCell {
        /// <summary>
        /// Link from the message back to its list item.
        /// </summary>
        IMessageListItem MessageListItem  {get;}
    }
}
