using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.Browsing.Wrappers
{
    /// <summary>
    /// Wrapper to determine whether a <c>IBrowsableCollection</c> supports the event business
    /// contracts or not.
    /// </summary>
    [AllowConflicts]
    [Private]
    internal static class BrowsableCollectionEvents
    {
        /// <summary>
        /// Never returns null; objects without the contract get a shared do-nothing instance.
        /// </summary>
        [NotNull]
        [SuppressMessage("Microsoft.Contracts", "NotNullChecked", Justification = "Reviewed")]
        public static IBrowsableCollectionEvents For(object possibleBrowsableCollectionEvents)
        {
            return (possibleBrowsableCollectionEvents as IBrowsableCollectionEvents) ?? s_Null;
        }

        /// <summary>
        /// One shared instance suffices because it holds no state.
        /// </summary>
        static readonly IBrowsableCollectionEvents s_Null = new Null();

        /// <summary>
        /// Handlers attached here are dropped and never raised, so subscribing and unsubscribing
        /// always succeed without effect.
        /// </summary>
        private class Null : IBrowsableCollectionEvents
        {
            public event BrowsableCollectionChangedEventHandler CollectionChangedEvent
            {
                add { /* Nothing todo as empty null object */ }
                remove { /* Nothing todo as empty null object */ }
            }
        }
    }

}
