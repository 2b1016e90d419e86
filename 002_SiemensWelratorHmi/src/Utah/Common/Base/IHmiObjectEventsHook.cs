namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Told when the first listener of an event of an HMI object comes or the last one goes.
    /// </summary>
    public interface IHmiObjectEventsHook
    {
        bool IsPersistenceReadOnly { get; }

        bool CreatedAsEmptyBL { get; }

        void OnEventListenerStateChanged(bool hooked);

        void OnRenameEventListenerStateChanged(bool hooked);

        void OnDeletedEventListenerStateChanged(bool hooked);

        void OnUnDeletedEventListenerStateChanged(bool hooked);

        void OnLockedEventListenerStateChanged(bool hooked);

        void OnPreDeleteEventListenerStateChanged(bool hooked);
    }
}
