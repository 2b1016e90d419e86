/*
 * Tracks the top level of a hierarchical wrapper as one segment that starts at index 0 of the
 * wrapper's core collection. It listens to that core collection's change notifications and hands
 * every added or removed hint to the wrapper's segment handling, passing itself as the segment.
 * Unlike a child segment, it does not re-raise these as the wrapper's own events, and it ignores
 * position changes.
 */
using System;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// This class represents the main part of a hierarchical collection. If hierarchical
    /// related operations are executed on the collection this changes only the parts usually
    /// denoted childs in a hierarchical collection.
    /// </summary>
    public sealed class FirstCollectionSegment : MainCollectionSegment
    {
        /// <summary>
        /// The length is taken from the wrapper's count once, at construction; it does not grow or
        /// shrink with the core collection unless SetLength is called.
        /// </summary>
        internal FirstCollectionSegment(HierarchicalCoreCollectionWrapper parentCollection)
            : base(parentCollection, 0, parentCollection.Count)
        {
            // add event hooks
            HookEvents();
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing an equal delegate detaches the handler, so the core collection stops
                // calling into a disposed segment.
                UnhookEvents();
            }

            base.Dispose(disposing);
        }

        // --- event handling ---

        private void HookEvents()
        {
            // A core collection without this event interface is never observed, so this segment
            // then gets no change notifications.
            if (AssociatedCollection is Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents)
            {
                (AssociatedCollection as Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents).CollectionChangedEvent += new CollectionChangedEventHandler(HandleCollectionChanged);
            }
        }

        private void UnhookEvents()
        {
            if (AssociatedCollection is Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents)
            {
                (AssociatedCollection as Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents).CollectionChangedEvent -= new CollectionChangedEventHandler(HandleCollectionChanged);
            }
        }

        private void HandleCollectionChanged(object sender, Siemens.Automation.ObjectFrame.Events.CoreObjectCollectionChangedEventArgs args)
        {
            // A change that carries no hints is dropped without any segment adjustment.
            if (args.HasHints && null != args.Hints)
            {
                foreach (CoreObjectCollectionEventArgs hint_args in args.Hints)
                {
                    switch (hint_args.Reason)
                    {
                        case CollectionEventReason.ObjectAdded:
                            HandleCoreObjectAdded(sender, hint_args);
                            break;
                        case CollectionEventReason.ObjectRemoved:
                            HandleCoreObjectRemoved(sender, hint_args);
                            break;
                        // Position changes land here and are ignored, whereas
                        // ChildCollectionSegment re-raises them.
                        default:
                            break;
                    }
                }
            }
        }

        private void HandleCoreObjectAdded(object sender, CoreObjectCollectionEventArgs args)
        {
            // Only the wrapper is told; no ObjectAdded event is raised from this segment.
            ParentCollection.HandleObjectAddedInSegment(sender, new HmiObjectEventArgs(args), this);
        }

        private void HandleCoreObjectRemoved(object sender, CoreObjectCollectionEventArgs args)
        {
            ParentCollection.HandleObjectRemovedInSegment(sender, new HmiObjectEventArgs(args), this);
        }
    }
}
