using System;
using Siemens.Welrator.Hmi.BL.Es2Il.Identity;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Finds the parts of an engineering object by the guids of their ids.
    /// </summary>
    public interface IPartHierarchyHelper
    {
        /// <summary>
        /// The first part below scope whose id has the guid, or null.
        /// </summary>
        IChromIdentity GetPartChromIdentityByGuid(IChromIdentity scope, Guid screenItemPartGuid);

        /// <summary>
        /// The guid of an engineering object id.
        /// </summary>
        Guid GetGuidFromEsObjectId(IEsObjectId idObject);
    }
}
