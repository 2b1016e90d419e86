using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing.Wrappers
{
    /// <summary>
    /// Wrapper to determine whether a <c>IBrowsable</c> supports the event business
    /// contracts or not.
    /// </summary>
    [AllowConflicts]
    [Private]
    internal static class BrowsableEvents
    {
        /// <summary>
        /// Never returns null; callers may subscribe without checking whether the object supports
        /// the events.
        /// </summary>
        [NotNull]
        [SuppressMessage("Microsoft.Contracts", "NotNullChecked", Justification = "Reviewed")]
        public static IBrowsableEvents For(object possibleBrowsableEvents)
        {
            return (possibleBrowsableEvents as IBrowsableEvents) ?? s_Null;
        }

        static readonly IBrowsableEvents s_Null = new Null();

        /// <summary>
        /// Both events ignore add and remove, so handlers are never kept or called.
        /// </summary>
        private sealed class Null : IBrowsableEvents
        {
            public event BrowsableChangedEventHandler ObjectChangedEvent
            {
                add { /* Nothing todo as empty null object */ }
                remove { /* Nothing todo as empty null object */ }
            }


            public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent
            {
                add { /* Nothing todo as empty null object */ }
                remove { /* Nothing todo as empty null object */ }
            }
        }
    }

}
