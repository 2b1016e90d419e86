using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Provides the central interface for use in logging feedback to /feedbackGroups directory.
    /// The service is implemented as a DLC, so it shares its knowledge with all assemblies that 
    /// are involved in a control behavior.
    /// </summary>
    [PublicUse]
    [DlcServiceId("Siemens.Automation.CommonServices.FeedbackService")]
    public interface IFeedbackService
    {
        /// <summary>
        /// Default context for feedback triples
        /// 
        /// </summary>
        IFeedbackContext DefaultContext { get; }

        /// <summary>
        /// Event for handling a messagebox by the front end  
        /// </summary>
        event DisplayHelpEventHandler DisplayHelp;

        /// <summary>
        /// Event for displaying  messagebox by the front end
        /// </summary>
        event DisplayMessageBoxEventHandler DisplayMessageBox;

        /// <summary>
        /// Event  handler for the event FeedbackLogged.
        /// </summary>
        event FeedbackLoggedEventHandler FeedbackLogged;

        /// <summary>
        /// Returns a stand alone message cell that is not included by any message list.
        /// Use this when - for some reason - you want to create an message cell object but
        /// don't want to have it show up in the message list.
        /// </summary>
        /// <param name="serviceId">Full name of assembly</param>
        /// <param name="messageId">Same value that is used in feedback data base</param>
        /// <param name="title">Additional title for the message cell, NOT for the message text!</param>
        /// <param name="parameters">number of replacement values and their values itself</param>
        /// <returns>
        /// The filled message cell object
        /// </returns>
        IMessageCell CreateMessageCell(string serviceId, string messageId, MultiLanguageString title, MessageCellParameters parameters);

        /// <summary>
        /// Creates a message cell based on a recoverable exception.
        /// </summary>
        /// <param name="recoverableException">Recoverable exception.</param>
        /// <returns>Message cell based on recoverable exception.</returns>
        IMessageCell CreateMessageCell(RecoverableException recoverableException);

        /// <summary>
        /// Creates a feedback context.
        /// </summary>
        /// <param name="contextName">Name of feedback context.</param>
        /// <returns>Feedback context.</returns>
        IFeedbackContext CreateFeedbackContext(string contextName);

        /// <summary>
        /// Unload the feedback data for the given service id
        /// from the properties file that is currently set.
        /// </summary>
        /// <param name="serviceId">assembly that has previously loaded its feedback data</param>
        void UnloadFeedbackData(string serviceId);

        /// <summary>
        /// Unload the feedback data for an implicit serviceId.
        /// </summary>
        void UnloadFeedbackData();

        /// <summary>
        /// Replaceable message box implementation used to display feedback.
        /// </summary>
        IMessageBox MessageBoxObject
        {
            get;
            set;
        }

        /// <summary>
        /// Replaceable message list box implementation.
        /// </summary>
        IMessageListBox MessageListBoxObject
        {
            get;
            set;
        }

        /// <summary>
        /// Reenables every feedback, which undoes all do-not-show-again choices.
        /// </summary>
        void EnableAllFeedbacks();

        /// <summary>
        /// Records that a feedback should no longer be shown.
        /// </summary>
        void AddDoNotShowAgainEntry(FeedbackId feedbackId);

        void RemoveDoNotShowAgain(FeedbackId feedbackId);

        /// <summary>
        /// True when the feedback is suppressed by do-not-show-again.
        /// </summary>
        bool GetDoNotShowAgainState(FeedbackId feedbackId);
    }
}
