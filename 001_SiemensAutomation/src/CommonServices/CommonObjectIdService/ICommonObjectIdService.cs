using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    /// <summary>
    /// Specifies the common object service.
    /// </summary>
    [PublicUse]
    public interface ICommonObjectIdService
    {
        #region Absolutely identifiable id creation...
        /// <summary>
        /// Retrieves the id that correspond to the given <paramref name="commonObject"/>.
        /// The caller has to expect the corresponding ID can not be calculated.
        /// </summary>
        /// <param name="commonObject">the common object to create an id for</param>
        /// <param name="format">the id format to create</param>
        /// <param name="commonObjectId">the id out parameter</param>
        /// <returns>true upon success otherwise false</returns>
        bool TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, out CommonObjectId commonObjectId);

        /// <summary>
        /// Retrieves the id that correspond to the given <paramref name="commonObject"/>.
        /// The caller has to expect the corresponding ID always be implementable. Otherwise an exception will be thrown.
        /// </summary>
        /// <param name="commonObject">the common object to create an id for</param>
        /// <param name="format">the id format to create</param>
        /// <returns>the corresponding id of type <see cref="CommonObjectId"/></returns>
        CommonObjectId GetCommonObjectId(object commonObject, CommonObjectIdFormat format);
        #endregion

        #region Relatively identifiable id creation (based on some kind of anchor object that must exist)...
        /// <summary>
        /// Retrieves an id that identifies the <paramref name="commonObject"/> relatively to a extra <paramref name="baseObject"/>.
        /// The caller has to expect the corresponding ID can not be calculated or is not applicable for this kind of object.
        /// </summary>
        /// <param name="commonObject">the common object to create an id for</param>
        /// <param name="format">the id format to create</param>
        /// <param name="baseObject">the base object to where the id is relatively identifiable from</param>
        /// <param name="commonObjectId">the id out parameter</param>
        /// <returns>the corresponding id of type <see cref="CommonObjectId"/></returns>
        bool TryGetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject, out CommonObjectId commonObjectId);

        /// <summary>
        /// Retrieves an id that identifies the <paramref name="commonObject"/> relatively to a extra <paramref name="baseObject"/>.
        /// The caller has to expect the corresponding ID always be implementable or at least applicable for this kind of object. 
        /// Otherwise an exception will be thrown.
        /// </summary>
        /// <param name="commonObject">the common object to create an id for</param>
        /// <param name="format">the id format to create</param>
        /// <param name="baseObject">the base object to where the id is relatively identifiable from</param>
        /// <returns>the corresponding id of type <see cref="CommonObjectId"/></returns>
        CommonObjectId GetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject);
        #endregion

        #region Strong id resolving...
        /// <summary>
        /// Tries to resolve the id.
        /// The caller has to expect that the given id can not be resolved or an exception is thrown.
        /// </summary>
        /// <param name="commonObjectId">the common id to expand</param>
        /// <returns>the expanded object to where the id was pointing to</returns>
        object ResolveCommonObjectId(CommonObjectId commonObjectId);

        /// <summary>
        /// Tries to resolve the id.
        /// The caller has to expect that the given id can not be resolved or an exception is thrown.
        /// </summary>
        /// <param name="commonObjectId">the common id to expand</param>
        /// <param name="baseObject">the base object that allows proper expansion</param>
        object ResolveRelativeCommonObjectId(CommonObjectId commonObjectId, object baseObject);
        #endregion

        #region Weak id resolving...
        /// <summary>
        /// Resolves the given id. Returns true if successful; false otherwise. 
        /// The caller has to expect that the given id can not be resolved, without throwing an exception. In this case false will be returned. Use <see cref="object.null"/> for failure case.
        /// </summary>
        /// <param name="commonObjectId">the common id to resolve</param>
        /// <param name="commonObject">the output object</param>
        /// <returns>true if successful; false otherwise</returns>
        bool TryResolveCommonObjectId(CommonObjectId commonObjectId, out object commonObject);

        /// <summary>
        /// Resolves the given id. Returns true if successful; false otherwise. 
        /// The caller has to expect that the given id can not be resolved, without throwing an exception. In this case false will be returned. Use <see cref="object.null"/> for failure case.
        /// </summary>
        /// <param name="commonObjectId">the common id to resolve</param>
        /// <param name="baseObject">the base object that allows proper id expansion</param>
        /// <param name="commonObject">the output object</param>
        /// <returns>true if successful; false otherwise</returns>
        bool TryResolveRelativeCommonObjectId(CommonObjectId commonObjectId, object baseObject, out object commonObject);
        #endregion
    }

    /// <summary>
    /// Specifies the common object service with optional support to respect a sub tree starting at an arbitrary node to determine a prefix relationship.
    /// </summary>
    [PublicUse]
    public interface ICommonObjectIdServiceWithPrefixDetection : ICommonObjectIdService 
    {
        /// <summary>
        /// Retrieves a value whether a prefix relationship of the three objects <paramref name="leftCommonObjectId"/> is left of <paramref name="rightCommonObjectId"/> starting at <paramref name="baseObject"/> is given or not.
        /// </summary>
        /// <returns>true if prefix relationship is given, otherwise false</returns>
        /// <exception cref="NotSupportedException">if no strong common object service resolver is available or does not support prefix detection.</exception>
        bool IsPrefix(CommonObjectId leftCommonObjectId, CommonObjectId rightCommonObjectId, object baseObject);
    }
}
