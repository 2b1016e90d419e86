/*
 * Builds one combined browsable collection from a sequence of inputs. Merge feeds every input into
 * a BrowsableCollectionContainer, and Concat feeds every input into a
 * BrowsableCollectionSimpleContainer. Both containers are created with the caller's behavior.
 */
namespace Siemens.Automation.Basics.Browsing.Collections
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Siemens.Automation.ComponentContracts;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Only references to BrowsableCollectionContainer.")]
    internal class LegacyContainerFactory : IContainerFactory
    {
        public IBrowsableCollection Merge(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior)
        {
            BrowsableCollectionContainer container = new BrowsableCollectionContainer(behavior);
            // The inputs are enumerated once and added in that order, each with the flag true. A
            // new container is returned even for a single input or an empty sequence.
            foreach (var innerCollection in collections)
            {
                container.AddCollection(innerCollection, true);
            }

            return container;
        }

        public IBrowsableCollection Concat(IEnumerable<IBrowsableCollection> collections, BrowsableCollectionBehavior behavior)
        {
            BrowsableCollectionSimpleContainer container = new BrowsableCollectionSimpleContainer(behavior);
            foreach (var innerCollection in collections)
            {
                container.AddCollection(innerCollection, true);
            }

            return container;
        }
    }
}
