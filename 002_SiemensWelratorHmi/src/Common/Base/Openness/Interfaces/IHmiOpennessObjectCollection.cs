namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// A collection of Openness objects of type <typeparamref name="T"/>.
  /// </summary>
  public interface IHmiOpennessObjectCollection<T>
  {
  }
}
