namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// defines general functionality
    /// </summary>
    public interface IFindReplaceGeneral : IFindReplaceBaseExtended
    {
        /// <summary>
        /// Returns the names of the properties of a specific object
        /// </summary>
        /// <param name="objectIdentifier">the object</param>
        /// <returns>the names of the properties</returns>
        string[] GetPropertyNames(object objectIdentifier);

    }
}
