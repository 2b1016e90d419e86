using System;

namespace Siemens.Automation.Basics.Threading.Tasks
{
    /// <summary>
    /// Interface to handle waiting completion. Waiting completion is declared in a <see cref="TaskDeclaration"/>.
    /// </summary>
    internal interface IWaitAsync : IDisposable
    {
        /// <summary>
        /// Triggered when waiting completed.
        /// </summary>
        event EventHandler<WaitCompletedEventArgs> Completed;

        /// <summary>
        /// Gets the task declaration which contains the completion method for trigger or timer with interval.
        /// </summary>
        TaskDeclaration TaskDeclaration { get; }
    }
}
