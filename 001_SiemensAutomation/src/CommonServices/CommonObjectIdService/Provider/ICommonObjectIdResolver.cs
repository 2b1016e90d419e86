using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    /// <summary>
    /// Specifies the resolver interface to expand id to object.
    /// </summary>
    [PublicImplements]
    [CLSCompliant(false)]
    public interface ICommonObjectIdResolver
    {
        /// <summary>
        /// Resolves an expanded id to an object.
        /// </summary>
        /// <param name="format">the id format that should be expanded</param>
        /// <param name="reader">the reader that retrieves the id's raw string</param>
        /// <param name="parent">the parent that is required to resolve id information</param>
        /// <returns>the object the id is pointing to.</returns>
        object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent);
    }
}
