namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Handles a change of an Openness object collection.
  /// </summary>
  public delegate void HmiOpennessObjectCollectionChangedEventHandler(object sender, HmiOpennessObjectCollectionEventArgs e);
}
