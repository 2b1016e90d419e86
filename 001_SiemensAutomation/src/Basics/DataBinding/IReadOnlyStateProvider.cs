using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// IReadOnlyStateProvider, is used to indicate when IsReadOnly has got changed.
    /// </summary>
    [PublicImplements]
    public interface IReadOnlyStateProvider
    {
        /// <summary>
        /// Func takes a single argument of arbitrary type. Implementing classes
        /// should know what to expect and how to process it. Delegate must return 
        /// boolean value.
        /// NOTE: Such decision was made to make this abstract enough to be reusable 
        /// with a good handoff.
        /// </summary>
        Func<object, bool> IsReadOnly { get; }
        /// <summary>
        /// Raised when IsReadOnly has changed its state.
        /// </summary>
        event EventHandler ReadOnlyStateChanged;
    }
}
