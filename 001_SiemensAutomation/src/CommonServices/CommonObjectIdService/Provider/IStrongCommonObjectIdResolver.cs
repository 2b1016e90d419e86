using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    /// <summary>
    /// Specifies the resolver interface to expand id to object.
    /// </summary>
    [PublicImplements]
    [CLSCompliant(false)]
    public interface IStrongCommonObjectIdResolver
    {
        /// <summary>
        /// Resolves an expanded id to an object.
        /// </summary>
        /// <param name="reader">the reader that retrieves the id's raw string</param>
        /// <param name="parent">the parent that is required to resolve id information</param>
        /// <returns>the object the id is pointing to.</returns>
        object Resolve(ICommonObjectIdReader reader, object parent);
    }

    /// <summary>
    /// Specifies the resolver interface to expand id to object including a function that determines the order of ids within a given anchor document.
    /// </summary>
    [PublicImplements]
    [CLSCompliant(false)]
    public interface IStrongCommonObjectIdResolverWithPrefixDetection : IStrongCommonObjectIdResolver
    {
        /// <summary>
        /// Specifies whether a given left id is left of right id within the given base object depiction.
        /// </summary>
        /// <param name="leftReader">the reader that retrieves the left id's raw string</param>
        /// <param name="rightReader">the reader that retrieves the right id's raw string</param>
        /// <param name="baseObject">the base document or object the comparison should be bound to</param>
        /// <returns>true, if <paramref name="leftReader"/> is a prefix of <paramref name="rightReader"/> starting at <paramref name="baseObject"/>, otherwise false</returns>
        bool IsPrefix(ICommonObjectIdReader leftReader, ICommonObjectIdReader rightReader, object baseObject);
    }
}
