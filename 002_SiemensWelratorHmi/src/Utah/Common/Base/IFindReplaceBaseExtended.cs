using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface that defines searching and replacing in a general view Extended
    /// </summary>
    public interface IFindReplaceBaseExtended : IFindReplaceBase
    {
        /// <summary>
        /// Returns the Objects to search in
        /// </summary>
        /// <param name="startIndex">The start index</param>
        /// <param name="getNext">Gets the next index</param>
        /// <returns>the Objects to search in</returns>
        object[] GetSearchObjects(int startIndex, bool getNext);

        /// <summary>
        /// Returns the Count of the Total Objects
        /// </summary>
        int TotalObjectCount { get; }

        /// <summary>
        /// Sets the Value of a specific Property of a specific Object
        /// </summary>
        /// <param name="objectIndex">the index of the object</param>
        /// <param name="propertyIndex">the index of the property</param>
        /// <param name="newValue">the new value</param>
        /// <returns>success of the setting</returns>
        bool SetValue(int objectIndex, int propertyIndex, string newValue);

        /// <summary>
        /// Gets the FindReplaceSupportout of the specific Property
        /// </summary>
        /// <param name="objectIdentifier">the Object with the property</param>
        /// <param name="propertyName">the Property name</param>
        /// <returns>FindReplaceSupport</returns>
        IFindReplaceSupport RetrieveFindReplaceSupport(object objectIdentifier, string propertyName);

    }
}
