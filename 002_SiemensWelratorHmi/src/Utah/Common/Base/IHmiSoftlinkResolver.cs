using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Makes and resolves softlinks relative to a base object.
    /// </summary>
    public interface IHmiSoftlinkResolver
    {
        HmiSoftlink GetSoftlink(HmiSoftlink softlink, ICoreObject refObject);

        HmiSoftlink GetSoftlink(ICoreObject baseObject, IBrowsable browsable);

        IBrowsable ResolveSoftlink(ICoreObject baseObject, CommonObjectId id);
    }
}
