namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// The events of a collection of HMI objects.
    /// </summary>
    public interface IHmiObjectCollectionEvents
    {
        event HmiObjectEventHandler ObjectAddedEvent;

        event HmiObjectEventHandler ObjectRemovedEvent;

        event HmiObjectEventHandler ObjectPositionChangedEvent;

        void SetHierarchyManager(IHmiHierarchyManager hierarchyManager);
    }
}
