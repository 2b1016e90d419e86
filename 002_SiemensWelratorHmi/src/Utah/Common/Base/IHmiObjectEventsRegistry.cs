using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Keeps the events of the HMI objects of a manager by host object id.
    /// </summary>
    public interface IHmiObjectEventsRegistry
    {
        void AddObjectEvents(ObjectId objectId, IHmiObjectEvents events);

        void RemoveObjectEvents(ObjectId objectId);
    }
}
