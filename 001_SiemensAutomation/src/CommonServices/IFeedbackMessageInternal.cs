/*
 * Internal feedback message that combines a message cell, a list item provider, an observable
 * location navigator and IFeedbackMessage. It is initialized from feedback data, resource and
 * assembly names, a title and parameters, and takes its title from a provider or from static text.
 * It also exposes auto-submission, automatic and invisible-cell results, and decision and
 * cancellation checks.
 */
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
    internal interface IFeedbackMessageInternal : IMessageListItemProvider, IMessageCell, ILocationNavigatorObservable, IFeedbackMessage
    {
        bool HasBeenAutoSubmitted { get; set; }
        
        bool HasChildren { get; }
        
        void UpdateMessageCell(NotificationUpdateParameters updateParameters);

        void Initialize(
            SingleFeedbackMessage feedbackData,
            string resourceBaseName,
            string assemblyName,
            MultiLanguageString title,
            MessageCellParameters parameters);

        // Always try to call the TrySetTitleProvider before calling SetStaticTitleProvider.
        // This order is important.
        //
        void TrySetTitleProvider(ITitleProvider titleProvider);
        void SetStaticTitleProvider(MultiLanguageString title);

        void SetHelpFile(string helpFile);

        void SetAutoResult();

        bool IsDecision();

        bool IsCanceled();

        void SetMessageCellInvisibleResult();

        /// <summary>
        /// Tests whether this message belongs to the given message list.
        /// </summary>
        bool BelongsTo(IMessageList messageList);
    }
}
