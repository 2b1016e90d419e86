namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Change events of an Openness object collection.
  /// </summary>
  public interface IHmiOpennessObjectCollectionEvents
  {
    /// <summary>Raised when the collection changed.</summary>
    event HmiOpennessObjectCollectionChangedEventHandler CollectionChangedEvent;
  }
}
