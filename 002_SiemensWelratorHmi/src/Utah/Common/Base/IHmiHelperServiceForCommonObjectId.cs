using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Resolves common object ids into core objects or browsables; each call returns false when
    /// nothing was found.
    /// </summary>
    public interface IHmiHelperServiceForCommonObjectId
    {
        /// <param name="commonObjectIdString"></param>
        /// <param name="coreObject"></param>
        /// <returns>indicates whether we processOk the coreobject indicated bei ther commonObjectId or not</returns>
        bool TryGetSingleCoreObjectByCommonObjectId(string commonObjectIdString, out ICoreObject coreObject);

        /// <summary>
        /// Same lookup, starting from an id that is already parsed.
        /// </summary>
        bool TryGetSingleCoreObjectByCommonObjectId(CommonObjectId commonObjectId, out ICoreObject coreObject);
        /// <summary>
        /// Same lookup, but returns the browsable for the id.
        /// </summary>
        bool TryGetBrowsableObjectByCommonObjectId(CommonObjectId commonObjectId, out IBrowsable browsableObject);
    }
}
