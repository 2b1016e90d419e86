using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    /// Describes the IAsyncResult returned by ISynchronizeInvoke.BeginInvoke.
    /// If we decide to start a new thread as sync provider we could invoke member functions BeginInvoke and EndInvoke
    /// of ISynchronizeInvoke directly.
    /// </summary>
    [PublicUse]
    public interface ICancelableAsyncResult
    {
        /// <summary>
        /// Gets a value indicating whether the invoked asynchronous operation has been canceled.
        /// </summary>
        /// <value>true if the operation is canceled before the result completed; otherwise, false.</value>
        bool IsCanceled { get; }

        /// <summary>
        /// Cancels the asynchronous operation. Has to be called before EndInvoke.
        /// </summary>
        /// <returns>Returns true if the asynchronous method call has successfully been canceled, otherwise false.</returns>
        bool Cancel();
    }
}
