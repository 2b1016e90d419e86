namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Deletes the objects of an Openness payload.
  /// </summary>
  public interface IHmiOpennessObjectDeleter
  {
  }
}
