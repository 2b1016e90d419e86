using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    /// <summary>
    /// This interface specifies a class that supports basic ID handling / managing.
    /// </summary>
    [PublicImplements]
    [CLSCompliant(false)]
    public interface ICommonObjectIdSupport
    {
        /// <summary>
        /// This function queries the command dlc id of the resolver for this object and specifies in case of an available id which dlc (command id) is capable of resolving the id objects later
        /// </summary>
        string ResolverDlcId { get; }

        /// <summary>
        /// This function is called to create an id and write it using the given writer object.
        /// </summary>
        /// <param name="commonObject">the object to be the object handled by the id</param>
        /// <param name="format">the id format that should be written</param>
        /// <param name="writer">the writer to use to write the id</param>
        object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer);
    }
}
