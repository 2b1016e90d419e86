/*
 * Wraps one message as a node of a message tree and tracks three things: its own class, an
 * aggregate class for its subtree, and error and warning counts that include itself and all
 * descendants. The aggregate is the smallest MessageClass value found in the subtree. An item has
 * no direct parent link: it asks the list that contains it (m_ContainerList.GetParent()), and it
 * creates its own child list with itself passed in. Adding an entry pushes its class upward step
 * by step through PopupUpdateOnInclude. Removing one makes each ancestor rebuild its status from
 * its children through PopupUpdateOnExclude. IncludeEntry must set the container before any
 * propagation or FireLocalEvent call can happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
	/// <summary>
	/// One element, that is contained in a list of messages
	/// </summary>
	internal sealed class MessageListItem : IMessageListItem, IDisposable
    {
        #region c_Constructors
        /// <summary>
        /// Get an instance
        /// </summary>
        /// <param name="message">Object to be contained in list</param>
        /// <param name="messageClass">MessageClass of message</param>
        public MessageListItem (IMessageListItemProvider message, MessageClass messageClass)
        {
            m_Message                = message;
            m_MessageClass           = messageClass;
            // The aggregate starts at the item's own class. PopupUpdateOnInclude can only lower
            // it, while UpdateOwnStatus sets it afresh from the children.
            m_AggregativeMessageClass = messageClass;
            // The counts include the item itself, so a lone Error item starts with ErrorCount 1
            // and WarningCount 0.
            m_ErrorCount             = (IsError   == true) ? 1 : 0;
            m_WarningCount           = (IsWarning == true) ? 1 : 0;
        }
        #endregion

        #region c_Properties
        public bool IsWarning
        {
            get
            {
                return IsWarningClass(m_MessageClass);
            }
        }

        public bool IsError
        {
            get
            {
                return IsErrorClass(m_MessageClass);
            }
        }
        #endregion

        #region IMessageListItem

        #region Members

        /// <summary>
        /// Unlike IncludeEntry, this does nothing when there is no container or the container
        /// provides no working context, because serialization needs that context.
        /// </summary>
        void IMessageListItem.TrySerializeLocationNavigator()
        {
            var containerList = m_ContainerList as IWorkingContextProvider;
            if (containerList != null)
                SerializeLocationNavigator(containerList.WorkingContext);
        }

        MessageClass IMessageListItem.MessageClass
        {
            get { return m_MessageClass; }
        }

        MessageClass IMessageListItem.AggregativeMessageClass
        {
            get { return m_AggregativeMessageClass; }
        }

        IMessageList IMessageListItem.Children
        {
            get { return m_ChildrenList; }
        }

        /// <summary>
        /// Reports whether a child list exists, not whether it holds entries. ChildRemoved drops
        /// the list once it is empty.
        /// </summary>
        bool IMessageListItem.HasChildren
        {
            get { return m_ChildrenList != null; }
        }

        int IMessageListItem.ErrorCount
        {
            get { return m_ErrorCount; }
        }

        int IMessageListItem.WarningCount
        {
            get { return m_WarningCount; }
        }

        IMessageCell IMessageListItem.ParentMessage
        {
            get
            {
                return GetParentItem()?.Message;
            }
        }

        IMessageListItem IMessageListItem.ParentItem
        {
            get
            {
                return this.GetParentItem();
            }
        }

        /// <summary>
        /// Without a container, GetParentItem returns null, so later updates stop at this item and
        /// FireLocalEvent is no longer called.
        /// </summary>
        void IMessageListItem.UnsetContainerList()
        {
            m_ContainerList = null;
        }

        void IMessageListItem.IncludeEntry (IMessageListInternal containerList)
        {
            // The container must be stored first, because UpdateAncestors finds the parent through
            // it. The cast below requires the list to implement IWorkingContextProvider.
            m_ContainerList = containerList;

            UpdateAncestors(m_MessageClass);

            SerializeLocationNavigator(((IWorkingContextProvider)containerList).WorkingContext);
        }

        /// <summary>
        /// Creates the child list on first use and registers this item with its container as having
        /// children. A child that is already present is not added a second time.
        /// </summary>
        void IMessageListItem.AppendChild (IMessageListItemProvider childMessage)
        {
            if (m_ChildrenList == null)
            {
                // The working context is null when the item has no container yet.
                m_ChildrenList = new MessageList(((IWorkingContextProvider)m_ContainerList)?.WorkingContext, this);
                if (m_ContainerList != null)
                {
                    m_ContainerList.AddToHavingOwnChildren(this);
                }
            }
            
            // do not allow duplicates (childMessage already added via custom deserialization)
            if (!m_ChildrenList.Contains(childMessage))
            {
                m_ChildrenList.Add(childMessage);
            }
        }
        
        /// <summary>
        /// Creates the list in the same lazy way as AppendChild, but leaves duplicate handling to
        /// AddRange through allowDuplicates.
        /// </summary>
        void IMessageListItem.AppendChildren (IEnumerable<IMessageListItemProvider> childMessages, bool allowDuplicates)
        {
            if (m_ChildrenList == null)
            {
                m_ChildrenList = new MessageList(((IWorkingContextProvider)m_ContainerList)?.WorkingContext, this);
                if (m_ContainerList != null)
                {
                    m_ContainerList.AddToHavingOwnChildren(this);
                }
            }
            m_ChildrenList.AddRange(childMessages, allowDuplicates);
        }

        IMessageListInternal IMessageListItem.ContainerList
        {
            get { return m_ContainerList; }
        }

        /// <summary>
        /// Rebuilds this item's status from its children, then repeats the step for each ancestor
        /// up to the root. After a removal the whole chain is recomputed rather than adjusted step
        /// by step.
        /// </summary>
        void IMessageListItem.PopupUpdateOnExclude()
        {
            UpdateOwnStatus();

            var parent = GetParentItem();
            if (parent != null)
            {
                parent.PopupUpdateOnExclude();
            }
        }

        void IMessageListItem.ChildRemoved(IMessageCell childMessage)
        {
            // if exclusion of last child was last Exclude call of recursive Exclude (call from 
            // MessageList.Clear), the MessageList is disposed, so it is removed now from 
            // m_ContainerList. So there are no more children.
            if (m_ChildrenList == null || m_ChildrenList.Count > 0)
                return;

            m_ChildrenList = null;

            m_ContainerList?.RemoveFromHavingOwnChildren (this);
        }

        IMessageListItemProvider IMessageListItem.Message
        {
            get { return m_Message; }
        }

        /// <summary>
        /// Handles one new descendant step by step. The counts grow by the added class alone, while
        /// the aggregate is compared with the child's aggregate. Example: this item has aggregate
        /// Warning and the child passes Error; ErrorCount rises by one, and if Error's value is
        /// smaller, the aggregate becomes Error and FireLocalEvent is called with ItemModified.
        /// </summary>
        void IMessageListItem.PopupUpdateOnInclude (MessageClass addedMessageClass, MessageClass childAggregativeMessageClass)
        {
            if (IsErrorClass(addedMessageClass))
            {
                ++ m_ErrorCount;
            }

            if (IsWarningClass(addedMessageClass))
            {
                ++ m_WarningCount;
            }

            if (childAggregativeMessageClass < m_AggregativeMessageClass)
            {
                m_AggregativeMessageClass = childAggregativeMessageClass;

                if (m_ContainerList != null)
                {
                    var parentItem = m_ContainerList.GetParent();

                    m_ContainerList.FireLocalEvent(m_Message, ListChangedReason.ItemModified, parentItem, parentItem);
                }
            }

            // Passes on the added class, not this item's own class, so each ancestor counts the
            // new entry exactly once.
            UpdateAncestors (addedMessageClass);
        }

        /// <summary>
        /// Both fields take the new class, which discards any child contribution to the aggregate
        /// until UpdateOwnStatus runs again. The counts and the ancestors are not touched here.
        /// </summary>
        void IMessageListItem.SetMessageClass(MessageClass messageClass)
        {
            m_MessageClass = messageClass;
            m_AggregativeMessageClass = messageClass;
        }

        #endregion

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            // Only the child list is disposed; the container and the wrapped message are not
            // disposed here.
            if (m_ChildrenList != null)
            {
                m_ChildrenList.Dispose();
            }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Hands the given class and this item's current aggregate to the parent. At the root, or
        /// without a container, nothing happens.
        /// </summary>
        private void UpdateAncestors(MessageClass messageClass)
        {
            var parent = GetParentItem();
            if (parent != null)
            {
                parent.PopupUpdateOnInclude(messageClass, m_AggregativeMessageClass);
            }
        }

        /// <summary>
        /// Only navigators that implement IPartiallySerializableLocationNavigator are serialized;
        /// any other navigator is skipped.
        /// </summary>
        private void SerializeLocationNavigator(IWorkingContext workingContext)
        {
            var pslm = m_Message.LocationNavigator as IPartiallySerializableLocationNavigator;
            if (pslm == null)
                return;
            pslm.SerializeMembers(workingContext);
        }

        private void UpdateOwnStatus()
        {
            // An item without a child list keeps its counts and aggregate unchanged.
            if (m_ChildrenList == null)
                return;

            MessageClass aggregateChildrenMessageClass;
            // The out values replace both counters with the children's totals, so the item's own
            // error or warning is added back at the end.
            m_ChildrenList.AggregatedMessageStatus(out aggregateChildrenMessageClass, out m_ErrorCount, out m_WarningCount);

            // The aggregate is the smaller of the children's aggregate and the item's own class.
            if (m_MessageClass < aggregateChildrenMessageClass)
            {
                aggregateChildrenMessageClass = m_MessageClass;
            }
            
            // FireLocalEvent is called only when the aggregate actually changes. This path passes
            // Modified, while the include path passes ItemModified.
            if (aggregateChildrenMessageClass != m_AggregativeMessageClass)
            {
                m_AggregativeMessageClass = aggregateChildrenMessageClass;

                if (m_ContainerList != null)
                {
                    var parentItem = m_ContainerList.GetParent();

                    m_ContainerList.FireLocalEvent(m_Message, ListChangedReason.Modified, parentItem, parentItem);
                }
            }

            // Example: the item is a Warning and its children report 2 errors and 1 warning, so
            // the result is ErrorCount 2 and WarningCount 2.
            if (IsError)
            {
                ++ m_ErrorCount;
            }

            if (IsWarning)
            {
                ++ m_WarningCount;
            }
        }

        private IMessageListItem GetParentItem()
        {
            return m_ContainerList?.GetParent();
        }

        private static bool IsWarningClass(MessageClass messageClass)
        {
            return messageClass == MessageClass.Warning;
        }

        /// <summary>
        /// All four error variants, the decision ones included, raise ErrorCount. Only Warning
        /// raises WarningCount.
        /// </summary>
        private static bool IsErrorClass(MessageClass messageClass)
        {
            return (
                    messageClass == MessageClass.Error ||
                    messageClass == MessageClass.CriticalError ||
                    messageClass == MessageClass.ErrorDecision ||
                    messageClass == MessageClass.CriticalErrorDecision
            );
        }

        #endregion

        #region Members

        private MessageClass m_MessageClass;
        private MessageClass m_AggregativeMessageClass;

        private int m_ErrorCount;
        private int m_WarningCount;

        /// <summary>
        /// This is the list that holds this item. It is null until IncludeEntry runs and again
        /// after UnsetContainerList.
        /// </summary>
        private IMessageListInternal m_ContainerList;
        /// <summary>
        /// AppendChild or AppendChildren create this list on first use, and ChildRemoved sets it
        /// back to null once its last child is gone.
        /// </summary>
        private IMessageListInternal m_ChildrenList;
        private readonly IMessageListItemProvider m_Message;
        #endregion
    }

}
