using System;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Provides an abstraction to describe/show a certain location/place (e. g. where the message
    /// is logged, which is used for showing or navigating)
    /// </summary>
    [PublicImplements]
    public interface ILocationNavigator : IComparable
    {
        /// <summary>
        /// Gets the location text.
        /// </summary>
        MultiLanguageString LocationText { get; }

        /// <summary>
        /// Go to the message.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="message">Message cell</param>
        void Goto(IWorkingContext workingContext, IMessageCell message);

        /// <summary>
        /// Callers should check this before calling Goto in the same working context.
        /// </summary>
        bool CanGoto(IWorkingContext workingContext);

        /// <summary>
        /// Raised when the location changes, so that observers can refresh.
        /// </summary>
        event EventHandler Changed;
    }
}
