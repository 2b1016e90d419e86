using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Supplies a browsable representing the top element of the navigation.
    /// </summary>
    [PublicImplements]
    public interface IRootObjectProvider
    {
        /// <summary>
        /// Gets the browsable object serving as root.
        /// </summary>
        IBrowsable RootObject { get; }

        /// <summary>
        /// Raised when RootObject is about to be changed
        /// </summary>
        event EventHandler<BrowsableEventArgs> RootObjectChanging;

        /// <summary>
        /// Raised when RootObject has been changed
        /// </summary>
        event EventHandler<BrowsableEventArgs> RootObjectChanged;
    }
}
