// Stand-in for the HMI global business logic's change list router contract
// (Siemens.Welrator.Hmi.Global.BL.Common.ChangeList.IChangeListRouter): records that an object changed in the
// change list of the target (device) it belongs to; the HMI's Es2rtConstantsWrapper serves it.
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ChangeList;

namespace Siemens.Welrator.Hmi.Global.BL.Common.ChangeList
{
    public interface IChangeListRouter
    {
        void AddChangeListEntry(ICoreObject changedObject, params string[] changedProperties);

        void AddChangeListEntry(ICoreObject changedObject, ICoreObject target, params string[] changedProperties);

        void AddChangeListEntry(ICoreObject changedObject, ICoreObject target, ChangeType changeType, params string[] changedProperties);
    }
}
