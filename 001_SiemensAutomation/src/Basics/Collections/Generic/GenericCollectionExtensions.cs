using System;

namespace Siemens.Automation.Basics.Collections.Generic
{
    using System.Collections.Generic;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Some extension methods to <see cref="ICollection&lt;T&gt;" /> which are some helpfull on the .Net 2.0 runtime.
    /// </summary>
    [PublicUse]
    public static class GenericCollectionExtensions
    {
        #region SERVICE INTERFACE -------------------------------------------------------------

        /// <summary>
        /// Copies the elements of the <see cref="ICollection&lt;T&gt;"/> to a new array.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns>A new array holding the elements, or <c>null</c> if the collection is <c>null</c>.</returns>
        public static T[] ToArray<T>( this ICollection<T> collection )
        {
            // A null collection gives null back rather than throwing.
            if ( collection == null ) return null;
            // The size is read from Count, and CopyTo must fill exactly that many items. A
            // collection that changes between these two calls can make CopyTo throw.
            var result = new T[collection.Count];
            // An empty collection gives an empty array, not null.
            collection.CopyTo( result, 0 );
            return result;
        }

        #endregion //------------------------------------------------------------- SERVICE INTERFACE
    }
}
