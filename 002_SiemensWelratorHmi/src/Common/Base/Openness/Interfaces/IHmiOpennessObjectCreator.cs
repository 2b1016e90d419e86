namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Creates the objects of an Openness payload.
  /// </summary>
  public interface IHmiOpennessObjectCreator
  {
  }
}
