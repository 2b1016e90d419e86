using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// defines Grid Functionality
    /// </summary>
    public interface IFindReplaceGrid : IFindReplaceBaseExtended
    {
        /// <summary>
        /// returns the Property names
        /// </summary>
        string[] GetPropertyNames();

        /// <summary>
        /// returns the keys of the grid objects
        /// </summary>
        object[] GetKeyValues();

        /// <summary>
        /// Returns all Column identifiers of the grid
        /// </summary>
        string[] GetColumnIdentifiers();

        /// <summary>
        /// Reads the data of the cell that corresponds to rowIdentifier and columnIdentifier and returns it as string.
        /// </summary>
        /// <param name="rowIdentifier">the rowIdentifier</param>
        /// <param name="columnIdentifier">the columnIdentifier</param>
        string ReadCellDataToString(object rowIdentifier, string columnIdentifier);

        /// <summary>
        /// Checks whether the value of an object's property can be changed
        /// </summary>
        /// <param name="obj">the object identifier</param>
        /// <param name="propertyIndex">the index of the property</param>
        /// <returns>true if it can be changed</returns>
        bool CanChangePropertyValue(object obj, int propertyIndex);

        /// <summary>
        /// Stops the auto sorting in order to improve peformance
        /// </summary>
        void StopAutoSorting();

        /// <summary>
        /// Restarts auto sorting if it was stoped by a call of StopAutoSorting()
        /// </summary>
        void RestartAutoSorting();

        /// <summary>
        /// used for formatting a selected list
        /// the specified list is filled with (optionally formatted) rows of the selected range
        /// </summary>
        /// <param name="list">the list that shared the same properties as the search-objects</param>
        /// <returns>the list passed on input</returns>
        /// <remarks>
        /// the search-objects are all the rows, ReplaceList is used for base row-objecs that we don't have
        /// subobjects for, we just have a range of selected line whose propteries need to be iterated
        /// </remarks>
        IList ReplaceList(IList list);
    }
}
