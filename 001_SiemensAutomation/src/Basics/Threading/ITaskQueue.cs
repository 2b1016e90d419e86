/*
 * Disposable queue of actions, each of which is handed a T when it runs.
 */
using System;

namespace Siemens.Automation.Basics.Threading
{
    internal interface ITaskQueue<out T> : IDisposable
    {
        void QueueTask(Action<T> action);
    }
}
