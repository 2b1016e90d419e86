namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Browses the objects below an Openness payload.
  /// </summary>
  public interface IHmiOpennessObjectBrowser
  {
  }
}
