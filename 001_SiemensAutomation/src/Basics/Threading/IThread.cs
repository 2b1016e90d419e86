using System;
using System.ComponentModel;
using System.Threading;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// Represents the interface of a thread. This kind of thread is able to execute methods on a message queue and get
    /// informed when one of its threads has been stopped.
    /// </summary>
    /// <remarks>
    /// It implemetns the ISynchronizeInvoke, which represents the execution of methods on a message queue
    /// and implements the IDisposable interface, which allows to stop a thread resource.
    /// </remarks>
    [PublicUse]
    public interface IThread : ISynchronizeInvoke, IDisposable
    {
        /// <summary>
        /// Stops the execution of the thread.
        /// </summary>
        void Stop();

        /// <summary>
        /// The running thread will get this WaitHandle signaled, when the Stop() method is called.
        /// </summary>
        WaitHandle Stopped { get; }
    }

    /// <summary>
    /// Builds IThread instances from a thread configuration.
    /// </summary>
    [PublicUse]
    public interface IThreadFactory
    {
        IThread Create(ThreadConfiguration config);
    }
}
