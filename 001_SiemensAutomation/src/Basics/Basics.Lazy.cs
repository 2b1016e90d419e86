using System;
using System.Threading;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Lazy factory surrogate to support lazy<T>.
    /// </summary>
    internal static class Lazy
    {
        #region Create methods

        /// <summary>
        /// Initializes a new instance of the Lazy&lt;T&gt; class. This
        /// surrogate exists to take advantage of type inference.
        /// </summary>
        /// <typeparam name="T">
        /// Specifies the type of object that is being lazily initialized.
        /// </typeparam>
        /// <param name="valueFactory">
        /// The System.Func`1 delegate that is invoked to produce the
        /// lazily initialized value when it is needed.
        /// </param>
        /// <param name="mode">
        /// Defines the thread operation mode.
        /// </param>
        /// <returns>
        /// A new instance of the Lazy&lt;T&gt; class.
        /// </returns>
        public static Lazy<T> Create<T>(Func<T> valueFactory,
            LazyThreadSafetyMode mode = LazyThreadSafetyMode.None)
        {
            // The default mode None gives no thread safety, so the value must only be read from
            // one thread at a time.
            return new Lazy<T>(valueFactory, mode);
        }

        #endregion
    }
}
