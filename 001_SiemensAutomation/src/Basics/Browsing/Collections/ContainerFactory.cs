#pragma warning disable 1591

namespace Siemens.Automation.Basics.Browsing.Collections
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Siemens.Automation.ComponentContracts;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Container has no references to attribute lists.")]
    internal class ContainerFactory : IContainerFactory
    {
        /// <summary>
        /// Returns one collection that merges the inputs according to the given behavior.
        /// </summary>
        public IBrowsableCollection Merge(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior)
        {
            // The input is enumerated only once, here, so a lazy sequence is not evaluated twice.
            IBrowsableCollection[] innerCollections = collections.ToArray();

            // optimization: if we have exactly one collection, we can use this
            if (innerCollections.Length == 1)
            {
                // A single input is returned as it is, without a wrapper. With no inputs, an empty
                // sorted container is returned.
                return innerCollections.First();
            }

            // consider user behavior
            BrowsableCollectionSortedContainer container = new BrowsableCollectionSortedContainer(behavior, new ContainerItemListFacade());
            // The inner collections are added in the order they were submitted.
            foreach (var innerCollection in innerCollections)
            {
                container.AddCollection(innerCollection, true);
            }

            return container;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Already reviewed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Already reviewed.")]
        public IBrowsableCollection Concat(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior)
        {
            // A null sequence makes ToArray throw ArgumentNullException.
            IBrowsableCollection[] innerCollections = collections.ToArray();

            // optimization: if we have exactly one collection, we can use this
            if (innerCollections.Length == 1)
            {
                // A single collection is returned as it is, unwrapped, so the behavior argument
                // does not apply to it.
                return innerCollections[0];
            }

            BrowsableCollectionSimpleContainer container = new BrowsableCollectionSimpleContainer(behavior);

            // AddCollection in order of submission because this allows eager index calculation, because the complexity
            // for calculation of an index (cumulated count) for a collection is lower, if the collection is added later.
            foreach (var innerCollection in innerCollections)
            {
                // optimization: use inner collections if current instance is unsorted container
                if (innerCollection is BrowsableCollectionSimpleContainer)
                {
                    // A nested simple container is flattened one level, so chained concatenations
                    // do not stack wrappers.
                    foreach (IBrowsableCollection collection in ((BrowsableCollectionSimpleContainer)innerCollection).GetInnerCollections())
                    {
                        container.AddCollection(collection, true);
                    }
                }
                else
                {
                    container.AddCollection(innerCollection, true);
                }
            }

            return container;
        }
    }
}
