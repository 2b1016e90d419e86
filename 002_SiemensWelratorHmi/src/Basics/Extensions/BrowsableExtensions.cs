using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.Extensions
{
    /// <summary>
    /// Extension methods for browsables.
    /// </summary>
    public static class BrowsableExtensions
    {
        /// <summary>
        /// The objects related to the browsable by the named relations, filtered, unsorted, as a snapshot.
        /// </summary>
        public static IBrowsableCollection GetRelatedObjects(this IBrowsable browsable, string[] relationNames, IBrowsingFilter filter)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            return browsable.GetRelatedObjects(relationNames, filter, null, null, BrowsableCollectionBehavior.Snapshot);
        }
    }
}
