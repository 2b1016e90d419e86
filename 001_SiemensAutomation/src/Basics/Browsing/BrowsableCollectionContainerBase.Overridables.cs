using System;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing {
    public abstract partial class BrowsableCollectionContainerBase {
        /// <summary>
        /// Gets the GUI property container, if supported.
        /// </summary>
        /// <returns>The GUI property container, if supported. Otherwise null.</returns>
        protected abstract Automation.Basics.DataBinding.IPropertyContainer GetPropertyContainer();

        /// <summary>
        /// Handles a collection changed event of an inner collection.
        /// </summary>
        /// <param name="sender">Collection sending the event.</param>
        /// <param name="args">Event arguments.</param>
        protected abstract void HandleCollectionChangedEvent(object sender, BrowsableCollectionChangedEventArgs args);

        /// <summary>
        /// Handles an object changed event of an inner collection.
        /// </summary>
        /// <param name="sender">Collection sending the event.</param>
        /// <param name="e">Event arguments.</param>
        protected abstract void HandleObjectChangedEvent(object sender, BrowsableChangedEventArgs e);

        /// <summary>
        /// Indicates whether events are supposed to be invoked.
        /// </summary>
        protected bool EventsOn {
            get { return m_EventsOn; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is debuggable.
        /// </summary>
        protected bool DebugCollection {
            get {
                return false;
            }
        }


        /// <summary>
        /// Gets a value indicating whether KeepCollectionAndObjectChangedHandlers is set.
        /// </summary>
        protected virtual bool KeepCollectionAndObjectChangedHandlers {
            // Override with true to keep the collection-changed and object-changed handlers
            // attached after the last subscriber is removed. Type-changed handlers are not
            // affected.
            get { return false; }
        }



        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing">true if called from the <see cref="IDisposable"/> interface.</param>
        protected virtual void Dispose(bool disposing) {
            // Repeated calls do nothing. With disposing false only the flag is set.
            if (!m_Disposed) {
                if (disposing) {
                    // Unsubscribing from the bulk service comes first, so no bracket end can
                    // trigger a flush into a half-disposed container.
                    UnregisterBulkServiceStateChange();
                    UnregisterAllEvents();
                    // The event manager is disposed only after all inner handlers are detached,
                    // since those handlers invoke events through it.
                    m_EventManager.Dispose();
                }

                m_Disposed = true;
            }
        }


        /// <summary>
        /// Called from <see cref="HandleCollectionChangedEventBulk"/>
        /// if bulk event handling is required.
        /// </summary>
        /// <param name="sender">Collection sending the event.</param>
        /// <param name="args">Events describing this collection's changes.</param>
        /// <remarks>
        /// Arguments could be a described by a number
        /// of hints (existent or deleted entities). If some item is not able to
        /// produce hints, we use the unspecific flavor instead.
        ///
        /// It is invoked when our underlying collection ends a bulk bracket.
        /// </remarks>
        protected virtual void ProcessChildBulkEvent(object sender,
                                                     BrowsableCollectionChangedEventArgs args) {
            if (args == null) {
                throw new ArgumentNullException("args");
            }

            // A child event without hints adds an unspecific entry to the collector.
            if (args.HasHints) {
                m_BrowsableCollectionHintCollector.EnqueueRange(sender, args.Hints);
            } else {
                m_BrowsableCollectionHintCollector.EnqueueUnspecific();
            }
        }

        /// <summary>
        /// Called from <see cref="HandleCollectionChangedEventBulk"/>
        /// if bulk events are not active at the moment.
        /// </summary>
        protected virtual void ProcessEndBulkBracket() {
            // now forward all events
            var newArgs = new BrowsableCollectionChangedEventArgs(
                m_BrowsableCollectionHintCollector.DequeueAll());

            // All buffered inner changes go out as one event with this container as sender.
            // HandleBulkOperationStartedChanged calls this only once per bracket.
            HandleCollectionChangedEvent(this, newArgs);
        }
    }
}
