using System;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    /// <summary>
    /// Read access to the identity of a host object.
    /// </summary>
    public interface IObjectDataAccess
    {
        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the object id as text.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the GUID of the object.
        /// </summary>
        Guid GuidId { get; }

        /// <summary>
        /// Gets whether the object is a textual reference.
        /// </summary>
        bool IsTref { get; }
    }
}
