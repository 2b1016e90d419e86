using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The host objects and HMI objects a manager selects.
    /// </summary>
    public interface IHmiObjectManagerDataAccess
    {
        ICoreObjectCollection GetCoreObjectCollection(IHmiObjectMemberSelector memberSelector);

        IHmiObjectCollection GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector = null, bool returnBase = false);
    }
}
