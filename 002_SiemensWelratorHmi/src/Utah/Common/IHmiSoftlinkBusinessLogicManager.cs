using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// A manager whose HMI objects are reached through softlinks.
    /// </summary>
    public interface IHmiSoftlinkBusinessLogicManager
    {
        IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObject(HmiSoftlink softlink, IHmiObject device);
    }
}
