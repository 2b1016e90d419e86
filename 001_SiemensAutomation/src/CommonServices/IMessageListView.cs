/*
 * A disposable view bound to an IMessageList and an IFeedbackContext, both settable.
 * ListChangedCallback takes the sender and ListChangedEventArgs of a list change, and
 * EnsureVisible brings the view into sight.
 */
namespace Siemens.Automation.CommonServices {
    using System;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.FeedbackService;
    using Siemens.Automation.Basics;

    /// <summary>
    /// Summary description for IMessageList.
    /// </summary>

    [Private]
    public interface IMessageListView : IDisposable {
        
        IMessageList List { get; set; }

        IFeedbackContext Context { get; set; }

        void ListChangedCallback(object sender, ListChangedEventArgs e);
        
        void EnsureVisible();
    }

}
