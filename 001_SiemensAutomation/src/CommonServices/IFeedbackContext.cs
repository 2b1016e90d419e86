using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Provides the central interface for use in logging feedback to /feedbackGroups directory.
    /// </summary>
    [PublicUse]
    public interface IFeedbackContext : IDisposable
    {
        /// <summary>
        /// Name identifies the context; Title is read-only and held separately.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the title of the feedback object.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Suppresses the display of feedbacks.
        /// </summary>
        bool SilentMode { get; set; }

        /// <summary>
        /// Messages logged through this context go to the active message list.
        /// </summary>
        IMessageList ActiveMessageList { get; set; }

        MultiLanguageString TitleMultiLanguageString { get; set; }

        /// <summary>
        /// The most recently logged message cell.
        /// </summary>
        IMessageCell LastMessage { get; }

        IMessageList CreateMessageList();

        /// <summary>
        /// Initializes the active message list and returns it.
        /// </summary>
        IMessageList InitActiveMessageList();

        // Only to be used for messages without parameters.
        //
        IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy, MessageCellParameters parameters);

        /// <summary>
        /// This overload attaches attributes and nests the message under the parent cell.
        /// </summary>
        IMessageCell Log(
            string serviceId,
            string messageId,
            DisplayStrategy displayStrategy,
            MessageCellParameters parameters,
            string[] attributes,
            IMessageCell parent);

        // Provides the means to log a very simple message.
        //
        IMessageCell LogDirect(
            MessageClass type,
            int serviceNumber,
            int feedbackNumber,
            MultiLanguageString coreText,
            MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo,
            ILocationNavigator messageOrigin);

        // Provides the means to log message with more advanced features.
        // Don't use it, as it is internally allocated.
        //
        IMessageCell LogDirect(
            MessageClass type,
            int serviceNumber,
            int feedbackNumber,
            MultiLanguageString coreText,
            MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo,
            ILocationNavigator messageOrigin,
            int helpId,
            string helpFile,
            bool doNotShowAgainCheckBox,
            MultiLanguageString checkboxLabel,
            string buttonCombination,
            int buttonDefault,
            int selectionIfInvisible,
            MultiLanguageString []buttons);

        /// <summary>
        /// The fullest LogDirect overload; attributes and the parent cell place the message in a
        /// hierarchy.
        /// </summary>
        IMessageCell LogDirect(
            MessageClass type,
            int serviceNumber,
            int feedbackNumber,
            MultiLanguageString coreText,
            MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo,
            ILocationNavigator messageOrigin,
            int helpId,
            string helpFile,
            bool doNotShowAgainCheckBox,
            MultiLanguageString checkboxLabel,
            string buttonCombination,
            int buttonDefault,
            int selectionIfInvisible,
            MultiLanguageString[] buttons,
            string[] attributes,
            IMessageCell parent);

        /// <summary>
        /// Forces the feedback service to do the messagebox and/or list popups for delayed messages. A delayed message is a message
        /// where the display strategy parameter of the message parameter object that has been submitted on logging was set to Hidden. 
        /// This method just takes one display strategy parameter thus preventing too much user confirmation of messages in case you
        /// have more than one delayed message. The behavior of this method is as follows: 
        /// - If there is no delayed message this method is quit.
        /// - If there is one or more delayed messages then the most recent one is taken to decide what to do. 
        /// - The option shown by the most recent message decides about message box and/or list popup.
        /// - The button that has been assigned with the flag 'default' is used as result of interaction on delayed feedback messages.
        /// </summary>
        /// <param name="displayStrategy">Default; MessageBoxSuppress; MessageBoxForce; MessageBoxSysModal;
        /// MessageListSuppress; MessageListForce; Hidden; ShowSomewhere.</param>
        void FlushDelayed(DisplayStrategy displayStrategy);

        /// <summary>
        /// Shows the given message immediately, not waiting for the next
        /// moment to write the accumulated messages.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="displayStrategy">Default; MessageBoxSuppress; MessageBoxForce; MessageBoxSysModal;
        /// MessageListSuppress; MessageListForce; Hidden; ShowSomewhere.</param>
        void FlushDelayed(IMessageCell message, DisplayStrategy displayStrategy);

        /// <summary>
        /// Per-class switches for showing message boxes; the overloads without a class set every
        /// class at once.
        /// </summary>
        bool GetShallDisplayMessageBox(MessageClass messageClass);
        void SetShallDisplayMessageBox(MessageClass messageClass, bool newValue);
        void SetShallDisplayMessageBox(bool newValue);

        /// <summary>
        /// Per-class switches for adding messages to the list; the overloads without a class apply
        /// to all classes.
        /// </summary>
        bool GetShallAddToMessageList(MessageClass messageClass);
        void SetShallAddToMessageList(MessageClass messageClass, bool newValue);
        void SetShallAddToMessageList(bool newValue);

        // Message Views (Tables / Lists)
        //
        void RegisterMessageListView(IMessageListView messageListView);
        /// <summary>
        /// Every registered view should be unregistered before it is disposed.
        /// </summary>
        void UnregisterMessageListView(IMessageListView messageListView);
        /// <summary>
        /// Shows every registered message list view.
        /// </summary>
        void MakeMessageListViewsVisible();

        /// <summary>
        /// The Message View(Lists) ignores in every event "ListChanged" as long as EndMassLog is not called. 
        /// The purpose of StartMassLog/EndMassLog is to avoid unnecessary refreshing of the Table View.
        /// FlushMassLog forces a refresh of the Views at your choice.
        /// </summary>
        // @deprecated Use CreateBulkLoggingGate with using-clause instead of StartMassLog/EndMassLog
        [Obsolete("Use CreateBulkLoggingGate with using-clause instead of StartMassLog/EndMassLog")]
        void StartMassLog();

        /// <summary>
        /// The message View(Lists) ignores in every event "ListChanged" as long as EndMassLog is not called. 
        /// The purpose of StartMassLog/EndMassLog is to avoid unnecessary refreshing of the Table View.
        /// FlushMassLog forces a refresh of the Views at your choice.
        /// </summary>
        // @deprecated Use BulkLoggingGate's method RefreshMessageListView instead of FlushMassLog
        [Obsolete("Use BulkLoggingGate's method RefreshMessageListView instead of FlushMassLog")]
        void FlushMassLog();

        /// <summary>
        /// The message View(Lists) ignores in every event "ListChanged" as long as EndMassLog is not called. 
        /// </summary>
        // @deprecated Use CreateBulkLoggingGate with using-clause instead of this StartMassLog/EndMassLog
        [Obsolete("Use CreateBulkLoggingGate with using-clause instead of this StartMassLog/EndMassLog")]
        void EndMassLog();
        /// <summary>
        /// Preferred over StartMassLog and EndMassLog: a using block ends bulk logging even when an
        /// exception is thrown.
        /// </summary>
        IBulkLoggingGate CreateBulkLoggingGate();
        
        /// <summary>
        /// Creates a child context derived from this one.
        /// </summary>
        IFeedbackContext CreateSubcontext();

        /// <summary>
        /// Call after a language switch so that texts are refreshed.
        /// </summary>
        void LanguageHasBeenSwitched();

        /// <summary>
        /// Builds the title from a resource id in resourceClass, with format parameters.
        /// </summary>
        void SetTitle(string id, Type resourceClass, params object[] parameters);
     
    }
}
