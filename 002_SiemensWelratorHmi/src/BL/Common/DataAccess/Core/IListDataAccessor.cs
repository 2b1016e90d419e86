using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    /// <summary>
    /// Reads and writes an array stored in a host object, element by element.
    /// </summary>
    /// <typeparam name="TElement">The type of the elements.</typeparam>
    /// <typeparam name="TArray">The type of the stored array.</typeparam>
    public interface IListDataAccessor<TElement, TArray>
        where TArray : CoreArray, IList<TElement>
    {
        /// <summary>
        /// Gets the stored array, or a new empty one when none is stored.
        /// </summary>
        TArray GetOrCreateArray();

        /// <summary>
        /// Inserts an element at <paramref name="index"/>; <paramref name="numberOfProperties"/> is the number of elements stored before.
        /// </summary>
        void InsertElementInArray(int numberOfProperties, TElement element, int index);

        /// <summary>
        /// Replaces the element at <paramref name="index"/>; <paramref name="numberOfProperties"/> is the number of elements stored.
        /// </summary>
        void ReplaceElementInArray(int numberOfProperties, TElement element, int index);

        /// <summary>
        /// Removes the element at <paramref name="index"/>; <paramref name="numberOfProperties"/> is the number of elements stored before.
        /// </summary>
        void RemoveElementFromArray(int numberOfProperties, int index);

        /// <summary>
        /// Removes the stored array.
        /// </summary>
        void RemoveArray();

        /// <summary>
        /// Moves the element at <paramref name="oldIndex"/> to <paramref name="newIndex"/>.
        /// </summary>
        void MoveElementInArray(int oldIndex, int newIndex);
    }
}
