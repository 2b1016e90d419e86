using System;

namespace Siemens.Automation.Basics.Threading.Tasks
{
    /// <summary>
    /// Allows public access to information while a task is running and allows to cancel the task.
    /// </summary>
    internal interface ITaskControl : IDisposable
    {
        /// <summary>
        /// Returns the current progress of the task.
        /// </summary>
        int Step { get; }

        /// <summary>
        /// Requests to cancel the task.
        /// </summary>
        void RequestCancel();
    }
}
