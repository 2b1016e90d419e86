namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The events of one HMI object.
    /// </summary>
    public interface IHmiObjectEvents
    {
        event ObjectChangedEventHandler ObjectChangedEvent;

        event ObjectRenamedEventHandler ObjectRenamedEvent;

        event HmiObjectEventHandler ObjectDeletedEvent;

        void SuspendEvents();

        void ResumeEvents();
    }
}
