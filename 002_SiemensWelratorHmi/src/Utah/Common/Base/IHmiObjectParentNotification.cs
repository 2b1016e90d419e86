namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Tells a parent what happens to its children.
    /// </summary>
    public interface IHmiObjectParentNotification
    {
        void OnChildObjectCreated(object child);

        void OnChildObjectDeleting(object child);

        void OnChildObjectChanged(object child, ObjectChangedEventArgs args);

        void OnChildObjectRenamed(object child, ObjectRenamedEventArgs args);
    }
}
