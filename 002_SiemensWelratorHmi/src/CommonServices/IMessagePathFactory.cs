using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Gives the message cells that show where a message belongs (its path in a navigator), within
    /// a feedback context.
    /// </summary>
    public interface IMessagePathFactory
    {
        /// <summary>The feedback context the messages and their cells belong to.</summary>
        IFeedbackContext FeedbackContext { get; }

        /// <summary>The message cell of a browsable.</summary>
        IMessageCell GetMessageCell(IBrowsable browsable);
    }
}
