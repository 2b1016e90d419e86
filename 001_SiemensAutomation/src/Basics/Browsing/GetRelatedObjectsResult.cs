using System.Collections.Generic;
using System.Collections.ObjectModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Encapsulates the result of the browsable method <see cref="IBrowsable.GetRelatedObjects"/>.
    /// </summary>
    [PublicImplements]
    public sealed class GetRelatedObjectsResult
    {
        readonly IList<IBrowsableCollection> m_Collections;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collections">The collections returned in the query</param>
        public GetRelatedObjectsResult(params IBrowsableCollection[] collections)
        {
            // The array is wrapped, not copied. A call with no arguments gives an empty
            // collection. An explicit null array makes the ReadOnlyCollection constructor throw
            // ArgumentNullException.
            this.m_Collections = new ReadOnlyCollection<IBrowsableCollection>(collections);
        }

        /// <summary>
        /// Get the collections returned in the query. If no union querying is desired, each relation query generates a separate collection.
        /// </summary>
        public IList<IBrowsableCollection> Collections
        {
            get
            {
                return this.m_Collections;
            }
        }
    }
}
