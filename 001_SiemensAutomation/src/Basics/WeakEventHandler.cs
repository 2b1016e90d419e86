using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This class provides for all inheriting classes a protected static property returning a dynamically
    /// generated invoker class derived from <see cref="UnsafeInvokeProxy"/>.
    /// The simple reason for that is: One instance is sufficient for all instances of
    /// inheriting classes. Since creating of this class implies expensive code creations (defining modules etc. is very expensive)
    /// one time creation is sufficient.
    /// </summary>
    [PublicUse]
    public abstract class WeakEventHandler : WeakDelegate
    {
        #region Construction

        /// <summary>
        /// Initializes the event handler with a the given handler.
        /// <para>Note: the given handler will be wrapped into an weak reference - so the given instance can be disposed by the GC independently of this instance.</para>
        /// </summary>
        /// <param name="d"> Delegate to be used as event handler </param>
        protected WeakEventHandler(Delegate d) 
            : base(d)
        {
        }

        #endregion // Construction

        /// <summary>
        /// Returns the singleton instance of the dynamically generated invoker class.
        /// </summary>
        protected static UnsafeInvokeProxy InvokeProxy
        {
            // The first access pays for emitting the invoker type; every later access reuses the
            // same instance.
            get { return s_InvokeProxy.Value; }
        }

        #region Invokes

        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Justification = "The method is just slightly above the complexity threshold.")]
        protected bool Invoke(object sender, EventArgs e)
        {
            // delegate target
            WeakReference wr = Target;
            // A null reference means a static handler, which is always invoked and always reports
            // success.
            if (wr != null)
            {
                // "instance method"
                object target = wr.Target;
                if (target != null)
                {
                    InvokeImpl(target, sender, e);
                }
                else
                {
                    // False tells the caller the subscriber has been collected, so its entry can
                    // be pruned.
                    return false;
                }
            }
            else
            {
                // "static method"
                InvokeStaticImpl(sender, e);
            }

            return true;
        }

        #endregion // Invokes

        #region Implementations

        [System.Diagnostics.DebuggerStepThrough]
        private void InvokeImpl(Object target, Object sender, EventArgs e)
        {
            InvokeProxy.Invoke(target, sender, e, FunctionPtr);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InvokeStaticImpl(Object sender, EventArgs e)
        {
            InvokeProxy.InvokeStatic(sender, e, FunctionPtr);
        }

        #endregion // Implementations

        /// <summary>
        /// ExecutionAndPublication ensures the dynamic type is emitted only once even under
        /// concurrent first access.
        /// </summary>
        private static readonly Lazy<UnsafeInvokeProxy> s_InvokeProxy = Lazy.Create<UnsafeInvokeProxy>(
            () => { return (UnsafeInvokeProxy)CreateUnsafeInvokerClass(typeof(UnsafeInvokeProxy)); },
            LazyThreadSafetyMode.ExecutionAndPublication);
    }
}
