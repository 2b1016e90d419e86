/*
 * Internal side of a message list. Besides the public IMessageList and the bulk logging gate, it
 * adds duplicate-aware adding, aggregated error and warning status, event firing with old and new
 * parent items, and a swappable set of removal handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
    internal interface IMessageListInternal
        : IMessageList, IMessageListForBulkLoggingGate
    {

        void Add(IMessageCell message, bool allowDuplicates);
        int AddRange(IEnumerable<IMessageCell> messages, bool allowDuplicates);
        void AddToHavingOwnChildren(IMessageListItem message);
        void RemoveFromHavingOwnChildren(IMessageListItem message);

        /// <summary>
        /// Returns the message class and the error and warning counts through out parameters in a
        /// single call.
        /// </summary>
        void AggregatedMessageStatus(out MessageClass messageClass, out int errorCount, out int warningCount);
        long GetOverallCount();
        void FireLocalEvent(object item, ListChangedReason reason, IMessageListItem oldParent, IMessageListItem newParent);
        bool IsViewUpdateEnabled { get; set; }

        IMessageListItem GetParent();
        bool TryFireListChangedEvent(IMessageListInternal list, ListChangedEventArgs eventArgs);

        IMessageListItemProvider GetLastMessage();

        /// <summary>
        /// SetRemovalHandlers and ResetRemovalHandlers form a pair; RemovalHandlers returns the
        /// IRemovalEventing set in effect.
        /// </summary>
        void SetRemovalHandlers(IRemovalEventing removalEventing);
        void ResetRemovalHandlers();

        void RemoveInternal(IMessageListItemProvider message);

        IRemovalEventing RemovalHandlers { get; }

    }
}
