using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This class specializes the <see cref="WeakEventHandler" /> for <see cref="EventHandler{T}"/> delegates.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the <see cref="EventArgs"/> needed by the <see cref="EventHandler{T}"/> for the instances
    /// of this weak event handler.
    /// </typeparam>
    [PublicUse]
    public class WeakEventHandlerGeneric<T> : WeakEventHandler
        where T : EventArgs
    {
        #region Construction

        /// <summary>
        /// Initializes the event handler with a the given handler.
        /// <para>Note: the given handler will be wrapped into an weak reference - so the given instance can be disposed by the GC independently of this instance.</para>
        /// </summary>
        /// <param name="handler"> Handler to be used as event handler </param>
        public WeakEventHandlerGeneric(EventHandler<T> handler) : base(handler)
        {
        }

        #endregion // Construction

        /// <summary>
        /// This method should get called by the proxy to invoke this event handler.
        /// </summary>
        /// <param name="sender"> Sender of the event </param>
        /// <param name="e"> Event args </param>
        /// <returns> Indicates whether the invocation succeeded, if not, it should be removed from a handler list, if used </returns>
        public bool Invoke(Object sender, T e)
        {
            // The return value is false only when the target has been collected; static handlers
            // always return true.
            return base.Invoke(sender, e);
        }
    }
}
